/*
 * Sends game analytics events (install, startup, heartbeat, register, login, payment, economy,
 * quest and custom events) to a remote logging service as JSON POST requests. Init stores the app,
 * device and channel identifiers in static fields that every request reads. Each public reporting
 * method does nothing while the app id is null or empty, so Init must run first. All of them
 * funnel into the Request coroutine, which builds the JSON body by hand, posts it with WWW and
 * forwards the response to the GameObject given to SetCallback, if there is one.
 */
using UnityEngine;
using System.Collections;

public class ReYunBinding : MonoBehaviour {
	//获取类实例
    public static ReYunBinding singleTon;
	private static string priAppId;
	private static string priDeviceId;
	private static string priChannelId;
    /// <summary>
    /// 是否运行Debug模式
    /// </summary>
    public static bool isDebug = false;
	//获取http请求响应的接收obj
    private static GameObject callbackObj;
    // 服务器地址
    private static string priService = "http://log.reyun.com/"; 
    /// <summary>
    /// Shared by all requests and filled only by Init.
    /// </summary>
    private static Hashtable requestHeaders = new Hashtable();

    /// <summary>
    /// 保存类实例，并设置为不销毁组件。
    /// </summary>
    void Awake()
    {
        singleTon = this;
        // Keeps the object, and any request coroutines running on it, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

	/// <summary>
	/// 为http请求添加 "Content-Type", "application/json"
	/// 初始化参数设置默认值
	/// </summary>
	/// <param name="appId">App identifier.</param>
	/// <param name="deviceId">Device identifier.</param>
	/// <param name="channelId">Channel identifier.</param>
	public void Init(string appId, string deviceId, string channelId)
	{		
		// Hashtable.Add throws when the key already exists, and these headers are static, so Init
		// can succeed only once per run.
		requestHeaders.Add("Content-Type", "application/json");
		
		priAppId = appId;
		
		// A null or empty device id falls back to Unity's device identifier.
		if (string.IsNullOrEmpty(deviceId))
			priDeviceId = SystemInfo.deviceUniqueIdentifier;
		else
			priDeviceId = deviceId;
		
		if (string.IsNullOrEmpty(channelId))
			priChannelId = "unknown";
		else
			priChannelId = channelId;
	}

	/// <summary>
	/// 有合法的appid时发起install请求，
	/// 参数有appid和context，context里保存设备id和渠道id
	/// </summary>
	public void Install()
	{
		if (!string.IsNullOrEmpty(priAppId))
			StartCoroutine(Request(priService + "receive/rest/install", null, null,"OnInstall"));
	}

	/// <summary>
	/// Startup
	/// </summary>
	public void Startup()
	{
		if (!string.IsNullOrEmpty(priAppId))
			StartCoroutine(Request(priService + "receive/rest/startup", null, null,"OnStartup"));
	}

    /// <summary>
    /// Heartbeat
    /// </summary>
    public void Heartbeat(string userId, string serverId, string level)
    {
        // The user id goes into the top-level JSON and the server and level go into the nested
        // context. An empty server becomes "unknown" and an empty level becomes "-1", the same
        // defaults the other reporting methods use.
        if (!string.IsNullOrEmpty(priAppId))
            StartCoroutine(Request(priService + "receive/rest/heartbeat", new string[] { "who", userId }, new string[] { "serverid", string.IsNullOrEmpty(serverId) ? "unknown" : serverId, "level", string.IsNullOrEmpty(level) ? "-1" : level }, "OnHeartbeat"));

    }

    /// <summary>
    /// Register
    /// </summary>
    public void Register(string registerId, string serverId)
	{
		if (!string.IsNullOrEmpty(priAppId)) 
			StartCoroutine(Request(priService + "receive/rest/register", new string[] { "who", registerId }, new string[] { "serverid", string.IsNullOrEmpty(serverId) ? "unknown" : serverId },"OnRegister"));
	}

	/// <summary>
	///  Loggedin
	/// </summary>
	public void Loggedin(string userId, string serverId, string level)
	{
		if (!string.IsNullOrEmpty(priAppId)) 
			StartCoroutine(Request(priService + "receive/rest/loggedin", new string[] { "who", userId }, new string[] { "serverid", string.IsNullOrEmpty(serverId) ? "unknown" : serverId, "level", string.IsNullOrEmpty(level) ? "-1" : level },"OnLoggedin"));
	}

	/// <summary>
	/// 支付漏斗  
	/// </summary>
	public void Payment(string account, string transactionid, string paymenttype, string currencytype, string currencyamount, string virtualcoinamount, string iapname, string iapamount, string serverId, string level)
	{
		if (!string.IsNullOrEmpty(priAppId))
        {
            // The check ignores case, so "Free" or "FREE" also forces the currency amount to "0"
            // before it is sent.
            if (paymenttype.ToLower() == "free")
            {
                currencyamount = "0";
            }
			StartCoroutine(Request(priService + "receive/rest/payment", new string[] { "who", account}, new string[] {
				"transactionid", transactionid, "paymenttype", paymenttype, "currencytype", currencytype, "currencyamount", currencyamount, "virtualcoinamount", virtualcoinamount, "iapname", iapname, "iapamount", iapamount, "serverid", string.IsNullOrEmpty(serverId) ? "unknown" : serverId, "level", string.IsNullOrEmpty(level) ? "-1" : level },"OnPayment"));
		}
	}

	/// <summary>
	/// 经济漏斗
	/// </summary>
	public void Econom(string account, string itemname, string itemamount, string itemtotalprice , string serverId, string level)
	{
		if (!string.IsNullOrEmpty(priAppId))
			StartCoroutine(Request(priService + "receive/rest/econom", new string[] { "who", account}, new string[] { 
				"itemname", itemname, "itemamount", itemamount, "itemtotalprice", itemtotalprice, "serverid", string.IsNullOrEmpty(serverId) ? "unknown" : serverId , "level",string.IsNullOrEmpty(level)?"-1" : level},"OnEconom"));						
	}

	/// <summary>
	/// 任务漏斗
	/// </summary>
	public void Quest(string userId, string questId, string queststatus, string questtype, string serverId, string level)
	{
		if (!string.IsNullOrEmpty(priAppId)) 
			StartCoroutine(Request(priService + "receive/rest/quest", new string[] { "who", userId}, new string[] { "questId", questId, "queststatus", queststatus, "questtype", questtype, "serverid", string.IsNullOrEmpty(serverId) ? "unknown" : serverId, "level", string.IsNullOrEmpty(level) ? "-1" : level },"OnQuest"));
	}


	/// <summary>
	/// 自定义漏斗
	/// </summary>
	public void CustomEvent(string userId, string eventName, string serverId, string level)
	{
		if (!string.IsNullOrEmpty(priAppId)) 
			StartCoroutine(Request(priService + "receive/rest/event", new string[] { "who", userId, "what", eventName },new string[] { "serverid", string.IsNullOrEmpty(serverId) ? "unknown" : serverId, "level", string.IsNullOrEmpty(level) ? "-1" : level },"OnCustomEvent"));
	}


	/// <summary>
	/// WWW请求 添加请求http头的建
	/// </summary>
	private IEnumerator Request(string path, string[] pars, string[] context, string cbMethod)
	{
		
		//发送的json 格式
		string contextJson = "{";
		//设备id标签赋值
		contextJson += "\"deviceid\":\"" + EscapeJson(priDeviceId) + "\"";
		//游戏渠道标签赋值
		contextJson += ",\"channelid\":\"" + EscapeJson(priChannelId) + "\"";
		if (context != null && context.Length > 1)
		{
			// Arrays alternate key and value, and an unpaired trailing key is dropped. For
			// example, {"serverid","s1","level"} has length 3, so the loop runs only for i=0 and
			// emits just "serverid":"s1".
			for (int i = 0; i < context.Length - 1; i += 2)
			{
				contextJson += ",\"" + EscapeJson(context[i]) + "\":\"" + EscapeJson(context[i + 1]) + "\"";
			}
		}
		contextJson += "}";
		//请求的jsonstring
		string parsJson = "{";

		parsJson += "\"appid\":\"" + EscapeJson(priAppId) + "\"";
		
		if (pars != null && pars.Length > 1)
		{
			for (int i = 0; i < pars.Length - 1; i += 2)
			{
				parsJson += ",\"" + EscapeJson(pars[i]) + "\":\"" + EscapeJson(pars[i + 1]) + "\"";
			}
		}
		
		// The context goes in as a nested object, giving for example
		// {"appid":"A","who":"u","context":{"deviceid":"D","channelid":"C","serverid":"s1"}}.
		parsJson += ",\"context\":" + contextJson;
		
		parsJson += "}";
        //设置为true就打印http请求的参数
		if(isDebug)
			Debug.Log(path + "\n" + parsJson);

		// Passing a byte body makes WWW issue a POST, and the body is encoded as UTF-8 to match
		// the JSON header.
		WWW wwwRequest = new WWW(path, System.Text.UTF8Encoding.UTF8.GetBytes(parsJson), requestHeaders);

		// Yielding the request suspends the coroutine until it finishes. The callback then
		// receives the response text, or an empty string if the request failed, and
		// DontRequireReceiver keeps a missing handler method from raising an error.
		yield return wwwRequest;

		//接受http请求的返回结果，SendMessage调用方法
		if (callbackObj != null)
			callbackObj.SendMessage(cbMethod,(wwwRequest.error == null) ? wwwRequest.text : string.Empty,SendMessageOptions.DontRequireReceiver);


	}

	private static string EscapeJson(string s)
	{
		if (s == null) return string.Empty;
		System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < 0x20)
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// 设置接收http请求响应结果的对象
	/// </summary>
	public void SetCallback( GameObject obj)
	{
		callbackObj = obj;
	}

}
