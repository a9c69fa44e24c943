/*
 * Holds a seat number, -1 until SetSeatNum is called, and an in-use flag.
 */
using UnityEngine;

public class ItemSeat : MonoBehaviour {
	private bool isUse;
	[SerializeField] private int seatNum = -1;
	public void SetSeatNum(int _seatNum) {
		seatNum = _seatNum;
	}
	public int GetSeatNum() {
		return seatNum;
	}

	public void SetUse(bool _isUse) {
		isUse = _isUse;
	}
	public bool IsUse() {
		return isUse;
	}

}
