/*
 * A click sends the input field's text through Play.send and clears the field. Send shows lines in
 * five Text slots, with the newest at the top.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Liao : MonoBehaviour ,IPointerClickHandler{
	private InputField IF;
	private Text[] lines=new Text[5];
	private Play PLAY;
	public void OnPointerClick(PointerEventData eventData){
		PLAY.send(IF.text);
		IF.text=string.Empty;
	}
	//新消息在上，旧消息下移
	public void Send(string String){
		// Copies from the bottom up, so each line moves before it is overwritten. The fifth line's
		// old text is lost.
		for(int i=lines.Length-1;i>0;i--){
			lines[i].text=lines[i-1].text;
		}
		lines[0].text=String;
	}
	// Use this for initialization
	void Start () {
		PLAY=GameObject.Find("GameObject/peoplo").GetComponent<Play>();
		IF=GameObject.Find("Canvas/Send/InputField").GetComponent<InputField>();
		for(int i=0;i<lines.Length;i++){
			lines[i]=GameObject.Find("Canvas/Send/Text/"+i).GetComponent<Text>();
		}
	}
}
