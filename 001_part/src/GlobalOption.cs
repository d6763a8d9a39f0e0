/*
 * Holds game-wide settings and session state in static fields that other code reads and writes. On
 * the first Awake, the instance persists across scenes and switches the thread to invariant
 * culture. It also loads saved preferences with their defaults and picks effect flags from the
 * device's hardware. SaveAll writes the preferences back, and IntiUdid waits for SetUdid or
 * GetUdidFail to be called before it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GlobalOption : MonoBehaviour
{
    public static GlobalOption singleTon;
    public static bool testBuild;
    public static string playerUdid;
    public string testPlayerId = "";
    public string forcePlayerId = "";
    public string playerIdTitle = "";
	public static ServerData selectServer;
	public static Camera playerCanvasCamera;
    public static bool enableBloom;
    public static bool suckerDevice;
    public static bool leftPad;
	public static string playerVersion = "1.0.0";

	public static LevelData selectedLevel;
    public static int selectedLevelDiffcult;
    public static bool selectedLevelElite;
	public static FriendData selectedFriend;
    public static int selectedPvpXp;
	public static int gameMode;
	public static string pacticeReturn;

	//for event
	public static CurPveEvent selectEvent;
    public static PvpeventCampainData selectPvpEvent;

	//for stage battle
	public static bool levelSelectByMission;
	
    public static string masterServerAd = "http://api.game.example:37002/";
	public static string noticeAd = "http://api.game.example:37002/sys/notice/";
	public static string loclangExt = "http://api.game.example:37002/static/cli/ZCExtLang.txt";
    public static string serviceAd = "http://203.0.113.10:37002/";
    public static string serviceSecAd = "http://203.0.113.10:37002/";

	public static bool forceOL = true;

    public static int playerFaction = 1;    
    public static int langIndex = 1;
    public static int graphicLevel = 1;
    public static bool enableSound = true;
    public static bool enableMusic = true;
    public static bool enableDamageNum = true;
    public static bool usingNewEffect = true;
    public static bool canLogin = true;//是否不避嫌继续登陆

    public static string setup1;
    public static string setup2;

    int i;

    public virtual void Awake()
    {
        if (!singleTon)
        {
            singleTon = this;

            DontDestroyOnLoad(gameObject);
            // Server replies and saved values write numbers with a "." decimal point, so they are
            // read and written in the invariant culture whatever the device's locale.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        }
        else if (singleTon != this)
        {
            Destroy(gameObject);
			// A duplicate returns here, so it does not reload preferences or change any global
			// flags.
			return;
        }

        // langIndex is set to 1 on every Awake and is not read back from the saved "langIndex"
        // key.
        langIndex = 1;

        // Preferences default to on, except leftPad, which defaults to off, and graphicLevel,
        // which defaults to 1; any stored nonzero value counts as true.
        graphicLevel = PlayerPrefs.GetInt("graphicLevel", 1);

        if (PlayerPrefs.GetInt("enableSound", 1) != 0)
            enableSound = true;
        else
            enableSound = false;

        if (PlayerPrefs.GetInt("enableMusic", 1) != 0)
            enableMusic = true;
        else
            enableMusic = false;

        if (PlayerPrefs.GetInt("leftPad", 0) != 0)
            leftPad = true;
        else
            leftPad = false;

        if (PlayerPrefs.GetInt("enableDamageNum", 1) != 0)
            enableDamageNum = true;
        else
            enableDamageNum = false;
			
		// Bloom is turned off when the GPU vendor name contains "arm" or "qualcomm" in any letter
		// case, or when the CPU has fewer than two cores.
		if (SystemInfo.graphicsDeviceVendor.ToLower().Contains("arm") 
			|| SystemInfo.processorCount < 2
			|| SystemInfo.graphicsDeviceVendor.ToLower().Contains("qualcomm"))
		{
        	enableBloom = false;
		}
        else
            enableBloom = true;

        // systemMemorySize is in megabytes, so devices with 300 MB or less are flagged as low-end.
        if (SystemInfo.systemMemorySize <= 300)
            suckerDevice = true;
        else
            suckerDevice = false;

        // On WP8, the secondary address used for gacha image downloads is made the same as the
        // main service address.
        if (Application.platform == RuntimePlatform.WP8Player)
            GlobalOption.serviceSecAd = GlobalOption.serviceAd;

        // The explosion size rate is 1 with the new effects and 6 with the old ones.
        if (usingNewEffect)
            Unit.exploSizeRate = 1;
        else
            Unit.exploSizeRate = 6;

        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on while the game runs.
        Screen.sleepTimeout = -1;
    }

    public virtual void Start()
    {
        // Only graphic level 2 gets 2x antialiasing and every other level turns it off, the same
        // rule SaveAll applies.
        if (graphicLevel == 2)
            QualitySettings.antiAliasing = 2;
        else
            QualitySettings.antiAliasing = 0;
    }

    public static bool udidFail;
    
    /// <summary>
    /// Clears the ID and starts the platform login, then checks once per frame until SetUdid stores
    /// a nonempty ID or GetUdidFail sets udidFail; there is no timeout.
    /// </summary>
    public virtual IEnumerator IntiUdid()
    {
        //get udid
        udidFail = false;
        playerUdid = string.Empty;
        UCGameBinding.Login();
        Debug.Log("以上代码将playerUdid赋值为设备唯一id,如果需要使用平台id作为playerUdi，请把以上代码替换为playerUdid=平台id");
        while (true)
        {
            if (udidFail || playerUdid != string.Empty)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Booleans are stored as 1 or 0 to match the reads in Awake; antialiasing is reapplied here,
    /// so a changed graphic level takes effect at once.
    /// </summary>
    public static void SaveAll()
    {
		PlayerPrefs.SetInt("langIndex", langIndex);

        PlayerPrefs.SetInt("graphicLevel", graphicLevel);

        if (graphicLevel == 2)
            QualitySettings.antiAliasing = 2;
        else
            QualitySettings.antiAliasing = 0;

        if (enableSound)
            PlayerPrefs.SetInt("enableSound", 1);
        else
            PlayerPrefs.SetInt("enableSound", 0);

        if (enableMusic)
            PlayerPrefs.SetInt("enableMusic", 1);
        else
            PlayerPrefs.SetInt("enableMusic", 0);

        if (leftPad)
            PlayerPrefs.SetInt("leftPad", 1);
        else
            PlayerPrefs.SetInt("leftPad", 0);

        if (enableDamageNum)
            PlayerPrefs.SetInt("enableDamageNum", 1);
        else
            PlayerPrefs.SetInt("enableDamageNum", 0);

        
    }

    public virtual void SetUdid(string str)
    {
        playerUdid = str;
    }

    public virtual void GetUdidFail()
    {
        udidFail = true;
    }
    

    public virtual void SwitchToLocal()
    {
        PopupManager.CallPopupOneButton(string.Empty, "切换为测试服务器", "OK");
    }

    public virtual void SetTestId(string str)
    {
        // An empty ID is ignored, leaving both the test ID and playerUdid unchanged.
        if (string.IsNullOrEmpty(str))
            return;
        testPlayerId = str;
        playerUdid = str;
    }

    public virtual void Main()
    {
    }
}
