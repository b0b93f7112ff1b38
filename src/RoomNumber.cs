/*
 * Copies Play.RoomNumber into this object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomNumber : MonoBehaviour {
	
	private Play PLAY;
	private Text roomNumber;
		
	void Start () {
		PLAY=GameObject.Find("GameObject/peoplo").GetComponent<Play>();
		roomNumber=this.gameObject.GetComponent<Text>();
	}
	void Update () {
		roomNumber.text=PLAY.RoomNumber;
	}
}
