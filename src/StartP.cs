/*
 * Alternate login controller. As a persistent singleton it opens its own TCP connection in Awake
 * on port 20202 and reads packets on a background thread. Sign-in sends type 15 with the saved ID.
 * A type 15 reply stops the receive loop, and Update then loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using UnityEngine.SceneManagement;

public class StartP : MonoBehaviour {
	#region  静态
	public static StartP Instance{get ;private set;}
	/// <summary>
	/// Only the first instance connects, because duplicates are destroyed before a socket is
	/// created. Connect is synchronous, so Awake blocks until the connection succeeds or throws.
	/// </summary>
	void Awake() {
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance=this;
		DontDestroyOnLoad(this);
	
		sokClient=new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
		IPAddress ip=IPAddress.Parse(PlayerPrefs.GetString("Server","203.0.113.10"));
		IPEndPoint point=new IPEndPoint(ip,20202);
		sokClient.Connect(point);
		Thread threadClient=new Thread(ReceiveMsg);
		threadClient.IsBackground=true;
		threadClient.Start();
	}
	#endregion
	private InputField startId;
	private InputField startPw;
	private GameObject Register;
	private InputField cId;
	private InputField cPw;
	private InputField cPW;
	private GameObject IDPWerror;
	private GameObject IDerror;
	private GameObject PWerror;
	private GameObject OK;
	private GameObject Yes;
	private GameObject NO;
	private GameObject OKon;
	private Toggle Learn;
	public Socket sokClient;
	private bool isRec=true;
	private bool cId2;
	private bool cIdcPw;
	private bool startIdIO;
	private bool SignInIO;
	private bool SignInOne=true;
	// Use this for initialization
	void Start () {
		startId=GameObject.Find("Canvas/Image/EnterID").GetComponent<InputField>();
		Register=GameObject.Find("Canvas/Register");
		Learn=GameObject.Find("Canvas/Image/Image/Learn").GetComponent<Toggle>();
		Register.SetActive(false);
		string ID=PlayerPrefs.GetString("ID");
		if (ID!=null){	
			startId.text=ID;
		}
		
		
	}
	void ReceiveMsg(){
		while(isRec){
		// Each Receive is treated as one packet of at most 1000 bytes, and its body is decoded
		// before the type switch for every packet.
		byte[] n=new byte[1000];//如果my=1024发送超过1024时就会报错,
		int s=sokClient.Receive(n);
		if(s==0){break;}//读到0字节表示服务器已断开，停止接收
		string str=Encoding.UTF8.GetString(n,1,s-1);
		switch (n[0]){
			case 10:
				break;
			case 11:
						break;
			case 12:
						break;
			case 15:
				SignInIO=true;
				isRec=false;//登录后不再接收，Play接管Socket
				 break;
			case 16:
				break;
			default:
				break;
			}
	}
	}
	public void Send(byte s,string str){
		byte[] n=Encoding.UTF8.GetBytes(str);
		byte[] x=new byte[n.Length+1];
		x[0]=s;
		n.CopyTo(x,1);
		// Nothing is sent while the socket is not connected, so the call does not throw in that
		// state.
		if(sokClient.Connected){sokClient.Send(x);}
		
		
	}
	public void IORegister(bool Bool){
		if (Bool){
		}else{
		}
	}
	public void RegisterOn(){
				
		}
	
	
	public void SignIn(){
		if(SignInOne){
			PlayerPrefs.SetString("ID",startId.text);
		// An ID of 1 to 10 characters is sent. An 11-character ID is saved but not sent.
		if((startId.text.Length<=10)&&(startId.text.Length>0)){
			this.Send(15,startId.text);}
		}
		}
	public void LearnIO(){
		if(Learn.isOn){
			}
		}
	
	// Update is called once per frame
	void Update () {
		if(cIdcPw){
			}
		if(cId2){
			}
		if(startIdIO){
		
			}
		if(SignInIO){
			isRec=false;   
			SceneManager.LoadScene(1);
			SignInIO=false;
		}
		
		
	}
}
