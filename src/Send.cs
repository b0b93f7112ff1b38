/*
 * Chat panel. OK sends the input text as type 8 through the Parlor on Canvas and clears the field,
 * and send pushes a received line onto a history of 17 labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Send : MonoBehaviour {
	public InputField IF;
	public Text A;
	public Text B;
	public Text C;
	public Text D;
	public Text E;
	public Text F;
	public Text G;
	public Text H;
	public Text I;
	public Text J;
	public Text K;
	public Text L;
	public Text M;
	public Text N;
	public Text O;
	public Text P;
	public Text Q;
	public GameObject Canvas;
	
	public void OK(){
		
		Canvas.GetComponent<Parlor>().Send(8,IF.text);
		IF.text=string.Empty;
	}
	/// <summary>
	/// The shift starts at Q and moves toward A, so each label copies its neighbour before that
	/// neighbour is overwritten. The old text in Q is dropped.
	/// </summary>
	public void send(string String){
		Q.text=P.text;
		P.text=O.text;
		O.text=N.text;
		N.text=M.text;
		M.text=L.text;
		L.text=K.text;
		K.text=J.text;
		J.text=I.text;
		I.text=H.text;
		H.text=G.text;
		G.text=F.text;
		F.text=E.text;
		E.text=D.text;
		D.text=C.text;
		C.text=B.text;
		B.text=A.text;
		A.text=String;
	}
	
	// Update is called once per frame
	void Update () {
		 
	}
}
