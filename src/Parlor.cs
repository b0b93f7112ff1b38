/*
 * Runs the lobby side of the TCP client. It takes over the socket opened at login, reads server
 * packets on a background thread and hands their text to the UI on the main thread. Every packet,
 * in both directions, is one type byte followed by a UTF-8 body. The receive thread only stores
 * the string and raises a flag, and Update then applies it, because Unity objects are touched from
 * the main thread.
 */
using UnityEngine;
using System;
using System.Text;

using System.Net.Sockets;
using System.Threading;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Parlor : MonoBehaviour {
	private Socket sokClient;
	private Thread threadClient;
	bool FaYanIO=false;string FaYanString;
	bool roomStringIO=false;string roomString;
	bool NewRoomIO=false;
	public GameObject FaYan;public GameObject room;
	bool RandIO=true;
	// Use this for initialization
	void Awake () {
		// The socket comes from the PlayStart singleton, so that object must still exist when this
		// scene awakes. It is destroyed right after, which leaves this component as the only
		// reader of the socket.
		sokClient=PlayStart.Instance.sokClient;
		Destroy(PlayStart.Instance.gameObject);
		
		threadClient=new Thread(ReceiveMsg);
		threadClient.IsBackground=true;
		threadClient.Start();
		// Type 100 with an empty body is sent only after the reader thread is running, so the
		// reply cannot be missed.
		Send(100,string.Empty);
		
		
		
	}
	void InvokeRandIO() { RandIO=true;}
	/// <summary>
	/// RandIO gates the three random-room requests. A click sends one request, and further clicks
	/// are ignored until InvokeRandIO resets the flag 0.5 seconds later.
	/// </summary>
	public void EarlyRendomRoom(){
		if(RandIO){
			RandIO=false;
			Send(11,string.Empty);
			Invoke("InvokeRandIO",0.5f);
		}
	}
	public void NewRendomRoom(){
		if(RandIO){RandIO=false;
		Send(12,string.Empty);
			Invoke("InvokeRandIO",0.5f);}
	}
	public void RendomRoom(){
		if(RandIO){
			RandIO=false;
		Send(13,string.Empty);
			Invoke("InvokeRandIO",0.5f);}
	}
	public void NewRoom(){
		Send(7,string.Empty);
		
	}
	public void OutRoom(){
		room.SetActive(false);
		
		Send(10,string.Empty);
		
	}
	
	void Start () {

	}
	// Update is called once per frame
	void Update () {
		// When a type 7 packet arrives, the room panel is shown and type 9 is sent back, once per
		// flag.
		if(NewRoomIO){
			room.SetActive(true);
			Send(9,string.Empty);
			NewRoomIO=false;
		}
		if(FaYanIO){
			FaYan.GetComponent<Send>().send(FaYanString);
			FaYanIO=false;
		}
		if(roomStringIO){
			room.GetComponent<Room>().up(roomString);
			roomStringIO=false;
		}
	}
	bool IO=true;
	void ReceiveMsg(){
		while(IO){
		// Each Receive is treated as one whole packet of at most 10000 bytes. Byte 0 is the type
		// and bytes 1 to s-1 are the text, so s=1 gives an empty string.
		byte[] n=new byte[10000];//如果my=1024发送超过1024时就会报错,
		int s=sokClient.Receive(n);
		if(s==0){break;}//读到0字节表示服务器已断开，停止接收
		string x=Encoding.UTF8.GetString(n,1,s-1);
		if(n[0]==7){//后台返回值为7表示新建房间
			NewRoomIO=true;}
		if(n[0]==8){//后台返回值是8表示发言
			FaYanString=x;
			FaYanIO=true;
		}
		if(n[0]==9){//后台返回值是9表示房间
			roomString=x;
			roomStringIO=true;
		}
	}
	}
	#region //发送
	public void Send(byte s,string str){
		byte[] n=Encoding.UTF8.GetBytes(str);
		byte[] x=new byte[n.Length+1];
		x[0]=s;
		n.CopyTo(x,1);
		sokClient.Send(x);
		
	}
	#endregion

}
