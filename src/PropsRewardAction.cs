using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具获取动画类
/// </summary>
public class PropsRewardAction : MonoBehaviour
{
    //整体动画时间
    public float allActionTime = 1.25f;
    //当前canvas的初始位置
    Vector3 defaultCanvasPos = new Vector3(540, 960, 0);
    //道具类型
    public RewardType rewardType;
    //图片
    public Image img;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="type"></param>
    /// <param name="obj"></param>
    public void Init(RewardType type, GameObject obj)
    {
        // Type must be set before ChangeImg and PlayAction, since both switch on it.
        rewardType = type;
        ChangeImg();
        PlayAction(obj);
    }
    /// <summary>
    /// 部分类型需要额外修改图片
    /// </summary>
    private void ChangeImg()
    {
        switch (rewardType)
        {
            case RewardType.UniversalNumBtn: img.sprite = Resources.Load<Sprite>("Texture/NumBtnNum/-1.1"); break;
        }
    }
    /// <summary>
    /// 动画播放
    /// </summary>
    /// <param name="obj"></param>
    void PlayAction(GameObject obj)
    {
        //曲线路径
        Vector3[] path = new Vector3[]
        {
            transform.position,new Vector3(0,520,0)+defaultCanvasPos,obj.transform.position
        };
        // CatmullRom passes through all three points: start, a fixed control point 520 units above
        // the canvas centre (540, 1480, 0), then the target.
        Tweener ts = transform.DOPath(path, allActionTime, PathType.CatmullRom, PathMode.Full3D);
        //曲线和缓动动画
        ts.SetEase(Ease.InOutCubic);

        //这里编写特殊的动画播放结束后的表现
        //在这里是统领的奖励转换为可用次数
        transform.SetParent(transform.parent.parent.parent);
        // Reparenting three levels up and moving to last sibling draws the icon above its former
        // siblings while it flies.
        transform.SetAsLastSibling();
        ts.OnComplete(() =>
        {
            switch (rewardType)
            {
                // Only UniversalNumBtn destroys itself on completion; other types stay where the
                // path ends.
                case RewardType.UniversalNumBtn: Destroy(gameObject); break;
            }
        });
    }
}
