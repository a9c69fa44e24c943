/*
 * Static helpers for a card game's UI, most of them reading or writing shared state on Config: the
 * tagged-user list, settings, gift and room lists, and the country code list. DuplicateTexture
 * copies a texture through a render texture and then calls ScaleTexture, while the image
 * coroutines fetch over WWW and assign a texture only on success. The formatting helpers turn
 * seconds, Unix timestamps and large amounts into display text, and SetTableBg picks a table look
 * from CheckRoomCategory. The tween helpers reset NGUI tweeners so that each call starts from the
 * object's current state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using AvoEx;

public static class Utils
{
    public static void AddUserTag(string accessId, int color)
    {
        // Every entry whose accessId matches gets the new color, since the loop doesn't stop at
        // the first hit. A new TagInfo is appended only when none matched, so adding the same id
        // twice updates it rather than duplicating it.
        bool isExist = false;
        for (int i = 0; i < Config.TAGGED_USERLIST.Count; i++)
        {
            if (Config.TAGGED_USERLIST[i].accessId.Equals(accessId))
            {
                isExist = true;
                Config.TAGGED_USERLIST[i].color = color;
            }
        }
        if (!isExist)
        {
            JsonClass.TagInfo taggedInfo = new JsonClass.TagInfo();
            taggedInfo.accessId = accessId;
            taggedInfo.color = color;
            Config.TAGGED_USERLIST.Add(taggedInfo);
        }
    }

    /// <summary>
    /// Calls SetTag once for each tagged entry matching the row's accessId, in list order; with no
    /// match the row is left untouched.
    /// </summary>
    public static void SetUserTag(ItemTableUser itemTableUser)
    {
        for (int i = 0; i < Config.TAGGED_USERLIST.Count; i++)
        {
            if (Config.TAGGED_USERLIST[i].accessId.Equals(itemTableUser.userInfo.accessId))
            {
                itemTableUser.SetTag(Config.TAGGED_USERLIST[i].color);
            }
        }
    }

    /// <summary>
    /// Only the values 0, 1 and 2 are handled: each stores the index under SETTING_LANGUAGE through
    /// EncryptPrefs and sets Localization.language to the SystemLanguage enum name, such as
    /// "English". Any other value neither saves nor changes the language.
    /// </summary>
    public static void SetLanguage()
    {
        switch (Config.SETTINGS.LANGUAGE)
        {
            case 0: // English
                EncryptPrefs.SetInt("SETTING_LANGUAGE", 0);
                Localization.language = SystemLanguage.English.ToString();
                break;
            case 1: // Chinese Simplified
                EncryptPrefs.SetInt("SETTING_LANGUAGE", 1);
                Localization.language = SystemLanguage.ChineseSimplified.ToString();
                break;
            case 2: // Chinese Traditional
                EncryptPrefs.SetInt("SETTING_LANGUAGE", 2);
                Localization.language = SystemLanguage.ChineseTraditional.ToString();
                break;
        }
    }

    /// <summary>
    /// Swaps only the atlas according to the four-color deck setting; the sprite name is left as
    /// is, so the same name is looked up in whichever atlas is chosen.
    /// </summary>
    public static void CheckCardColor(UISprite sprite)
    {
        if (Config.SETTINGS.FOURCOLORDECK)
        {
            sprite.atlas = GameSystem.Instance.atlasColorCard;
        }
        else
        {
            sprite.atlas = GameSystem.Instance.atlasNormalCard;
        }
    }

    /// <summary>
    /// Produces a readable 119x119 copy of a texture whose pixels may not be CPU-readable. The
    /// source is blitted into a temporary render texture; because ReadPixels copies from whatever
    /// RenderTexture.active is, active is swapped in and then restored, and Apply uploads the read
    /// pixels. The full-size intermediate is destroyed once scaled, and the caller owns the
    /// returned texture.
    /// </summary>
    public static Texture2D DuplicateTexture(Texture2D source)
    {
        RenderTexture tempRenderTexture = RenderTexture.GetTemporary(source.width, source.height, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Linear);
        Graphics.Blit(source, tempRenderTexture);

        RenderTexture previousRenderTexture = RenderTexture.active;
        RenderTexture.active = tempRenderTexture;

        Texture2D readableTexture = new Texture2D(source.width, source.height);
        readableTexture.ReadPixels(new Rect(0, 0, tempRenderTexture.width, tempRenderTexture.height), 0, 0);
        readableTexture.Apply();
        RenderTexture.active = previousRenderTexture;
        RenderTexture.ReleaseTemporary(tempRenderTexture);

        Texture2D scaledTexture = ScaleTexture(readableTexture, 119, 119);
        UnityEngine.Object.Destroy(readableTexture);
        return scaledTexture;
    }

    /// <summary>
    /// Builds a mipmapped texture of the target size and fills it by bilinear sampling of the
    /// source; GetPixels(0) is used only to get an array of targetWidth*targetHeight colors. For
    /// each index, x is pixelNum % targetWidth and y is the integer quotient, each divided by the
    /// target size to get UV: with targetWidth 119, index 120 gives x 1, y 1 and UV about (0.0084,
    /// 0.0084).
    /// </summary>
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        var scaledTexture = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] scaledPixels = scaledTexture.GetPixels(0);

        var incX = (1F / targetWidth);
        var incY = (1F / targetHeight);

        for (int pixelNum = 0; pixelNum < scaledPixels.Length; pixelNum++)
        {
            scaledPixels[pixelNum] = source.GetPixelBilinear(incX * ((float)pixelNum % targetWidth), incY * Mathf.Floor(pixelNum / targetWidth));
        }
        scaledTexture.SetPixels(scaledPixels, 0);
        scaledTexture.Apply();
        return scaledTexture;
    }

    /// <summary>
    /// Coroutine, so it must be run with StartCoroutine; it waits for the download and assigns the
    /// texture only when the request reports no error, otherwise the UITexture keeps its current
    /// image.
    /// </summary>
    public static IEnumerator SetCommImage(string _url, UITexture texture)
    {
        WWW www = new WWW(_url);
        yield return www;

        if (www.error == null)
        {
            texture.mainTexture = www.texture;
        }
    }

    public static IEnumerator SetImage(string _accessId, UITexture texture)
    {
        // An empty SERVER_ENV is replaced by "development" and written back to Config, so later
        // readers of that setting see the default too.
        if (Config.SERVER_ENV == string.Empty)
        {
            Config.SERVER_ENV = "development";
        }
        WWW www = new WWW("http://profile-images.example/profile/" + Config.SERVER_ENV + "/" + _accessId + ".png" + "?x-oss-process=style/user");
        yield return www;

        // Same handling as SetCommImage: on an error the texture is left unchanged.
        if (www.error == null)
        {
            texture.mainTexture = www.texture;
        }
    }

    /// <summary>
    /// Formats the signed-in user's remaining pro card time from seconds; days are unpadded, while
    /// hours, minutes and seconds go through GetTwoPositionInteger. For example, 90061 seconds is 1
    /// day, 1 hour, 1 minute and 1 second, giving "1", the localized Text_Day word, a comma, then
    /// "01:01:01". The lobby variant breaks the line after the comma, and with no USERINFO_ME the
    /// localized Text_Inactivated text is returned.
    /// </summary>
    public static string GetProCardRemainedTime(bool isCalledLobby)
    {
        if (Config.USERINFO_ME != null)
        {
            var time = TimeSpan.FromSeconds(Config.USERINFO_ME.proCardRemainedTime);
            if (isCalledLobby)
            {
                return time.Days + " " + Localization.Get("Text_Day") + ",\n" + GetTwoPositionInteger(time.Hours) + ":" + GetTwoPositionInteger(time.Minutes) + ":" + GetTwoPositionInteger(time.Seconds);
            }
            else
            {
                return time.Days + " " + Localization.Get("Text_Day") + ", " + GetTwoPositionInteger(time.Hours) + ":" + GetTwoPositionInteger(time.Minutes) + ":" + GetTwoPositionInteger(time.Seconds);
            }
        }
        else
        {
            return Localization.Get("Text_Inactivated");
        }
    }

    /// <summary>
    /// Linear search by idx: the first match's name is returned, or "btn_gift" when nothing
    /// matches.
    /// </summary>
    public static string GetGiftName(int idx)
    {
        for (int i = 0; i < Config.GIFT_LIST.Length; i++)
        {
            if (Config.GIFT_LIST[i].idx.Equals(idx))
            {
                return Config.GIFT_LIST[i].name ;
            }
        }
        return "btn_gift";
    }

    /// <summary>
    /// Concatenates the cards of deckListCCard then deckListUCard, skipping a null array, so two
    /// nulls pass an empty array to HandsEvaluator. The strength's text form has its underscores
    /// turned into spaces.
    /// </summary>
    public static string GetHandDescription(string[] deckListCCard, string[] deckListUCard)
    {
        List<string> handDeck = new List<string>();
        if (deckListCCard != null)
        {
            for (int i = 0; i < deckListCCard.Length; i++)
            {
                handDeck.Add(deckListCCard[i]);
            }
        }
        if (deckListUCard != null)
        {
            for (int i = 0; i < deckListUCard.Length; i++)
            {
                handDeck.Add(deckListUCard[i]);
            }
        }

        return HandsEvaluator.getStrength(handDeck.ToArray()).ToString().Replace('_', ' ');
    }

    // 7장읜 카드가 들어와도 최상의 조합을 결정하기 때문에 이 함수 사용 가능함
    public static string GetHandDescription(string[] cards)
    {
        // Same text conversion as the two-array overload, for an already combined card array.
        return HandsEvaluator.getStrength(cards).ToString().Replace('_', ' ');
    }

    public static void SetLabelBold(UILabel label)
    {
        // Wraps the current text in NGUI markup tags; each call wraps it again, so calling it
        // twice nests the tags.
        label.text = "[b]" + label.text + "[-]";
    }

    /// <summary>
    /// roomId로 CASH인지, MTT인지 알아낸다. 
    /// </summary>
    public static string CheckRoomType(string roomId)
    {
        // A roomId found in CASH_ROOMINFO is CASH even if it is "END", and a null CASH_ROOMINFO
        // skips the search. Every other id that isn't "END" is treated as MTT.
        if (Config.CASH_ROOMINFO != null)
        {
            for (int i = 0; i < Config.CASH_ROOMINFO.Length; i++)
            {
                if (Config.CASH_ROOMINFO[i].roomId.Equals(roomId))
                {
                    return "CASH";
                }
            }
        }
        if (roomId.Equals("END"))
            return "END";
        else
            return "MTT";
    }

    /// <summary>
    /// Case-sensitive substring checks in a fixed order where the first hit wins: "ProShark" gives
    /// 1 because Shark is tested before Pro. Only 0 to 3 and 9 are ever returned, with 9 meaning no
    /// match.
    /// </summary>
    public static int CheckRoomCategory(string roomId)
    {
        if (roomId.Contains("Challenger"))
        {
            return 0;
        }
        else if (roomId.Contains("Shark"))
        {
            return 1;
        }
        else if (roomId.Contains("Pro"))
        {
            return 2;
        }
        else if (roomId.Contains("Master"))
        {
            return 3;
        }
        else
        {
            return 9;
        }
    }

    public static void SetTableBg(string roomId, UISprite left, UISprite right, UISprite logo)
    {
        // Category 0 and the fallback 9 share bg_table1 and the first logo color; 0 and 1 use Bg
        // Atlas1, while 2 and 3 use Bg Atlas2. Each sprite argument may be null and is then
        // skipped, and the atlas prefab is loaded through Resources for each sprite set. The
        // switch covers every value CheckRoomCategory returns.
        switch (CheckRoomCategory(roomId))
        {
            case 0:
                if (left != null)
                {
                    left.atlas = Resources.Load<GameObject>("Atlases/Bg Atlas1").GetComponent<UIAtlas>();
                    left.spriteName = "bg_table1";
                }
                if (right != null)
                {
                    right.atlas = Resources.Load<GameObject>("Atlases/Bg Atlas1").GetComponent<UIAtlas>();
                    right.spriteName = "bg_table1";
                }
                if (logo != null)
                    logo.color = Config.COLOR.LOGO_TABLE_CASH1;
                break;
            case 1:
                if (left != null)
                {
                    left.atlas = Resources.Load<GameObject>("Atlases/Bg Atlas1").GetComponent<UIAtlas>();
                    left.spriteName = "bg_table2";
                }
                if (right != null)
                {
                    right.atlas = Resources.Load<GameObject>("Atlases/Bg Atlas1").GetComponent<UIAtlas>();
                    right.spriteName = "bg_table2";
                }
                if (logo != null)
                    logo.color = Config.COLOR.LOGO_TABLE_CASH2;
                break;
            case 2:
                if (left != null)
                {
                    left.atlas = Resources.Load<GameObject>("Atlases/Bg Atlas2").GetComponent<UIAtlas>();
                    left.spriteName = "bg_table3";
                }
                if (right != null)
                {
                    right.atlas = Resources.Load<GameObject>("Atlases/Bg Atlas2").GetComponent<UIAtlas>();
                    right.spriteName = "bg_table3";
                }
                if (logo != null)
                    logo.color = Config.COLOR.LOGO_TABLE_CASH3;
                break;
            case 3:
                if (left != null)
                {
                    left.atlas = Resources.Load<GameObject>("Atlases/Bg Atlas2").GetComponent<UIAtlas>();
                    left.spriteName = "bg_table4";
                }
                if (right != null)
                {
                    right.atlas = Resources.Load<GameObject>("Atlases/Bg Atlas2").GetComponent<UIAtlas>();
                    right.spriteName = "bg_table4";
                }
                if (logo != null)
                    logo.color = Config.COLOR.LOGO_TABLE_CASH4;
                break;
            case 9:
                if (left != null)
                {
                    left.atlas = Resources.Load<GameObject>("Atlases/Bg Atlas1").GetComponent<UIAtlas>();
                    left.spriteName = "bg_table1";
                }
                if (right != null)
                {
                    right.atlas = Resources.Load<GameObject>("Atlases/Bg Atlas1").GetComponent<UIAtlas>();
                    right.spriteName = "bg_table1";
                }
                if (logo != null)
                    logo.color = Config.COLOR.LOGO_TABLE_CASH1;
                break;
        }
    }

    /// <summary>
    /// Expects at least two characters, rank then suit: "Th" gives the label 10 and icon_heart,
    /// while a shorter string throws from Substring. Only T is spelled out, and other ranks are
    /// upper-cased as they are. An unknown suit letter leaves the sprite name unchanged, and the
    /// label is bolded last, after its text is set.
    /// </summary>
    public static void SetMultiTableBtnCards(string card, UISprite sprite, UILabel label)
    {
        string rank = card.Substring(0, 1);
        string suit = card.Substring(1, 1);
        if (rank.Equals("T"))
            label.text = "10";
        else
            label.text = rank.ToUpper();

        switch (suit)
        {
            case "h":
                sprite.spriteName = "icon_heart";
                break;
            case "s":
                sprite.spriteName = "icon_spade";
                break;
            case "d":
                sprite.spriteName = "icon_diamond";
                break;
            case "c":
                sprite.spriteName = "icon_clover";
                break;
        }
        Utils.SetLabelBold(label);
    }

    /// <summary>
    /// Compares the exact strings "1", "2" and "3"; every other string gets "th" appended.
    /// </summary>
    public static string ChangeOrdinalNumber(string number)
    {
        if (number.Equals("1"))
        {
            return "1st";
        }
        else if (number.Equals("2"))
        {
            return "2nd";
        }
        else if (number.Equals("3"))
        {
            return "3rd";
        }
        else
        {
            return number + "th";
        }
    }

    public static string ConvertTimeStampToString(ulong timestamp)
    {
        // Treats the timestamp as seconds since the Unix epoch with no time zone conversion, and
        // uses en-US so month abbreviations don't follow the device culture; 0 gives "Jan, 1st
        // 1970".
        System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
        System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        dt = dt.AddSeconds(timestamp);
        return dt.ToString("MMM, ", provider) + ChangeOrdinalNumber(dt.Day.ToString(provider)) + " " + dt.ToString("yyyy", provider);
    }

    public static System.DateTime ConvertTimeStampToDatetime(ulong timestamp)
    {
        // Same epoch conversion as ConvertTimeStampToString, returning the DateTime itself with
        // Kind Unspecified.
        System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
        System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        dt = dt.AddSeconds(timestamp);
        return dt;
    }

    /// <summary>
    /// Amounts below 10^digitNum are shown in full with the current culture's group separators, so
    /// digitNum 4 keeps 9,999 whole. Larger amounts are abbreviated: each comma right before the
    /// point in the custom format divides by 1000, and subtracting half of the last shown digit
    /// turns the formatter's rounding into truncation. With digitNum 4, 12,399 becomes 12,349, read
    /// as 12.349 thousand and shown as 12.3K rather than 12.4K.
    /// </summary>
    public static string ConvertUlongToString(ulong ulongValue, int digitNum)
    {
        ulong value = ulongValue;
        ulong digitBase = 1;
        for (int i = 0; i < digitNum; i++)
        {
            digitBase *= 10;
        }

        if (value < digitBase)
        {
            return string.Format("{0:N0}", value); // ex) 1,000
        }
        else if (value < 1000)
        {
            return value.ToString();
        }
        else if (value < 10000) // 9,999
        {
            // For example, 1,234 with digitNum 3 becomes 1,229, that is 1.229 thousand, shown as
            // 1.23K.
            return string.Format("{0:#,.##}K", value - 5);
        }
        else if (value < 100000) // 99,999
        {
            return string.Format("{0:#,.#}K", value - 50);
        }
        else if (value < 1000000) // 999,999
        {
            return string.Format("{0:#,.}K", value - 500);
        }
        else if (value < 10000000) // 9,999,999
        {
            // Two commas divide by a million; the same half-unit subtraction keeps the shown
            // digits truncated.
            return string.Format("{0:#,,.##}M", value - 5000);
        }
        else if (value < 100000000) // 99,999,999
        {
            return string.Format("{0:#,,.#}M", value - 50000);
        }
        else if (value < 1000000000) // 999,999,999
        {
            return string.Format("{0:#,,.}M", value - 500000);
        }
        else if (value < 10000000000) // 9,999,999,999
        {
            return string.Format("{0:#,,,.##}B", value - 5000000);
        }
        else if (value < 100000000000) // 99,999,999,999
        {
            return string.Format("{0:#,,,.#}B", value - 50000000);
        }
        else if (value < 1000000000000) // 999,999,999,999
        {
            return string.Format("{0:#,,,.}B", value - 500000000);
        }
        else
        {
            // Everything from a trillion up, where four commas divide by 10^12.
            return string.Format("{0:#,,,,.##}T", value - 5000000000);
        }
    }

    /// <summary>
    /// 정수를 무조건 2자리로 표시하게 만든다. ex) 1 -> 01, 10 -> 10
    /// </summary>
    public static string GetTwoPositionInteger(int number)
    {
        // Only values below 10 are padded, and 100 or more comes back unchanged, so the result has
        // exactly two characters only for 0 to 99.
        if (number < 10)
        {
            return "0" + number;
        }
        else
        {
            return number + string.Empty;
        }
    }

    /// <summary>
    /// Only capacity 9 can yield a nonzero value: seat 0 stays 0 and any other seat gives 9 minus
    /// the seat, so seat 3 gives 6. Capacity 6 and every other capacity give 0.
    /// </summary>
    public static int GetSetObjNum(int capacity, int mySeatNum)
    {
        switch (capacity)
        {
            case 6:
                break;
            case 9:
                if (mySeatNum.Equals(0))
                {
                    return 0;
                }
                else
                {
                    return (capacity - mySeatNum);
                }
        }
        return 0;
    }


    /// <summary>
    /// The tween starts from the object's current position and runs on a linear curve. Old finish
    /// callbacks are cleared so they don't fire for this run, and only an empty one is installed. A
    /// zero or negative duration jumps straight to the end pose and disables the tweener. When
    /// exactly these five arguments are passed, C# overload resolution picks this method over the
    /// one with defaults.
    /// </summary>
    public static TweenPosition TweenPosBegin(GameObject go, float duration, Vector3 pos, float delay, bool worldSpace)
    {
        TweenPosition tween = UITweener.Begin<TweenPosition>(go, duration, 0f);
        tween.worldSpace = worldSpace;
        tween.from = tween.value;
        tween.to = pos;
        tween.delay = delay;
        tween.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        tween.onFinished.Clear();
        tween.SetOnFinished(delegate () { });
        if (duration <= 0f)
        {
            tween.Sample(1f, true);
            tween.enabled = false;
        }
        return tween;
    }

    /// <summary>
    /// Same setup as the five-parameter overload, but installs evt as the finish callback; calls
    /// with fewer than five arguments, or with evt, resolve here.
    /// </summary>
    public static TweenPosition TweenPosBegin(GameObject go, float duration, Vector3 pos, float delay = 0f, bool worldSpace = false, EventDelegate.Callback evt = null)
    {
        TweenPosition tween = UITweener.Begin<TweenPosition>(go, duration, 0f);
        tween.worldSpace = worldSpace;
        tween.from = tween.value;
        tween.to = pos;
        tween.delay = delay;
        tween.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        tween.onFinished.Clear();
        tween.SetOnFinished(evt);
        if (duration <= 0f)
        {
            tween.Sample(1f, true);
            tween.enabled = false;
        }
        return tween;
    }

    /// <summary>
    /// Scale counterpart of TweenPosBegin, without a world-space option: it starts from the current
    /// scale, uses a linear curve and an empty finish callback, and jumps instantly to the end for
    /// a duration of zero or less.
    /// </summary>
    public static TweenScale TweenScaleBegin(GameObject go, float duration, Vector3 scale, float delay = 0f)
    {
        TweenScale tween = UITweener.Begin<TweenScale>(go, duration, 0f);
        tween.from = tween.value;
        tween.to = scale;
        tween.delay = delay;
        tween.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        tween.onFinished.Clear();
        tween.SetOnFinished(delegate () { });
        if (duration <= 0f)
        {
            tween.Sample(1f, true);
            tween.enabled = false;
        }
        return tween;
    }

    public static void ClearChildrenList(GameObject objParent)
    {
        // Destroys the children through NGUITools, leaving the parent itself in place.
        NGUITools.DestroyChildren(objParent.transform);
    }

    public static void Vibrate()
    {
        if (Config.SETTINGS.VIBRATE)
        {
            Handheld.Vibrate();
        }
    }

    public static void SetCountryCode()
    {
        // Clearing first lets this be called again without duplicating entries. Each entry is the
        // dialing code, country name and two-letter code, in name order; "1" and "7" each appear
        // twice, so a lookup by dialing code alone isn't unique.
        Config.COUNTRY_CODE_LIST.Clear();
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("54", "Argentina", "AR"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("374", "Armenia", "AM"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("61", "Australia", "AU"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("43", "Austria", "AT"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("973", "Bahrain", "BH"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("880", "Bangladesh", "BD"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("375", "Belarus", "BY"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("32", "Belgium", "BE"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("591", "Bolivia", "BO"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("55", "Brazil", "BR"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("673", "Brunei", "BN"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("359", "Bulgaria", "BG"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("855", "Cambodia", "KH"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("1", "Canada", "CA"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("56", "Chile", "CL"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("86", "China", "CN"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("57", "Colombia", "CO"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("357", "Cyprus", "CY"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("420", "Czech Republic", "CZ"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("45", "Denmark", "DK"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("593", "Ecuador", "EC"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("20", "Egypt", "EG"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("503", "El Salvador", "SV"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("372", "Estonia", "EE"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("358", "Finland", "FI"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("33", "France", "FR"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("49", "Germany", "DE"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("30", "Greece", "GR"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("502", "Guatemala", "GT"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("504", "Honduras", "HN"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("852", "Hong Kong", "HK"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("36", "Hungary", "HU"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("354", "Iceland", "IS"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("91", "India", "IN"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("62", "Indonesia", "ID"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("353", "Ireland", "IE"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("972", "Israel", "IL"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("39", "Italy", "IT"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("81", "Japan", "JP"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("962", "Jordan", "JO"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("7", "Kazakhstan", "KZ"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("965", "Kuwait", "KW"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("370", "Lithuania", "LT"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("352", "Luxembourg", "LU"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("853", "Macau", "MO"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("60", "Malaysia", "MY"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("356", "Malta", "MT"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("52", "Mexico", "MX"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("31", "Netherlands", "NL"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("64", "New Zealand", "NZ"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("505", "Nicaragua", "NI"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("47", "Norway", "NO"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("595", "Paraguay", "PY"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("51", "Peru", "PE"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("63", "Philippines", "PH"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("48", "Poland", "PL"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("351", "Portugal", "PT"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("974", "Qatar", "QA"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("40", "Romania", "RO"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("7", "Russia", "RU"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("378", "San Marino", "SM"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("966", "Saudi Arabia", "SA"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("381", "Serbia", "RS"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("65", "Singapore", "SG"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("421", "Slovakia", "SK"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("386", "Slovenia", "SI"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("27", "South Africa", "ZA"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("82", "South Korea", "KR"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("34", "Spain", "ES"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("46", "Sweden", "SE"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("41", "Switzerland", "CH"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("886", "Taiwan", "TW"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("66", "Thailand", "TH"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("90", "Turkey", "TR"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("380", "Ukraine", "UA"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("971", "United Arab Emirates", "AE"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("44", "United Kingdom", "GB"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("1", "United States", "US"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("998", "Uzbekistan", "UZ"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("58", "Venezuela", "VE"));
        Config.COUNTRY_CODE_LIST.Add(new JsonClass.CountryCode("84", "Vietnam", "VN"));
    }
}
