/*
 * Drives the login scene. Start connects to the server, a background thread receives announcement,
 * registration and login replies, and Update reflects them in the UI through flags it polls each
 * frame. The object survives scene loads as a singleton so that Parlor can take over its connected
 * socket after login. Registration sends type 1 with "id,password,name", and sign-in sends type 5
 * with "id,password".
 */
using UnityEngine;
using System.IO;
using System;
using System.Text;
using System.Text.RegularExpressions;

using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayStart : MonoBehaviour {
	public GameObject Register;
	public Toggle Learn;
	public InputField EnterID;
	public InputField EnterPW;
	public GameObject error1;  
	public InputField  ID ;
	public InputField   PW ;
	public InputField  CPW ;
	public InputField  Name ;
	public GameObject   ID1 ;
	public GameObject   PW1; 
	public GameObject   Name1; 
	public Socket sokClient;
	
	private Thread threadClient;
	
	#region Single
	public static PlayStart Instance{get ;private set;}
	void Awake() {
		// A second copy destroys itself, so only the first instance owns the socket and the stored
		// Instance.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance=this;
		DontDestroyOnLoad(this);
	}
	#endregion
	
	#region 注册面板显示控制;
	public void RegisterOn(){
		Register.SetActive(true);
		
	}
	public void RegisterOff(){
		Register.SetActive(false);
		
	}
	#endregion
	
	
	
	#region 
	private string AnnouncementString;
	private bool AnnouncementUpdateIO;
	private bool IdUpdateIO;
	private bool NameUpdateIO;
	private bool OKUpdateIO;
	private bool SignInNo;
	private bool SignInYes;
	public GameObject YES;
	public GameObject NO;
	public GameObject OK;
	public GameObject OKon;

	
	#endregion
	bool IO;
	public Text AnnouncementText;
	/// <summary>
	/// Stores the remember-password choice as the string "true" or "false". Turning it off also
	/// deletes the saved password.
	/// </summary>
	public void learn(){
			if(Learn.isOn){
			PlayerPrefs.SetString("LearnPW","true");
			}else{
		PlayerPrefs.SetString("LearnPW","false");
		PlayerPrefs.DeleteKey("PW");
		}
	}

	/// <summary>
	/// The ID is saved before it is validated, so an ID that fails the check is still remembered.
	/// </summary>
	public void SignIn(){
		PlayerPrefs.SetString("ID",EnterID.text);
		if(Learn.isOn){
			PlayerPrefs.SetString("PW",EnterPW.text);
		}else{
			PlayerPrefs.DeleteKey("PW");
		}
		byte i=0;
		// The pattern matches any character that is not an ASCII letter or digit, so a field
		// counts only when it is non-empty and alphanumeric. For example, "abc1" and "pw9" give
		// i=2 and send "abc1,pw9", while "a b" leaves i at 1 and nothing is sent.
		Regex yin=new Regex(@"[^A-Za-z0-9]");
		if(!yin.IsMatch(EnterID.text)&&(EnterID.text!=string.Empty)){i++;}
		if(!yin.IsMatch(EnterPW.text)&&(EnterPW.text!=string.Empty)){i++;}
		if(i==2){this.Send(5,EnterID.text+","+EnterPW.text);}
	}
	/// <summary>
	/// All three checks must pass: the ID is non-empty, the password matches the confirmation and
	/// is non-empty, and the name is at most 7 characters. A name of 8 characters blocks sending
	/// without showing a marker.
	/// </summary>
	public void ZhuCeOn(){
		
		byte x=0;
		if(ID.text!=string.Empty){IdUpdateIO=false;x++;}else{IdUpdateIO=true;}
		if(PW.text==CPW.text&&PW.text!=string.Empty&&CPW.text!=string.Empty){PW1.SetActive(false);x++;}else{PW1.SetActive(true);}
		if(Name.text.Length<=7){x++;}
		if(x==3){this.Send(1,ID.text+","+PW.text+","+Name.text);}
	
	}
	void Server(){
		sokClient=new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
		// The server address is read from the "Server" preference with a built-in default, and the
		// port is 20201.
		IPAddress ip=IPAddress.Parse(PlayerPrefs.GetString("Server","192.168.1.106"));
		IPEndPoint point=new IPEndPoint(ip,20201);
		sokClient.Connect(point);
		threadClient=new Thread(ReceiveMsg);
		threadClient.IsBackground=true;
		threadClient.Start();
	}
	public void Send(byte s,string str){
		byte[] n=Encoding.UTF8.GetBytes(str);
		byte[] x=new byte[n.Length+1];
		x[0]=s;
		n.CopyTo(x,1);
		sokClient.Send(x);
		
		
	}
	#region //接收
	void ReceiveMsg(){
		while(IO){
		byte[] n=new byte[10000];//如果my=1024发送超过1024时就会报错,
		int s=sokClient.Receive(n);
		if(s==0){break;}//读到0字节表示服务器已断开，停止接收
		if(n[0]==0){//接收后台公告
				AnnouncementString=Encoding.UTF8.GetString(n,1,s-1);
		 AnnouncementUpdateIO=true;
			}
		// Type 1 clears both error markers and opens the OK panel, type 2 flags the ID, and type 3
		// flags the name.
		if(n[0]==1){IdUpdateIO=false;NameUpdateIO=false;OKUpdateIO=true;  }
		if(n[0]==2){IdUpdateIO=true;NameUpdateIO=false;}
		if(n[0]==3){IdUpdateIO=false;NameUpdateIO=true;}
		if(n[0]==5){//后台返回值为5表示登陆账号密码有误
			SignInNo=true;
			
		}
		if(n[0]==6){//后台返回值是6表示允许登陆
			SignInYes=true;
			// Clearing IO ends the loop after this packet, so no further Receive competes with the
			// reader thread in Parlor.
			IO=false;//登录后不再接收，Parlor接管Socket
		}
	}
	}
	#endregion
	#region
	// Use this for initialization
	void Start () {
		// IO must be true before Server() starts the thread, or the loop would exit at once.
		IO=true;
		Server();
		this.Send(0,string.Empty);
		AnnouncementUpdateIO=false;
		IdUpdateIO=false;
		NameUpdateIO=false;
		OKUpdateIO=false;
		SignInNo=false;
		SignInYes=false;
		EnterID.text=PlayerPrefs.GetString("ID");
		if(PlayerPrefs.GetString("LearnPW")=="true"){
			EnterPW.text=PlayerPrefs.GetString("PW");
			Learn.isOn=true;
		}
	}

	// Update is called once per frame
	void Update () {
		if(AnnouncementUpdateIO){
		AnnouncementText.text=AnnouncementString;
			AnnouncementUpdateIO=false;
		}
		if(OKUpdateIO){
			YES.SetActive(false);
			NO.SetActive(false);
			OK.SetActive(true);
			OKon.SetActive(true);
		}
		// ID1 and Name1 are set to match their flags every frame, so ZhuCeOn and the receive
		// thread both drive the same markers.
		if(IdUpdateIO){ID1.SetActive(true);}else{ID1.SetActive(false);}
		 if(NameUpdateIO){Name1.SetActive(true);}else{Name1.SetActive(false);}
		if(SignInNo){
			error1.SetActive(true);
	}
		if(SignInYes){
			IO=false;
			// Loads the scene at build index 1, where Parlor picks up the socket.
			SceneManager.LoadScene(1);
			SignInYes=false;
		}
		
	}
	#endregion
}
