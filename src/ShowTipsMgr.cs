/*
 * Shows a short text tip that pops in by scaling and normally hides itself after 1.5 s. The
 * instance deactivates its own GameObject in Awake, so Show must reactivate it. During GameMgr's
 * novice guidance the tip sits higher and stays until HideTips is called. ShowSignTips builds its
 * text from UserInfo's sign-in state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowTipsMgr : MonoBehaviour
{
    private static ShowTipsMgr _instance;
    public static ShowTipsMgr _Instance {
        get {
            return _instance;
        }
    }
    public float actionTime = 0.2f;

    public Text text;

    private Tween mTween;
    public bool showSgin;

    void Awake()
    {
        if (_instance != null) {
            return;
        }
        _instance = this;

        this.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Show(string str) {
        if (GameMgr._Instance.isNoviceGuidance) {
            transform.localPosition = new Vector3(0, 400f, 0);
        }else {
            transform.localPosition = new Vector3(0, 65, 0);
        }
        // Killing a hide tween without completing it skips its OnComplete, so a hide in progress
        // cannot deactivate the new tip. Cancelling HideTips restarts the 1.5 s timer.
        mTween.Kill(false);
        CancelInvoke("HideTips");
        transform.localScale = Vector3.zero;
        transform.gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        transform.DOScale(1, actionTime);
        text.text = str;
        if (!GameMgr._Instance.isNoviceGuidance) {
            Invoke("HideTips", 1.5f);
        }
    }

    public void HideTips() {
        // Kept so that Show can kill it; deactivation happens only after the scale-down finishes.
        mTween = transform.DOScale(0, actionTime).OnComplete(()=>{
            transform.gameObject.SetActive(false);
        });
    }

    public void ShowSignTips() {
        string str = "";
        // A signed-in player is shown tomorrow's amount, and everyone else today's.
        if (UserInfo._Instance.isSigned) {
            str = "明天继续签到可以获取" + UserInfo._Instance.nextDayHongBaoNum + "元红包哦";
        }else {
            str = "签到可以获取" + UserInfo._Instance.todayHongBaoNum + "元红包哦";
        }
        Show(str);
    }
}
