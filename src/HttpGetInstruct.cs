/*
 * A singleton maps each GET instruction to a URL suffix, filled in InitInstruct during Awake, and
 * passes it to HttpMgr.
 */
using System.Collections.Generic;
using UnityEngine;

public class HttpGetInstruct : MonoBehaviour
{
    private static HttpGetInstruct _instance;
    public static HttpGetInstruct _Instance
    {
        get
        {
            return _instance;
        }
    }

    public Dictionary<GetInstruct,string> getInstruct = new Dictionary<GetInstruct, string>();


    void Awake()
    {
        // A second instance leaves the first as the singleton and skips the dictionary setup.
        if (_instance != null)
        {
            return;
        }

        _instance = this;
        InitInstruct();
    }

    private void InitInstruct()
    {

    }

    public void SendGetInstruct(GetInstruct index)
    {
        string instruct;
        // An unmapped key leaves instruct null, and the request then goes to the base path alone,
        // because a null string concatenates as empty.
        getInstruct.TryGetValue(index,out instruct);
        HttpMgr._Instance.SendGetInstruct(index, instruct);
    }

    //收到指令的事件
    public void GetInstructEvent(GetInstruct index)
    {

    }
}
