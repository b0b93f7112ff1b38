/*
 * On a click, parses the room-number field held by She and passes the result to Play.sRoom. Text
 * that is not an integer, such as "12a" or an empty field, passes 0, because TryParse sets the out
 * value to 0 when it fails.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class sRoom : MonoBehaviour ,IPointerClickHandler{
	private She She;
	private Play PLAY;
	public void OnPointerClick(PointerEventData eventData){
		int n;
		int.TryParse(She.sRoom.text,out n);
		PLAY.sRoom(n);
	}
	// Use this for initialization
	void Start () {
		 She=GameObject.Find("Canvas/She/She").GetComponent<She>();
		 PLAY=GameObject.Find("GameObject/peoplo").GetComponent<Play>();
	}
}
