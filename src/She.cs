/*
 * Each click shows or hides the panel at Canvas/SHE, and IO records whether it is shown, so the
 * first click shows it. Start caches twenty name labels, the room-number field and the
 * GameController AudioSource, then hides the panel. GameObject.Find does not return inactive
 * objects, so these lookups must run while SHE is still active, before SetActive(false). The sRoom
 * and yin components read the public sRoom and yin fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class She : MonoBehaviour ,IPointerClickHandler{
	/// <summary>
	/// Indexes 0 to 19 are filled by Start from child objects named "0" to "19".
	/// </summary>
	public Text[] namesTextT=new Text[20];
	private bool IO;
	private GameObject SHE;
	public InputField sRoom;
	public AudioSource yin;
	public	void OnPointerClick(PointerEventData eventData){
		if(IO){
			SHE.SetActive(false);
			IO=false;
		}else{
			
			SHE.SetActive(true);
			IO=true;
		}
	}

	void Start () {
		yin=GameObject.Find("map/GameController").GetComponent<AudioSource>();
		namesTextT[0]=GameObject.Find("Canvas/SHE/names/0").GetComponent<Text>();
		namesTextT[1]=GameObject.Find("Canvas/SHE/names/1").GetComponent<Text>();
		namesTextT[2]=GameObject.Find("Canvas/SHE/names/2").GetComponent<Text>();
		namesTextT[3]=GameObject.Find("Canvas/SHE/names/3").GetComponent<Text>();
		namesTextT[4]=GameObject.Find("Canvas/SHE/names/4").GetComponent<Text>();
		namesTextT[5]=GameObject.Find("Canvas/SHE/names/5").GetComponent<Text>();
		namesTextT[6]=GameObject.Find("Canvas/SHE/names/6").GetComponent<Text>();
		namesTextT[7]=GameObject.Find("Canvas/SHE/names/7").GetComponent<Text>();
		namesTextT[8]=GameObject.Find("Canvas/SHE/names/8").GetComponent<Text>();
		namesTextT[9]=GameObject.Find("Canvas/SHE/names/9").GetComponent<Text>();
		namesTextT[10]=GameObject.Find("Canvas/SHE/names/10").GetComponent<Text>();
		namesTextT[11]=GameObject.Find("Canvas/SHE/names/11").GetComponent<Text>();
		namesTextT[12]=GameObject.Find("Canvas/SHE/names/12").GetComponent<Text>();
		namesTextT[13]=GameObject.Find("Canvas/SHE/names/13").GetComponent<Text>();
		namesTextT[14]=GameObject.Find("Canvas/SHE/names/14").GetComponent<Text>();
		namesTextT[15]=GameObject.Find("Canvas/SHE/names/15").GetComponent<Text>();
		namesTextT[16]=GameObject.Find("Canvas/SHE/names/16").GetComponent<Text>();
		namesTextT[17]=GameObject.Find("Canvas/SHE/names/17").GetComponent<Text>();
		namesTextT[18]=GameObject.Find("Canvas/SHE/names/18").GetComponent<Text>();
		namesTextT[19]=GameObject.Find("Canvas/SHE/names/19").GetComponent<Text>();
		SHE=GameObject.Find("Canvas/SHE");
		sRoom=GameObject.Find("Canvas/SHE/sRoom/roomNumber").GetComponent<InputField>();
		SHE.SetActive(false);
				
				
		
		
	}

}
