/*
 * Turns drags on this UI element into per-event pointer deltas passed to move.RightVoid, and snaps
 * the element back to its local origin on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RightUI : MonoBehaviour ,IPointerDownHandler,IDragHandler,IPointerUpHandler{
	
	private move Node;
	float RomMoveX;
	float RomMoveY;
	float RamMoveX;
	float RamMoveY;
	private RectTransform RightUInode;
	void Start () {
		
		Node=GameObject.Find("GameObject/peoplo").GetComponent<move>();
		RightUInode=this.gameObject.GetComponent<RectTransform>();
	}
	public void OnPointerDown(PointerEventData eventData){
		
	RomMoveX=eventData.position.x;
	RomMoveY=eventData.position.y;
	}
	public void OnDrag(PointerEventData eventData)
	{
	// The delta is measured from the previous event, not from the press point. Positions (100,50)
	// then (110,48) give (10,-2), and the stored point then moves to the new position.
	RamMoveX=eventData.position.x-RomMoveX;
	RamMoveY=eventData.position.y-RomMoveY;
	Node.RightVoid(RamMoveX,RamMoveY);	
	RomMoveX=eventData.position.x;
	RomMoveY=eventData.position.y;
	
	}
	public void OnPointerUp(PointerEventData eventData){
		RightUInode.localPosition=new Vector2(0,0);
		
	}
}
