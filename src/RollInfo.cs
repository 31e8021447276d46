/*
 * A singleton news ticker scrolls one line of text right to left and chains the next line from the
 * tween's completion callback. Lines queued by AddRollInfo or GetPlayerText play first, in order;
 * when the queue is empty, a generated line with a random name and amount is used. isRoll keeps a
 * second scroll from starting while one runs, and isActive, set on enable and cleared on disable,
 * stops the chain while the object is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RollInfo : MonoBehaviour
{
    private static RollInfo _instance;
    public static RollInfo _Instance
    {
        get
        {
            return _instance;
        }
    }

    public Text info; //信息文字

    public List<string> infoList = new List<string>(); //信息文字列表

    public bool isActive = true;

    /// <summary>
    /// True while a scroll tween runs; StartRollInfo returns early while it is set.
    /// </summary>
    public bool isRoll;

    public float moveSpeed;

    private void OnEnable()
    {
        isActive = true;
        StartRollInfo();
    }

    private void OnDisable()
    {
        isActive = false;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void Awake()
    {
        if (_instance != null)
        {
            return;
        }

        _instance = this;
    }

    //设置位置
    public void SetPosition(int type)
    {
        // Activating the object here runs OnEnable, which may start a scroll. Then -1 turns the
        // ticker off, -2 keeps it on, and 0 and 1 both place it at y 700.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        switch (type)
        {
            case -2:
                gameObject.SetActive(true);
                break;
            case -1:
                gameObject.SetActive(false);
                break;
            case 0:
                transform.localPosition = new Vector3(0, 700, 0);
                break;
            case 1:
                transform.localPosition = new Vector3(0, 700, 0);
                break;
        }
    }

    //添加滚动信息
    public void AddRollInfo(string str)
    {
        infoList.Add(str);
    }

    //开始滚动文字
    public void StartRollInfo()
    {
        if (isRoll)
        {
            return;
        }

        isRoll = true;

        if (infoList.Count > 0)
        {
            info.text = infoList[0];
            infoList.RemoveAt(0);
        }
        else
        {
            info.text = GetComputerInfoText();
        }

        info.transform.localPosition = new Vector3(1000, 0, 0);

        float width = 0;

        // A rect 10 units wide or less uses a fixed 2000. A 600-wide line goes from x 1000 to
        // -1600 over 1600 / moveSpeed seconds, so moveSpeed must be positive for a finite
        // duration.
        if (info.GetComponent<RectTransform>().rect.width > 10)
        {
            width = info.GetComponent<RectTransform>().rect.width + 1000;
        }
        else
        {
            width = 2000;
        }

        Vector3 targetPos = new Vector3(-width, 0, 0);
        float time = width / moveSpeed;
        Tweener twe = info.transform.DOLocalMove(targetPos, time).SetEase(Ease.Linear);
        twe.OnComplete(() =>
        {
            isRoll = false;

            if (isActive)
            {
                StartRollInfo();
            }
        });
    }

    public void GetPlayerText(string uname, string hongbao)
    {
        string text = uname + " 通过提现获得了 " + hongbao + "元 微信红包";
        infoList.Add(text);
    }

    //得到计算机生成文本
    private string GetComputerInfoText()
    {
        string name = GetComputerPlayerName._Instance.GetName();
        double redNum = GetHongbaoNum();
        return name + " 通过提现获得了" + redNum + "元 微信红包";
    }

    //得到红包数量
    private double GetHongbaoNum()
    {
        // Over 1 to 20 the weights are 8/20 for 0.3, 4/20 for 1, 2/20 each for 1.5, 2 and 30, and
        // 1/20 each for 50 and 100. Every roll is covered, so 0 is never returned.
        int chance = Random.Range(1, 21);
        double num = 0;
        if (chance <= 8)
        {
            num = 0.3d;
        }
        else if (chance <= 12)
        {
            num = 1d;
        }
        else if (chance <= 14)
        {
            num = 1.5d;
        }
        else if (chance <= 16)
        {
            num = 2d;
        }
        else if (chance <= 18)
        {
            num = 30d;
        }
        else if (chance <= 19)
        {
            num = 50d;
        }
        else if (chance <= 20)
        {
            num = 100d;
        }

        return num;
    }
}
