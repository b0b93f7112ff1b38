/*
 * Puts the given string into the Text component on its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Killed : MonoBehaviour {
	//显示放倒消息
	public void send(string String){
		gameObject.GetComponent<Text>().text=String;
	}
}
