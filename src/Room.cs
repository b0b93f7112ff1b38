/*
 * Fills eight name labels under Canvas/Room from one comma-separated string, which Parlor passes
 * in when a type 9 packet arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class Room : MonoBehaviour {
	private Text nameA;
	private Text nameB;
	private Text nameC;
	private Text nameD;
	private Text nameE;
	private Text nameF;
	private Text nameG;
	private Text nameH;
	// Use this for initialization
	void Awake () {
		// The lookups run in Awake so that the labels are cached before Parlor's Update can call
		// up.
		nameA=GameObject.Find("Canvas/Room/A/Name").GetComponent<Text>();
		nameB=GameObject.Find("Canvas/Room/B/Name").GetComponent<Text>();
		nameC=GameObject.Find("Canvas/Room/C/Name").GetComponent<Text>();
		nameD=GameObject.Find("Canvas/Room/D/Name").GetComponent<Text>();
		nameE=GameObject.Find("Canvas/Room/E/Name").GetComponent<Text>();
		nameF=GameObject.Find("Canvas/Room/F/Name").GetComponent<Text>();
		nameG=GameObject.Find("Canvas/Room/G/Name").GetComponent<Text>();
		nameH=GameObject.Find("Canvas/Room/H/Name").GetComponent<Text>();
		
	}
	/// <summary>
	/// Field i of the split string goes to label A through H in order, so "a,b,,d,e,f,g,h" leaves C
	/// empty. Extra fields are ignored, and fewer than eight fields makes the indexing throw after
	/// the earlier labels are set.
	/// </summary>
	public void up(string String){
		string[] n=String.Split(new char[]{','});
		nameA.text=n[0];
		nameB.text=n[1];
		nameC.text=n[2];
		nameD.text=n[3];
		nameE.text=n[4];
		nameF.text=n[5];
		nameG.text=n[6];
		nameH.text=n[7];
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
