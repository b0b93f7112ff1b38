/*
 * Mutes its audio unless Play.yin is set, and calls Play.GGG with AtkName when the player is at
 * most 3 units away. It destroys itself after 2 seconds.
 */
using UnityEngine;

public class exampleExplosionEffect : MonoBehaviour {
	public byte AtkNum,AtkName;
	// Use this for initialization
	void Start () {
		Play PLAY=GameObject.Find("GameObject/peoplo").GetComponent<Play>();
		gameObject.GetComponent<AudioSource>().mute=!PLAY.yin;
		//3米内受伤
		if(Vector3.Distance(PLAY.transform.position,transform.position)<=3){
			PLAY.GGG(AtkName);
		}
		Invoke("Out",2);
	}
	void Out(){
		Destroy(gameObject);
	}
}
