/*
 * Builds one showdown log entry for a pot. It writes a hand header, a localized main-pot or
 * side-pot line with the winner's nickname and coins won, and, when the result carries cards, the
 * card sprites and hand description. The rake line is appended last. The entry at the final index
 * (currentIdx equal to totalCnt minus one) ends with a divider instead of a blank gap.
 */
using UnityEngine;

public class ItemLog : MonoBehaviour
{
	public UILabel labelHandNum;
	public UILabel labelText;
	public UILabel labelCardDescription;
	public GameObject objGroupCard;
	public GameObject objLine;
	public UISprite[] spriteCardList;

	public void SetLog(int handNumber, int totalCnt, int currentIdx, JsonClass.ShowdownResultCard result, JsonClass.ShowdownPotlist pot, ulong rake)
	{
		// The localized template's "%n" is replaced with the hand number.
		labelHandNum.text = Localization.Get("Text_Log_Hand").Replace("%n", handNumber.ToString());
		Utils.SetLabelBold(labelHandNum);

		string strMainOrSide;

		if (result.isMainPotWinner)
		{
			strMainOrSide = Localization.Get("Text_Log_MainPot");
		}
		else
		{
			strMainOrSide = Localization.Get("Text_Log_SidePot");
		}

		// The "[08ffad]" and "[-]" pair is NGUI colour markup that tints only the winner's
		// nickname.
		labelText.text = strMainOrSide + "\n" + "[08ffad]" + pot.nickName + " [-]" + Localization.Get("Text_Log_Wins") + "\n" + Utils.ConvertUlongToString(pot.gainAmt, 6) + " " + Localization.Get("Text_Coins");

		// Sprites are filled from playingCards, so spriteCardList must hold at least as many
		// entries as playingCards has.
		if (result.cards.Length > 0)
		{
			objGroupCard.SetActive(true);
			labelCardDescription.gameObject.SetActive(true);
			labelCardDescription.text = "[08ffad]" + result.description + "[-]";
			Utils.SetLabelBold(labelCardDescription);

			for (int i = 0; i < result.playingCards.Length; i++)
			{
				spriteCardList[i].spriteName = result.playingCards[i];
			}

			// For example, with totalCnt 3 only currentIdx 2 gets the bold dashed divider; earlier
			// entries end with two blank lines.
			if ((totalCnt - 1) == currentIdx)
			{
				// The seven leading newlines leave room for the card row shown in this branch
				// before the rake line.
				strMainOrSide = "\n\n\n\n\n\n\n" + Localization.Get("Text_Log_Rake").Replace("%n", Utils.ConvertUlongToString(rake, 6)) + "\n" + "[b]--------------------------------------------------------[-]";
			}
			else
			{
				strMainOrSide = "\n\n\n\n\n\n\n" + Localization.Get("Text_Log_Rake").Replace("%n", Utils.ConvertUlongToString(rake, 6)) + "\n\n";
			}

			labelText.text = labelText.text + strMainOrSide;
		}
		else
		{
			objGroupCard.SetActive(false);
			labelCardDescription.gameObject.SetActive(false);

			// The sprites still receive names from playingCards even though their group is hidden
			// here.
			for (int i = 0; i < result.playingCards.Length; i++)
			{
				spriteCardList[i].spriteName = result.playingCards[i];
			}

			if ((totalCnt - 1) == currentIdx) 
			{
				// With no cards shown, a single newline places the rake line directly under the
				// winner text.
				strMainOrSide = "\n" + Localization.Get("Text_Log_Rake").Replace("%n", Utils.ConvertUlongToString(rake, 6)) + "\n" + "[b]--------------------------------------------------------[-]";
			}
			else
			{
				strMainOrSide = "\n" + Localization.Get("Text_Log_Rake").Replace("%n", Utils.ConvertUlongToString(rake, 6)) + "\n\n";
			}

			labelText.text = labelText.text + strMainOrSide;
		}
	}
}
