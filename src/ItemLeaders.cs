/*
 * Populates a prize leaderboard row in one SetItem call. It shows the avatar, the zero-based grade
 * plus one, and the score prefixed with "+ ". For grades 0 to 2 it adds a bold prize amount, the
 * ranker layout and a localized prize title. The layout objects are switched off at the start so a
 * reused row shows only one layout.
 */
using UnityEngine;

/// <summary>
/// Row for a prize leaderboard entry; like ItemElrinorLeaders but with a prize and a title for the top
/// three.
/// </summary>
public class ItemLeaders : MonoBehaviour
{
	public GameObject objRanker;
	public GameObject objNonRanker;
	public UISprite spriteRankerBg;
	public UILabel labelRank;
	public UILabel labelNonRank;
	public UITexture textureUserImage;
	public UILabel labelNickName;
	public UILabel labelScore;
	public GameObject objPrize;
	public UILabel labelPrize;
	public UILabel labelRankTitle;
	public JsonClass.LeadersInfo leadersInfo;

	public void SetItem(JsonClass.LeadersInfo _leadersInfo)
	{
		leadersInfo = _leadersInfo;

		if (leadersInfo.usePhoto)
		{
			StartCoroutine(Utils.SetImage(leadersInfo.accessId, textureUserImage));
		}
		else
		{
			textureUserImage.mainTexture = GameSystem.Instance.userDefaultImg;
		}

		objRanker.SetActive(false);
		objNonRanker.SetActive(false);

		// A grade of -1 shows a dash; otherwise grade 2 displays as "3".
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

		labelScore.text = "+ " + Utils.ConvertUlongToString((ulong)leadersInfo.score, 6);
		labelNickName.text = leadersInfo.nickName;
		// The prize object is switched on for every entry here and switched off again only in the
		// non-ranker branch, so only grades 0 to 2 end up showing a prize.
		objPrize.SetActive(true);
		labelPrize.text = Utils.ConvertUlongToString(leadersInfo.prize, 4);
		Utils.SetLabelBold(labelPrize);

		// Grade 0 gets the first-place colour, while grades 1 and 2 share the other colour. Each
		// of the three grades gets its own localized title.
		if (leadersInfo.grade.Equals(0))
		{
			objRanker.SetActive(true);
			spriteRankerBg.color = Config.COLOR.LEADERBOARD_RANK_1ST;
			labelRankTitle.text = Localization.Get("Text_1stPrize");
		}
		else if (leadersInfo.grade.Equals(1))
		{
			objRanker.SetActive(true);
			spriteRankerBg.color = Config.COLOR.LEADERBOARD_RANK_OTHER;
			labelRankTitle.text = Localization.Get("Text_2ndPrize");
		}
		else if (leadersInfo.grade.Equals(2))
		{
			objRanker.SetActive(true);
			spriteRankerBg.color = Config.COLOR.LEADERBOARD_RANK_OTHER;
			labelRankTitle.text = Localization.Get("Text_3rdPrize");
		}
		else
		{
			objPrize.SetActive(false);
			objNonRanker.SetActive(true);
		}
	}
}
