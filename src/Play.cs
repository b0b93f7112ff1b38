/*
 * Runs the in-match client: a background thread reads typed messages from the socket taken over
 * from StartP, and the main thread applies them. ReceiveMsg only stores payloads in fields and
 * raises flags (sendIO, namesTextB, ATKb, FD2B) or replaces peoplosInfo. FixedUpdate consumes
 * those flags and eases the 20 remote slots toward their targets. peoploUpdate, every 0.33 s,
 * sends the local state and parses peoplosInfo into those targets. Hits counted in G drive three
 * life icons, and the third starts a respawn countdown, while a 3-second watchdog shows the
 * reconnect panel when no type 1 message arrived in the last window.
 */
using System;
using System.Globalization;
using System.Net.Sockets;
using System.Threading;
using anysdk;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class Play : MonoBehaviour //Play类
{
    /// <summary>
    /// Taken from StartP in Awake; read on the receive thread and written through Send from the
    /// main thread.
    /// </summary>
    Socket sokClient; //Socket
    /// <summary>
    /// Loop condition of ReceiveMsg, checked before each Receive, so clearing it ends the thread
    /// only after the current blocking Receive returns.
    /// </summary>
    bool isRec = true; //是否接收，true接收
    /// <summary>
    /// Transform of this GameObject; its world position and yaw are what peoploUpdate reports.
    /// </summary>
    Transform peoplo; //自己
    /// <summary>
    /// Model child that is tilted 75 degrees while dead.
    /// </summary>
    Transform Tpeoplo; //自己的Trans
    Animator peoploAnim; //自己动作
    /// <summary>
    /// Latest type 1 payload, written by the receive thread and parsed every 0.33 s in
    /// peoploUpdate.
    /// </summary>
    string peoplosInfo = string.Empty; //peoplos信息
    int peoploNumber = -1; //peoplos编号
    /// <summary>
    /// Panel activated by reconnectVoid when the watchdog fires.
    /// </summary>
    public GameObject reconnect;
    /// <summary>
    /// Watchdog flag: set true at each 3-second check and cleared by any type 1 message, so still
    /// being true at the next check means nothing arrived.
    /// </summary>
    bool reconnectIO = true;
    /// <summary>
    /// Slots that FixedUpdate shows and moves; false for offline slots and for the slot
    /// peoploUpdate treats as its own.
    /// </summary>
    public bool[] peoploT = new bool[20]; //敌人的状态
    /// <summary>
    /// Target positions from the last parsed state; FixedUpdate moves each shown slot part of the
    /// way toward them every fixed step.
    /// </summary>
    private float[] peoploX = new float[20]; //敌人X轴坐标
    private float[] peoploY = new float[20]; //敌人Y轴坐标
    private float[] peoploZ = new float[20]; //敌人Z轴坐标
    /// <summary>
    /// Target yaw, applied at once without easing.
    /// </summary>
    private float[] peoploRY = new float[20]; //敌人UI中Y轴旋转方向
    /// <summary>
    /// Names per slot from type 3 messages; also used for kill, chat and attacker texts.
    /// </summary>
    private string[] peoploTM = new string[20];
    /// <summary>
    /// AnimIndex per slot; 4 means the slot is drawn lying down and its animator is left as it was.
    /// </summary>
    public int[] peoploA = new int[20]; //敌人动作
    /// <summary>
    /// Fraction of the remaining gap covered per fixed step: with a gap of 10 units the slot is at
    /// 0.5 after one step and 0.975 after two.
    /// </summary>
    float speed = 0.05f; //速度
    public Transform[] peoplos = new Transform[20]; //敌人的Trans
    public Animator[] peoplosA = new Animator[20]; //敌人的动作
    Transform[] peoplosT = new Transform[20]; //敌人模型的Trans
    TextMesh[] peoplosTM = new TextMesh[20];
    /// <summary>
    /// Hits taken since the last reset; reaching 3 triggers death in peoploUpdate, and GPP shows 3
    /// - G life icons.
    /// </summary>
    byte G;
    /// <summary>
    /// True while alive; GGG, HFG and FYG do nothing while it is false.
    /// </summary>
    public bool H = true;
    /// <summary>
    /// Arms the death branch in peoploUpdate so it runs once per death; resurrection re-arms it.
    /// </summary>
    bool GH = true;
    Text resurrectionsText;
    GameObject resurrectionG;
    /// <summary>
    /// Countdown shown on the respawn panel; set to 30 at each death.
    /// </summary>
    byte resurrections = 60;

    /// <summary>
    /// Thrower byte of the last accepted explosion; sent as the type 4 payload when the player
    /// dies.
    /// </summary>
    byte ATKh;
    Text ATKNAME;
    string atkName = string.Empty;
    float ATKx;
    float ATKy;
    float ATKz;
    /// <summary>
    /// Set by the receive thread when a valid explosion arrives; FixedUpdate spawns it through BZ
    /// and clears it.
    /// </summary>
    bool ATKb;
    byte ATKn;

    /// <summary>
    /// Set from the 21st and later fields of a type 3 message; the last such field wins.
    /// </summary>
    public string RoomNumber = "-1";
    AnySDKAds ads = AnySDKAds.getInstance();
    /// <summary>
    /// With sendString, hands a chat payload from the receive thread to FixedUpdate.
    /// </summary>
    bool sendIO;
    string sendString;
    Liao sendGame;
    /// <summary>
    /// Set when type 3 names arrive so FixedUpdate rewrites the name list on the main thread.
    /// </summary>
    bool namesTextB;
    She SheC; //She类

    //背包
    public GameObject[] Z = new GameObject[20];
    /// <summary>
    /// Parent for spawned throwables and explosions.
    /// </summary>
    Transform map;
    /// <summary>
    /// 炸弹
    /// </summary>
    public GameObject[] B = new GameObject[20];
    /// <summary>
    /// Bag texts, toggles and counts; only indices 0 to 7 are ever used.
    /// </summary>
    Text[] ZText = new Text[20];
    Toggle[] ZToggle = new Toggle[20];
    int[] ZNum = new int[20];
    /// <summary>
    /// 战绩
    /// </summary>
    GameObject[] GP = new GameObject[20];
    /// <summary>
    /// Its local pitch sets the launch angle of thrown items.
    /// </summary>
    Transform cameraZ;

    //放倒
    bool FD2B;
    /// <summary>
    /// Names of the two slot indices of the last type 4 message, in message order, in indices 0 and
    /// 1.
    /// </summary>
    string[] FD2 = new string[20];
    Killed killed;

    //音效
    public bool yin = true;
    /// <summary>
    /// Cleared for 0.3 s by FYG; while false GGG counts no hits.
    /// </summary>
    bool GGGIO = true;

    /// <summary>
    /// Hooks the ad callback, preloads three ad kinds, takes over the socket and starts the receive
    /// thread; scene references are looked up later in Start.
    /// </summary>
    void Awake()
    {
        ads.setListener(this, "AdsExternalCall");
        
        //启动时预加载广告
        ads.preloadAds(AdsType.AD_TYPE_BANNER, 1);
        ads.preloadAds(AdsType.AD_TYPE_INTERSTITIAL, 1);
        ads.preloadAds(AdsType.AD_TYPE_OFFERWALL, 1);
        // Banner shown after 2 s through HF.
        Invoke("HF", 2f);

        sokClient = StartP.Instance.sokClient; //获取StartP的Socket
        // StartP's object is destroyed once its socket reference is copied; the copied reference
        // is used from here on.
        Destroy(StartP.Instance.gameObject);
        for (int i = 0; i < 20; i++) //挨个赋值为0
        {
            peoploA[i] = 0;
        }
        Thread t = new Thread(ReceiveMsg);
        // Background thread, so it does not keep the process alive on exit.
        t.IsBackground = true;
        t.Start();
    }

    /// <summary>
    /// Shows the preloaded banner and queues the next one.
    /// </summary>
    void HF()
    {
        ads.showAds(AdsType.AD_TYPE_BANNER, 1);
        ads.preloadAds(AdsType.AD_TYPE_BANNER, 1);
    }

    void Start()
    {
        // Slot i maps to scene object GameObject/Play/i; the following blocks fetch its animator,
        // model transform and name label from its children.
        peoplos[0] = GameObject.Find("GameObject/Play/0").GetComponent<Transform>();
        peoplos[1] = GameObject.Find("GameObject/Play/1").GetComponent<Transform>();
        peoplos[2] = GameObject.Find("GameObject/Play/2").GetComponent<Transform>();
        peoplos[3] = GameObject.Find("GameObject/Play/3").GetComponent<Transform>();
        peoplos[4] = GameObject.Find("GameObject/Play/4").GetComponent<Transform>();
        peoplos[5] = GameObject.Find("GameObject/Play/5").GetComponent<Transform>();
        peoplos[6] = GameObject.Find("GameObject/Play/6").GetComponent<Transform>();
        peoplos[7] = GameObject.Find("GameObject/Play/7").GetComponent<Transform>();
        peoplos[8] = GameObject.Find("GameObject/Play/8").GetComponent<Transform>();
        peoplos[9] = GameObject.Find("GameObject/Play/9").GetComponent<Transform>();
        peoplos[10] = GameObject.Find("GameObject/Play/10").GetComponent<Transform>();
        peoplos[11] = GameObject.Find("GameObject/Play/11").GetComponent<Transform>();
        peoplos[12] = GameObject.Find("GameObject/Play/12").GetComponent<Transform>();
        peoplos[13] = GameObject.Find("GameObject/Play/13").GetComponent<Transform>();
        peoplos[14] = GameObject.Find("GameObject/Play/14").GetComponent<Transform>();
        peoplos[15] = GameObject.Find("GameObject/Play/15").GetComponent<Transform>();
        peoplos[16] = GameObject.Find("GameObject/Play/16").GetComponent<Transform>();
        peoplos[17] = GameObject.Find("GameObject/Play/17").GetComponent<Transform>();
        peoplos[18] = GameObject.Find("GameObject/Play/18").GetComponent<Transform>();
        peoplos[19] = GameObject.Find("GameObject/Play/19").GetComponent<Transform>();
        peoplosA[0] = GameObject.Find("GameObject/Play/0/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[1] = GameObject.Find("GameObject/Play/1/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[2] = GameObject.Find("GameObject/Play/2/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[3] = GameObject.Find("GameObject/Play/3/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[4] = GameObject.Find("GameObject/Play/4/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[5] = GameObject.Find("GameObject/Play/5/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[6] = GameObject.Find("GameObject/Play/6/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[7] = GameObject.Find("GameObject/Play/7/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[8] = GameObject.Find("GameObject/Play/8/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[9] = GameObject.Find("GameObject/Play/9/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[10] = GameObject.Find("GameObject/Play/10/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[11] = GameObject.Find("GameObject/Play/11/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[12] = GameObject.Find("GameObject/Play/12/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[13] = GameObject.Find("GameObject/Play/13/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[14] = GameObject.Find("GameObject/Play/14/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[15] = GameObject.Find("GameObject/Play/15/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[16] = GameObject.Find("GameObject/Play/16/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[17] = GameObject.Find("GameObject/Play/17/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[18] = GameObject.Find("GameObject/Play/18/SD_QUERY_05").GetComponent<Animator>();
        peoplosA[19] = GameObject.Find("GameObject/Play/19/SD_QUERY_05").GetComponent<Animator>();

        peoplosT[0] = GameObject.Find("GameObject/Play/0/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[1] = GameObject.Find("GameObject/Play/1/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[2] = GameObject.Find("GameObject/Play/2/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[3] = GameObject.Find("GameObject/Play/3/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[4] = GameObject.Find("GameObject/Play/4/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[5] = GameObject.Find("GameObject/Play/5/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[6] = GameObject.Find("GameObject/Play/6/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[7] = GameObject.Find("GameObject/Play/7/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[8] = GameObject.Find("GameObject/Play/8/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[9] = GameObject.Find("GameObject/Play/9/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[10] = GameObject.Find("GameObject/Play/10/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[11] = GameObject.Find("GameObject/Play/11/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[12] = GameObject.Find("GameObject/Play/12/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[13] = GameObject.Find("GameObject/Play/13/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[14] = GameObject.Find("GameObject/Play/14/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[15] = GameObject.Find("GameObject/Play/15/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[16] = GameObject.Find("GameObject/Play/16/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[17] = GameObject.Find("GameObject/Play/17/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[18] = GameObject.Find("GameObject/Play/18/SD_QUERY_05").GetComponent<Transform>();
        peoplosT[19] = GameObject.Find("GameObject/Play/19/SD_QUERY_05").GetComponent<Transform>();
        peoplosTM[0] = GameObject.Find("GameObject/Play/0/name").GetComponent<TextMesh>();
        peoplosTM[1] = GameObject.Find("GameObject/Play/1/name").GetComponent<TextMesh>();
        peoplosTM[2] = GameObject.Find("GameObject/Play/2/name").GetComponent<TextMesh>();
        peoplosTM[3] = GameObject.Find("GameObject/Play/3/name").GetComponent<TextMesh>();
        peoplosTM[4] = GameObject.Find("GameObject/Play/4/name").GetComponent<TextMesh>();
        peoplosTM[5] = GameObject.Find("GameObject/Play/5/name").GetComponent<TextMesh>();
        peoplosTM[6] = GameObject.Find("GameObject/Play/6/name").GetComponent<TextMesh>();
        peoplosTM[7] = GameObject.Find("GameObject/Play/7/name").GetComponent<TextMesh>();
        peoplosTM[8] = GameObject.Find("GameObject/Play/8/name").GetComponent<TextMesh>();
        peoplosTM[9] = GameObject.Find("GameObject/Play/9/name").GetComponent<TextMesh>();
        peoplosTM[10] = GameObject.Find("GameObject/Play/10/name").GetComponent<TextMesh>();
        peoplosTM[11] = GameObject.Find("GameObject/Play/11/name").GetComponent<TextMesh>();
        peoplosTM[12] = GameObject.Find("GameObject/Play/12/name").GetComponent<TextMesh>();
        peoplosTM[13] = GameObject.Find("GameObject/Play/13/name").GetComponent<TextMesh>();
        peoplosTM[14] = GameObject.Find("GameObject/Play/14/name").GetComponent<TextMesh>();
        peoplosTM[15] = GameObject.Find("GameObject/Play/15/name").GetComponent<TextMesh>();
        peoplosTM[16] = GameObject.Find("GameObject/Play/16/name").GetComponent<TextMesh>();
        peoplosTM[17] = GameObject.Find("GameObject/Play/17/name").GetComponent<TextMesh>();
        peoplosTM[18] = GameObject.Find("GameObject/Play/18/name").GetComponent<TextMesh>();
        peoplosTM[19] = GameObject.Find("GameObject/Play/19/name").GetComponent<TextMesh>();

        //背包
        ZText[0] = GameObject.Find("Canvas/JN/0t").GetComponent<Text>();
        ZText[1] = GameObject.Find("Canvas/JN/1t").GetComponent<Text>();
        ZText[2] = GameObject.Find("Canvas/JN/2t").GetComponent<Text>();
        ZText[3] = GameObject.Find("Canvas/JN/3t").GetComponent<Text>();
        ZText[4] = GameObject.Find("Canvas/JN/4t").GetComponent<Text>();
        ZText[5] = GameObject.Find("Canvas/JN/5t").GetComponent<Text>();
        ZText[6] = GameObject.Find("Canvas/JN/6t").GetComponent<Text>();
        ZText[7] = GameObject.Find("Canvas/JN/7t").GetComponent<Text>();
        ZToggle[0] = GameObject.Find("Canvas/JN/0").GetComponent<Toggle>();
        ZToggle[1] = GameObject.Find("Canvas/JN/1").GetComponent<Toggle>();
        ZToggle[2] = GameObject.Find("Canvas/JN/2").GetComponent<Toggle>();
        ZToggle[3] = GameObject.Find("Canvas/JN/3").GetComponent<Toggle>();
        ZToggle[4] = GameObject.Find("Canvas/JN/4").GetComponent<Toggle>();
        ZToggle[5] = GameObject.Find("Canvas/JN/5").GetComponent<Toggle>();
        ZToggle[6] = GameObject.Find("Canvas/JN/6").GetComponent<Toggle>();
        ZToggle[7] = GameObject.Find("Canvas/JN/7").GetComponent<Toggle>();
        // The bag starts with 5 each of items 0 and 1 and none of the rest.
        for (byte i = 0; i < 8; i++)
        {
            ZNum[i] = 0;
        }
        ZNum[0] = 5;
        ZNum[1] = 5;
        Zupdate();

        //战绩
        GP[0] = GameObject.Find("Canvas/love/love3");
        GP[1] = GameObject.Find("Canvas/love/love2");
        GP[2] = GameObject.Find("Canvas/love/love1");

        //放倒
        killed = GameObject.Find("Canvas/FD").GetComponent<Killed>();

        Send(7, string.Empty);
        peoplo = gameObject.GetComponent<Transform>();
        Tpeoplo = GameObject.Find("GameObject/peoplo/SD_QUERY_05").GetComponent<Transform>();
        peoploAnim = GameObject.Find("GameObject/peoplo/SD_QUERY_05").GetComponent<Animator>();
        resurrectionsText = GameObject.Find("Canvas/F/60").GetComponent<Text>();
        resurrectionG = GameObject.Find("Canvas/F");
        ATKNAME = GameObject.Find("Canvas/F/atkName").GetComponent<Text>();
        sendGame = GameObject.Find("Canvas/Send/OK").GetComponent<Liao>();
        SheC = GameObject.Find("Canvas/She/She").GetComponent<She>();
        map = GameObject.Find("GameObject").GetComponent<Transform>();
        cameraZ = GameObject.Find("GameObject/peoplo/GameObject").GetComponent<Transform>();
        resurrectionG.SetActive(false);
        // Same empty type 0 message that RandomRoom sends.
        Send(0, string.Empty);
        // State exchange starts after 1 s and repeats every 0.33 s; the watchdog first checks
        // after 3 s.
        InvokeRepeating("peoploUpdate", 1, 0.33f);
        Invoke("reconnectVoid", 3);
    }

    /// <summary>
    /// If no type 1 message cleared reconnectIO since the last check, stops receiving and the state
    /// exchange and shows the reconnect panel; otherwise re-arms and checks again in 3 s. After
    /// firing it is not scheduled again.
    /// </summary>
    void reconnectVoid()
    {
        if (reconnectIO)
        {
            isRec = false;
            CancelInvoke("peoploUpdate");
            reconnect.SetActive(true);
            //网络关闭界面
        }else
        {
            reconnectIO = true;
            Invoke("reconnectVoid", 3);
        }
    }

    //发送
    public void Send(byte s, string str)
    {
        // Frame is one type byte followed by the UTF-8 payload: Send(8, 'hi') sends the 3 bytes 8,
        // 'h', 'i'. When the socket is not connected the frame is dropped without error.
        byte[] s1 = System.Text.Encoding.UTF8.GetBytes(str);
        byte[] s2 = new byte[s1.Length + 1];
        s2[0] = s;
        s1.CopyTo(s2, 1);
        if (sokClient.Connected)
        {
            sokClient.Send(s2);
        }
    }

    //接收
    void ReceiveMsg()
    {
        // Runs on the background thread and writes only fields and flags, which the main thread
        // picks up in peoploUpdate and FixedUpdate.
        while (isRec)
        {
            // Each Receive result is taken as one whole message of at most 1000 bytes: byte 0 is
            // the type, the rest is UTF-8 text.
            byte[] data = new byte[1000];
            int length = sokClient.Receive(data);
            // A read of 0 bytes means the server closed the connection: receiving stops.
            if (length == 0)
            {
                break;
            }
            string str = System.Text.Encoding.UTF8.GetString(data, 1, length - 1);
            switch (data[0])
            {
                // Type 1 both feeds the watchdog and replaces the whole room state; only the
                // latest payload is kept.
                case 1:
                    reconnectIO = false;
                    peoplosInfo = str; //peoplos消息
                    break;
                case 2:
                    string[] explosion = str.Split(',');
                    byte h = 0;
                    byte k = 0;
                    float[] xyz = new float[3];
                    // Explosion payload "thrower,x,y,z,kind". It is taken only if every field
                    // parses and kind is a valid index into B; otherwise the ATK fields keep what
                    // they hold.
                    if (explosion.Length >= 5 && byte.TryParse(explosion[0], out h) && float.TryParse(explosion[1], NumberStyles.Float, CultureInfo.InvariantCulture, out xyz[0]) && float.TryParse(explosion[2], NumberStyles.Float, CultureInfo.InvariantCulture, out xyz[1]) && float.TryParse(explosion[3], NumberStyles.Float, CultureInfo.InvariantCulture, out xyz[2]) && byte.TryParse(explosion[4], out k) && k < B.Length)
                    {
                        ATKh = h;
                        ATKx = xyz[0];
                        ATKy = xyz[1];
                        ATKz = xyz[2];
                        ATKn = k;
                        ATKb = true;
                    }
                    break;
                case 4:
                    // Kill payload 'd,a' of two slot indices; both must be below 20 for the names
                    // to be looked up.
                    string[] kill = str.Split(',');
                    byte d = 0;
                    byte a = 0;
                    if (kill.Length >= 2 && byte.TryParse(kill[0], out d) && byte.TryParse(kill[1], out a) && d < peoploTM.Length && a < peoploTM.Length)
                    {
                        FD2[0] = peoploTM[d];
                        FD2[1] = peoploTM[a];
                        FD2B = true;
                    }
                    break;
                case 3:
                    // Fields 0 to 19 become slot names in order and any further field sets
                    // RoomNumber, so 21 fields give 20 names and a room; with fewer than 20 fields
                    // the other slots keep their old names.
                    byte n = 0;
                    string[] fields = str.Split(',');
                    foreach (string field in fields)
                    {
                        if (n < 20)
                        {
                            peoploTM[n] = field;
                        }else
                        {
                            RoomNumber = field;
                        }
                        n++;
                    }
                    namesTextB = true;
                    break;
                // Kept raw; FixedUpdate splits and checks it.
                case 8:
                    sendString = str;
                    sendIO = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Handles death once, sends the local state as type 1, then parses the latest room state into
    /// per-slot targets.
    /// </summary>
    void peoploUpdate()
    {
        // Shows the attacker name recorded by the last counted hit.
        ATKNAME.text = atkName;
        // G is clamped to 3 here so GPP shows no icons while dead.
        if (G >= 3 && GH){
            G = 3;
            H = false;
            resurrections = 30;
            resurrectionsText.text = "30";
            resurrectionG.SetActive(true);
            InvokeRepeating("resurrection", 0, 1);
            Send(4, ATKh.ToString()); //发出击杀
            // Each death also refills the bag with 10 random items.
            SJBJX();
            GH = false;
        }
        string s = peoploAnim.GetInteger("AnimIndex").ToString();
        // While dead the reported AnimIndex is 4 and the model lies tilted, the same rule
        // FixedUpdate applies to remote slots.
        if(!H){ //死亡
            s = "4";
            Tpeoplo.localRotation = Quaternion.Euler(75f, 90, 0);
        }else{
            Tpeoplo.localRotation = Quaternion.Euler(0, 90, 0);
        }
        // Example: "t,1.50,0.00,-2.25,90.00,0". Each value has 2 decimals and a '.' as the decimal
        // mark, whatever the device's culture.
        string s1 = "t," + peoplo.position.x.ToString("f2", CultureInfo.InvariantCulture) + "," + peoplo.position.y.ToString("f2", CultureInfo.InvariantCulture) + "," + peoplo.position.z.ToString("f2", CultureInfo.InvariantCulture) + "," + peoplo.rotation.eulerAngles.y.ToString("f2", CultureInfo.InvariantCulture) + "," + s;
        Send(1, s1);
        byte i = 0;
        // Format is 'n=e0/e1/...': n is parsed as a slot index and entry ei describes slot i; an
        // entry starting 't' shows the slot, any other entry hides it, and slot n is always
        // hidden.
        string[] fromS = peoplosInfo.Split(new char[] { '=' });
        // Skips an empty or '='-less state; an unparsable n skips every entry while i still counts
        // up.
        if (fromS[0] != string.Empty && fromS.Length > 1)
        {
            string[] fromSS = fromS[1].Split(new char[] { '/' });
            foreach (string vs in fromSS)
            {
                // Entries past the 20th are ignored.
                if (i >= peoploT.Length)
                {
                    break;
                }
                int o;
                if (int.TryParse(fromS[0], out o))
                {
                    if (i != o)
                    {
                        string[] str = vs.Split(new char[] { ',' });
                        // With '1=t,1.00,0.00,2.00,90.00,0/t,...' slot 0 targets (1, 0, 2) with
                        // yaw 90 and anim 0, and slot 1 is hidden.
                        if (str[0] == "t") //在线
                        {
                            peoploT[i] = true;
                            peoplos[i].gameObject.SetActive(true);
                            float[] sd = new float[4];
                            int anim;
                            // A 't' entry with bad or missing numbers is still shown but keeps its
                            // previous target.
                            if (str.Length >= 6 && float.TryParse(str[1], NumberStyles.Float, CultureInfo.InvariantCulture, out sd[0]) && float.TryParse(str[2], NumberStyles.Float, CultureInfo.InvariantCulture, out sd[1]) && float.TryParse(str[3], NumberStyles.Float, CultureInfo.InvariantCulture, out sd[2]) && float.TryParse(str[4], NumberStyles.Float, CultureInfo.InvariantCulture, out sd[3]) && int.TryParse(str[5], out anim))
                            {
                                peoploX[i] = sd[0];
                                peoploY[i] = sd[1];
                                peoploZ[i] = sd[2];
                                peoploRY[i] = sd[3];
                                peoploA[i] = anim;
                            }
                        }else //未在线
                        {
                            peoploT[i] = false;
                            peoplos[i].gameObject.SetActive(false);
                        }
                    }else //自己
                    {
                        peoploT[i] = false;
                        peoplos[i].gameObject.SetActive(false);
                    }
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Applies on the main thread what the receive thread and peoploUpdate stored, clearing each
    /// flag so each event is shown once.
    /// </summary>
    void FixedUpdate()
    {
        //对齐敌人的位置，动作
        for (byte i = 0; i < 20; i++)
        {
            if (peoploT[i])
            {
                float x = peoplos[i].localPosition.x;
                float y = peoplos[i].localPosition.y;
                float z = peoplos[i].localPosition.z;
                // AnimIndex 4 is not pushed to the animator; the model is tilted instead, so the
                // previous animation state stays set.
                if(peoploA[i] != 4){
                    peoplosA[i].SetInteger("AnimIndex", peoploA[i]);
                    peoplosT[i].localRotation = Quaternion.Euler(0, 90, 0);
                }else
                {
                    peoplosT[i].localRotation = Quaternion.Euler(75f, 90, 0);
                }
                // Position eases toward the target by speed each step; yaw below is set directly.
                x += (peoploX[i] - x) * speed;
                y += (peoploY[i] - y) * speed;
                z += (peoploZ[i] - z) * speed;
                peoplos[i].localPosition = new Vector3(x, y, z);
                peoplos[i].localRotation = Quaternion.Euler(0, peoploRY[i], 0);
                peoplosTM[i].text = peoploTM[i];
            }
        }

        //聊天室显示
        if (sendIO)
        {
            int slot;
            string[] chat = sendString.Split(new char[] { ',' }, 2);
            // Chat payload "slot,text". The text is shown whole, commas included.
            if (chat.Length >= 2 && int.TryParse(chat[0], out slot) && slot >= 0 && slot < peoploTM.Length)
            {
                sendGame.Send(peoploTM[slot] + "：" + chat[1]);
            }
            // Cleared even when the payload was rejected for a bad or out-of-range slot.
            sendIO = false;
        }

        //名字同步
        if (namesTextB)
        {
            for (byte i = 0; i < 20; i++)
            {
                // Writes '[name]' into each of the 20 entries of SheC.namesTextT.
                SheC.namesTextT[i].text = "[" + peoploTM[i] + "]";
            }
            namesTextB = false;
        }

        if (ATKb) //战斗
        {
            // The ATK fields are overwritten by each valid message, so only the newest explosion
            // between two fixed steps is spawned.
            BZ();
            ATKb = false;
        }

        if (FD2B)
        {
            // Places the first slot's name before the second's.
            string s = FD2[0] + " 放倒(Killed) " + FD2[1];
            killed.send(s);
            FD2B = false;
        }
    }

    /// <summary>
    /// Ticks once a second from 30: the first tick, at delay 0, shows 29, at 10 an interstitial
    /// shows, and at 1 the player respawns with G at 0, full icons and death handling re-armed.
    /// </summary>
    void resurrection() //复活
    {
        resurrections--;
        resurrectionsText.text = resurrections.ToString();
        if (resurrections == 10){
            ads.showAds(AdsType.AD_TYPE_INTERSTITIAL, 1);
            ads.preloadAds(AdsType.AD_TYPE_INTERSTITIAL, 1);
        }
        // Stopping at 1 means the ad callback's value of 2 respawns on the next tick.
        if (resurrections <= 1)
        {
            G = 0;
            GPP();
            H = true;
            GH = true;
            resurrectionG.SetActive(false);
            CancelInvoke("resurrection");
        }
    }

    /// <summary>
    /// Shows the offerwall and preloads the next one.
    /// </summary>
    public void JL()
    {
        ads.showAds(AdsType.AD_TYPE_OFFERWALL, 1);
        ads.preloadAds(AdsType.AD_TYPE_OFFERWALL, 1);
    }

    /// <summary>
    /// Resends the empty type 0 message also sent in Start, then shows an interstitial.
    /// </summary>
    public void RandomRoom() //随机房间
    {
        Send(0, string.Empty);
        ads.showAds(AdsType.AD_TYPE_INTERSTITIAL, 1);
        ads.preloadAds(AdsType.AD_TYPE_INTERSTITIAL, 1);
    }
    public void sRoom(int n)
    {
        // Only numbers 25001 to 49999 are sent, as type 9 with the decimal text; the ad shows for
        // any input.
        if (n >= 25001 && n <= 49999)
        {
            Send(9, n.ToString());
        }
        ads.showAds(AdsType.AD_TYPE_INTERSTITIAL, 1);
        ads.preloadAds(AdsType.AD_TYPE_INTERSTITIAL, 1);
    }

    public void send(string String) //发送聊天
    {
        // Only 1 to 10 characters are sent, as type 8; the ad shows even when nothing is sent.
        if (String.Length <= 10 && String.Length != 0)
        {
            Send(8, String);
        }
        ads.showAds(AdsType.AD_TYPE_INTERSTITIAL, 1);
        ads.preloadAds(AdsType.AD_TYPE_INTERSTITIAL, 1);
    }

    //广告回调
    private void AdsExternalCall(string msg)
    {
        // The callback text is parsed into a dictionary; code 8 is the only code acted on.
        Dictionary<string, string> eventParam = AnySDKUtil.stringToDictionary(msg);
        int eventType = Convert.ToInt32(eventParam["code"]);
        string arg1 = eventParam["msg"];        
        switch (eventType)
        {
            case 8://广告退出回调
                // Refills the bag and sets the countdown to 2, so a running countdown respawns on
                // the next tick; with none running, the next death sets 30 again.
                SJBJX();
                resurrections = 2;
                resurrectionsText.text = resurrections.ToString();
                break;
        }
    }

    //开始：背包
    public void Zn()
    {
        // The chosen slot is the highest-index toggle that is on; with none on, slot 0 is used,
        // and an empty slot spawns nothing.
        byte n = 0;
        for (byte i = 0; i < 8; i++)
        {
            if (ZToggle[i].isOn)
            {
                n = i;
            }
        }
        if (ZNum[n] > 0)
        {
            ZNum[n]--;
            Zupdate();
            // Spawned under map at the player's local position raised 0.1, with the camera pitch
            // minus 10 degrees and the player yaw plus 90, then pushed forward with force 500.
            GameObject one = Instantiate(Z[n], map); //生成预制体
            // The spawned object's Z component gets the slot index.
            one.GetComponent<Z>().n = n;
            Transform oneT = one.GetComponent<Transform>();
            oneT.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.1f, transform.localPosition.z);
            oneT.localRotation = Quaternion.Euler(cameraZ.localEulerAngles.x - 10, transform.localEulerAngles.y + 90, 0);
            one.GetComponent<Rigidbody>().AddForce(one.transform.forward * 500);
        }
    }

    /// <summary>
    /// Spawns B[ATKn] at the received position; ATKn is below B.Length because ReceiveMsg checks
    /// it, and ATKh goes into AtkName.
    /// </summary>
    public void BZ(){ //爆炸
        GameObject one = Instantiate(B[ATKn], map); //生成预制体
        one.GetComponent<exampleExplosionEffect>().AtkNum = ATKn;
        one.GetComponent<exampleExplosionEffect>().AtkName = ATKh;
        one.GetComponent<Transform>().localPosition = new Vector3(ATKx, ATKy, ATKz);
    }

    //战绩
    public void GGG(byte n)
    {
        // Counts a hit from slot n only while alive and outside an FYG window; n must be below 20.
        if (H && GGGIO)
        {
            atkName = peoploTM[n];
            G++;
            GPP();
        }
    }

    /// <summary>
    /// Clears all hits while alive, restoring the three icons.
    /// </summary>
    public void HFG()
    {
        if (H)
        {
            G = 0;
            GPP();
        }
    }

    /// <summary>
    /// Blocks hit counting for 0.3 s; a second call restarts the window instead of adding to it.
    /// </summary>
    public void FYG(){
        if(H)
        {
            GGGIO = false;
            CancelInvoke("JCFUG");
            Invoke("JCFUG", 0.3f);
            Debug.Log("false");
        }
    }

    void JCFUG()
    {
        GGGIO = true;
        Debug.Log("true");
    }

    public void Zupdate() //背包刷新
    {
        for (byte i = 0; i < 8; i++)
        {
            ZText[i].text = ZNum[i].ToString();
        }
    }

    /// <summary>
    /// Adds 10 items, each to a slot drawn from 0 to 7 (the int Range upper bound is exclusive), so
    /// one slot can get several.
    /// </summary>
    public void SJBJX() //随机补充背包
    {
        for (byte i = 0; i < 10; i++)
        {
            int Num = UnityEngine.Random.Range(0, 8);
            ZNum[Num]++;
        }
        Zupdate();
    }

    /// <summary>
    /// Hides all icons, then shows the first 3 - G: G = 1 shows GP[0] and GP[1], G = 3 shows none,
    /// and G above 3 gives a negative bound and also none.
    /// </summary>
    private void GPP() //战绩更新
    {
        GP[0].SetActive(false);
        GP[1].SetActive(false);
        GP[2].SetActive(false);
        for (byte i = 0; i < (3 - G); i++)
        {
            GP[i].SetActive(true);
        }
    }
}
