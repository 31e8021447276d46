/*
 * A singleton runs GET and POST requests as coroutines against a fixed base path. POST replies are
 * URL-decoded, stripped of backslashes and parsed as JSON, and a "200" code hands the raw body to
 * HttpPostInstruct. Probability requests race a 0.85 s timer: a successful reply after the timer
 * has fired is dropped, and the timer sends no failure once a successful reply has arrived. With
 * no network, UserInfo requests still enter the game and Probability reports failure without
 * sending anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Web;
using LitJson;

//Http 请求工具
public class HttpMgr : MonoBehaviour
{
    private static HttpMgr _instance;
    public static HttpMgr _Instance
    {
        get
        {
            return _instance;
        }
    }

    //url 的路径
    private string path = "https://service.game.example";

    //发送等待间隔时间，间隔中如果隔间收到服务器数据就不发送，如果没有收到就放弃
    private float waitIntervalTime = 0.85f;

    /// <summary>
    /// Set when WaitHongBaoTime fires first, so the successful reply that follows is dropped.
    /// </summary>
    private bool isWaitTimeOut; //等待红包是否超时
    /// <summary>
    /// Set when a successful reply beats the timer, so WaitHongBaoTime skips its failure event.
    /// </summary>
    private bool isNoWaitTimeOut;   //等待红包没有超时


    void Awake()
    {
        if (_instance != null)
        {
            return;
        }

        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Get方式发送指令
    public void SendGetInstruct(GetInstruct type,string url)
    {
        StartCoroutine(SendGet(type,path + url));
    }

    //通用Get方法
    IEnumerator SendGet(GetInstruct type, string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            UnityWebRequest request = UnityWebRequest.Get(url);

            yield return request.SendWebRequest();

            // An error is only logged; a failed GET raises no event.
            if (request.error != null)
            {
                Debug.Log(request.error);
            }
            else
            {
                Debug.Log(request.downloadHandler.text);
                HttpGetInstruct._Instance.GetInstructEvent(type);
            }
            request.Dispose();
        }
        else
        {
            Debug.LogError("URL不能为空");
        }
    }

    //Post方式发送指令
    public void SendPostInstruct(PostInstruct type, string url,WWWForm form)
    {
        StartCoroutine(SendPost(type, path + url,form));
    }

    //通用Post方法
    IEnumerator SendPost(PostInstruct type, string url,WWWForm form)
    {
        if (!string.IsNullOrEmpty(url))
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.LogError("没有网络中...");
                switch (type)
                {
                    case PostInstruct.UserInfo:
                        UserInfo._Instance.IntoGame();
                        break;
                    case PostInstruct.Probability:
                        HttpPostInstruct._Instance.ProbabilityEvent(false);
                        break;
                }
                yield break;
            }

            if (type == PostInstruct.Probability)
            {
                // Cancels the timer of an earlier Probability request, so only this request's 0.85
                // s window can report failure.
                CancelInvoke("WaitHongBaoTime");
                isWaitTimeOut = false;
                // A reply to an earlier request does not count for this one.
                isNoWaitTimeOut = false;
                Invoke("WaitHongBaoTime",waitIntervalTime);
            }

            UnityWebRequest request = UnityWebRequest.Post(url,form);

            yield return request.SendWebRequest();

            if (request.error != null)
            {
                Debug.Log(request.error);
            }
            else
            {
                // Only this decoded copy is parsed; handlers receive the undecoded body text.
                var str = HttpUtility.UrlDecode(request.downloadHandler.text).Replace("\\",""); //解密出特殊字符然后再替换掉\\/
                Debug.Log(str);                

                if (JsonMapper.ToObject(str)["code"].ToString() == "200")                
                {
                    if (type == PostInstruct.Probability)
                    {
                        if (!isWaitTimeOut)
                        {
                            isNoWaitTimeOut = true;
                            HttpPostInstruct._Instance.PostInstructEvent(type, request.downloadHandler.text);
                        }
                        else
                        {
                            // The reply came after the timeout, whose failure was already
                            // reported, so no success event is sent.
                            isWaitTimeOut = false;
                        }
                    }
                    else
                    {
                        HttpPostInstruct._Instance.PostInstructEvent(type, request.downloadHandler.text);
                    }                      
                }
                else
                {
                    if (type == PostInstruct.Probability)
                    {
                        // A non-200 code reports failure at once, without waiting for the timer.
                        HttpPostInstruct._Instance.ProbabilityEvent(false);
                    }
                }   
            }
            request.Dispose();
        }
        else
        {
            Debug.LogError("URL不能为空");
        }
    }

    //等待红包
    private void WaitHongBaoTime()
    {
        if (!isNoWaitTimeOut)
        {
            isWaitTimeOut = true;
            HttpPostInstruct._Instance.ProbabilityEvent(false);

        }
        else
        {
            isNoWaitTimeOut = false;
        }
    }
}
