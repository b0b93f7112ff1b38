/*
 * Each click flips Play.yin and toggles mute on the AudioSource held by She. IO starts true, so
 * the first click sets yin to false.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class yin : MonoBehaviour ,IPointerClickHandler{
	
	private She SheC;
	private Play peoploPlay;
	// Use this for initialization
	bool IO=true;
	public void OnPointerClick(PointerEventData eventData){
		
		if(IO){
			peoploPlay.yin=false;IO=false;
			
		}else{  peoploPlay.yin=true;IO=true;}
		SheC.yin.mute=!SheC.yin.mute;
	}
	void Start () {
		SheC=GameObject.Find("Canvas/She/She").GetComponent<She>();
		peoploPlay=GameObject.Find("GameObject/peoplo").GetComponent<Play>();
		
	}
}
