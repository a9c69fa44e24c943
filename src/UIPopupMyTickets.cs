/*
 * Fills a popup's ticket-count labels from the current user's ticket list, writing each amount as
 * "x" followed by the count.
 */
using UnityEngine;

public class UIPopupMyTickets : MonoBehaviour {
	public GameObject objBtnClose;
	public UILabel[] labelTicketCntList;
	public GameObject objBtnOk;

	public void SetData() {
		for(int i = 0; i < Config.USERINFO_ME.tickets.Length; i++) {
			// Types L1 to L5 fill slots 0 to 4 and S fills slot 7; other types are skipped, and
			// slots that no ticket matches keep their text.
			switch(Config.USERINFO_ME.tickets[i].ticketType) {
			case "L1":
				labelTicketCntList[0].text = "x" + Config.USERINFO_ME.tickets[i].amt;
				break;
			case "L2":
				labelTicketCntList[1].text = "x" + Config.USERINFO_ME.tickets[i].amt;
				break;
			case "L3":
				labelTicketCntList[2].text = "x" + Config.USERINFO_ME.tickets[i].amt;
				break;
			case "L4":
				labelTicketCntList[3].text = "x" + Config.USERINFO_ME.tickets[i].amt;
				break;
			case "L5":
				labelTicketCntList[4].text = "x" + Config.USERINFO_ME.tickets[i].amt;
				break;
			case "S":
				labelTicketCntList[7].text = "x" + Config.USERINFO_ME.tickets[i].amt;
				break;
			default:
				break;
			}
		}
	}
}
