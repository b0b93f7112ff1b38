/*
 * Half a second after starting, sends type 2 to Play as "x,y,z,n", using its local position to two
 * decimals, then destroys its object.
 */
using UnityEngine;
using System.Globalization;

public class Z : MonoBehaviour {
	public byte n;
	// Use this for initialization
	void Start () {
		Invoke("Land",0.5f);
	}
	//落地：发出爆炸位置和种类
	void Land(){
		Vector3 p=transform.localPosition;
		GameObject.Find("GameObject/peoplo").GetComponent<Play>().Send(2,p.x.ToString("f2",CultureInfo.InvariantCulture)+","+p.y.ToString("f2",CultureInfo.InvariantCulture)+","+p.z.ToString("f2",CultureInfo.InvariantCulture)+","+n);
		Destroy(gameObject);
	}
}
