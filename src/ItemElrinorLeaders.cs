/*
 * Fills one leaderboard row from a LeadersInfo record in a single SetItem call. It loads the
 * avatar and writes the rank, score, tournaments played and nickname. It then picks either the
 * top-three layout or the plain rank layout, and sets a rank-change indicator. Both layout objects
 * are switched off before one is switched back on, so a reused row never shows both layouts.
 */
using UnityEngine;

public class ItemElrinorLeaders : MonoBehaviour
{
	public GameObject objRanker;
	public GameObject objNonRanker;
	public UISprite spriteRankerBg;
	public UILabel labelRank;
	public UILabel labelNonRank;
	public UITexture textureUserImage;
	public UILabel labelNickName;
	public UILabel labelScore;
	public UILabel labelTournPalyed;
	public UILabel labelUpDown;
	public GameObject objArrow;
	/// <summary>
	/// Holds the last record passed to SetItem, kept for other code to read.
	/// </summary>
	public JsonClass.LeadersInfo leadersInfo;

	public void SetItem(JsonClass.LeadersInfo _leadersInfo)
	{
		leadersInfo = _leadersInfo;

		if (leadersInfo.usePhoto)
		{
			// The photo loads in a coroutine on this component, so the texture may only be set
			// after SetItem has returned.
			StartCoroutine(Utils.SetImage(leadersInfo.accessId, textureUserImage));
		}
		else
		{
			textureUserImage.mainTexture = GameSystem.Instance.userDefaultImg;
		}

		objRanker.SetActive(false);
		objNonRanker.SetActive(false);

		// grade is zero-based: -1 shows a dash in both rank labels, otherwise grade 0 displays as
		// "1" and grade 4 as "5".
		if (leadersInfo.grade.Equals(-1))
		{
			labelRank.text = "-";
			labelNonRank.text = "-";
		}
		else
		{
			labelRank.text = (leadersInfo.grade + 1).ToString();
			labelNonRank.text = (leadersInfo.grade + 1).ToString();
		}

		labelScore.text = leadersInfo.score.ToString();
		labelTournPalyed.text = Utils.ConvertUlongToString(leadersInfo.tournPlayed, 6);
		labelNickName.text = leadersInfo.nickName;

		// Only grades 0, 1 and 2 use the ranker layout. Grade 0 gets the first-place colour and
		// grades 1 and 2 share the other colour. Grade -1 and anything from 3 up fall to the
		// non-ranker layout.
		if (leadersInfo.grade.Equals(0))
		{
			objRanker.SetActive(true);
			spriteRankerBg.color = Config.COLOR.LEADERBOARD_RANK_1ST;
		}
		else if (leadersInfo.grade.Equals(1))
		{
			objRanker.SetActive(true);
			spriteRankerBg.color = Config.COLOR.LEADERBOARD_RANK_OTHER;
		}
		else if (leadersInfo.grade.Equals(2))
		{
			objRanker.SetActive(true);
			spriteRankerBg.color = Config.COLOR.LEADERBOARD_RANK_OTHER;
		}
		else
		{
			objNonRanker.SetActive(true);
		}

		// ud holds the rank change. The value 999999999 marks a new entry, which shows the
		// localized new text with no arrow; 0 shows a dash.
		if (leadersInfo.ud == 999999999)
		{
			objArrow.SetActive(false);
			labelUpDown.text = Localization.Get("Text_New");
			labelUpDown.color = Config.COLOR.RANKING_NEW;
		}
		else if (leadersInfo.ud == 0)
		{
			objArrow.SetActive(false);
			labelUpDown.text = "-";
			labelUpDown.color = Config.COLOR.RANKING_NONE;
		}
		else if (leadersInfo.ud > 0)
		{
			objArrow.SetActive(true);
			objArrow.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
			objArrow.GetComponent<UISprite>().color = Config.COLOR.RANKING_UP;
			labelUpDown.text = Utils.ConvertUlongToString((ulong)leadersInfo.ud, 4);
			labelUpDown.color = Config.COLOR.RANKING_UP;
		}
		else if (leadersInfo.ud < 0)
		{
			objArrow.SetActive(true);
			objArrow.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Vertically;
			objArrow.GetComponent<UISprite>().color = Config.COLOR.RANKING_DOWN;
			labelUpDown.text = Utils.ConvertUlongToString((ulong)(leadersInfo.ud * -1), 6);
			labelUpDown.color = Config.COLOR.RANKING_DOWN;
		}
	}
}
