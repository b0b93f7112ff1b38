/*
 * RightVoid adds x to the body's yaw and y to the camera node's pitch, resetting the other axes to
 * zero. Start must run first to set cameraNode.
 */
using UnityEngine;

public class move : MonoBehaviour {
	private Transform cameraNode;
	// Use this for initialization
	void Start () {
		cameraNode=GameObject.Find("GameObject/peoplo/GameObject").GetComponent<Transform>();
	}
	//拖动：x转身，y抬头
	public void RightVoid(float x,float y){
		transform.localRotation=Quaternion.Euler(0,transform.localEulerAngles.y+x,0);
		cameraNode.localRotation=Quaternion.Euler(cameraNode.localEulerAngles.x+y,0,0);
	}
}
