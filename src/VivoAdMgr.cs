/*
 * Tracks whether ads should be shown and passes that state to the Android side through a static
 * Java call. Awake sets the _Instance singleton and calls into Java, and the Return methods store
 * the package name, version and channel. JudgeVivoShowAd joins those three values into a GET
 * query. SendGet turns vivoShowAd on when the server answers status 200 with ad_state 1, and
 * SetVivoShowAd forwards the current value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.Networking;

public class VivoAdMgr : MonoBehaviour
{
    private static VivoAdMgr _instance; //静态公共的

    public bool isVivo;

    private float judgeIntervalTime = 10;//判断间隔时间

    public int vivoShowAd;//状态 0 不展示,1展示
    private string packageName;//包名
    private string umengChannel;//渠道
    private string versionNumber;//版本号
    private string md_path = "http://ads.example:3662/oppoAd";

    public GameObject meituanBtn;

    public static VivoAdMgr _Instance //静态属性
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != null)
        {
            return;
        }
        _instance = this;

        AndroidJavaClass temp = new AndroidJavaClass("com.midato.md.UnityInstruct");
        temp.CallStatic("getPacketDataForAs", new object[] { });
    }

    void Start()
    {
        // Start forces the state to 1 and sends it, so from then on JudgeVivoShowAd returns at
        // once.
        vivoShowAd = 1;

        SetVivoShowAd();
    }

    //返回应用版本号
    public void ReturnVersionNumber(string data)
    {
        versionNumber = data;
    }

    //返回应用安装包名
    public void ReturnPackageName(string data)
    {
        packageName = data;
    }

    //返回渠道码
    public void ReturnUmengChanel(string data)
    {
        umengChannel = data;
    }

    private void JudgeVivoShowAd()
    {
        // Once ads are on, the check cancels any pending invokes of itself and sends no request.
        if (vivoShowAd == 1)
        {
            CancelInvoke("JudgeVivoShowAd");
            return;
        }
        string url = md_path + "?package_name=" + packageName + "&version_number=" + versionNumber + "&umeng_channel=" + umengChannel;
        StartCoroutine(SendGet(url));
    }

    IEnumerator SendGet(string url)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);//创建获取数据物体的请求
        yield return request.SendWebRequest();//发送请求，请求发出时发送

        // A failed request is only logged and leaves vivoShowAd unchanged; the request is disposed
        // in both branches.
        if (request.error != null)
        {
            Debug.Log(request.error);
        }
        else
        {
            JsonData data = JsonMapper.ToObject(request.downloadHandler.text); //解析数据
            Debug.LogError(request.downloadHandler.text);

            if (data["status"].ToString() == "200")
            {
                if (data["ad_state"].ToString() == "1")
                {
                    vivoShowAd = 1;
                    SetVivoShowAd();
                }
            }
        }
        request.Dispose();
    }

    public void SetVivoShowAd()
    {
        AndroidJavaClass temp = new AndroidJavaClass("com.midato.md.UnityInstruct");
        temp.CallStatic("setVivoShowAd", new object[] { vivoShowAd });//发送出是否显示广告消息
    }
}
