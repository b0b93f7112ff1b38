/*
 * On a click, while KOIO and peoploPlay.H are both true, sets AnimIndex to 2, calls Play.Zn 0.45
 * seconds later, and restores AnimIndex 0 and re-enables clicks at 1 second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class RightKO: MonoBehaviour ,IPointerClickHandler{
	private Animator peoplo;
	private Play peoploPlay;
	public bool KOIO=true;
	// Use this for initialization
	void Start () {
		peoploPlay=GameObject.Find("GameObject/peoplo").GetComponent<Play>();
	peoplo=GameObject.Find("GameObject/peoplo/SD_QUERY_05").GetComponent<Animator>();
		
		
	}
	public void OnPointerClick(PointerEventData eventData){
		if(KOIO&&peoploPlay.H){
			KOIO=false;
			peoplo.SetInteger("AnimIndex",2);
			this.Invoke("Z",0.45f);
			this.Invoke ("KOio",1);
			
		
	
	
	}
	
 }
	void Z(){
		
		peoploPlay.Zn();
	}
	void KOio(){
		peoplo.SetInteger("AnimIndex",0);
		KOIO=true;
	}
}
