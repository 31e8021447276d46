/*
 * Drives one number tile on the game board: its value, its grid cell, its state 0 or 1 and all its
 * DOTween animations. GetNumBtnPosition turns grid cells into local positions, and defaultPosition
 * keeps the resting spot that state lifts and reward hops return to. Clicks go to GameMgr, which
 * calls back into the tile to change its state, move it, merge it or raise its value. Reward
 * effects reach RedPacketMgr, MusicMgr, WindowAction and GameMgr. A flying coin is tracked so it
 * can be destroyed with the tile.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class NumBtn : MonoBehaviour
{
    /// <summary>数字按钮的值</summary>
    public int num;
    /// <summary>
    /// 数按钮的状态
    /// 0 可操作状态 1 不可操作状态
    /// </summary>
    public int state;
    /// <summary>数按钮在游戏面板的位置</summary>
    public Vector2 arrPosition;
    /// <summary>按钮移动的目标位置</summary>
    public Vector2 arrMovePosition;
    public Image img;
    public GameObject redPacketImg;
    /// <summary>
    /// Resting local position for the current cell, set by InitNumBtn and MoveToArrPos and used as
    /// the anchor for lifts and hops.
    /// </summary>
    private Vector3 defaultPosition;

    public GameObject coinPrefab;
    /// <summary>
    /// Coin currently flying out of this tile, or null.
    /// </summary>
    private GameObject coinObj;
    public bool isUniversal;

    private Vector3 startPosition;
    private Vector3 endPosition;
    /// <summary>
    /// Base duration for the drop-in, merge and moves; the coin tweens derive 0.12 s and 0.35 s
    /// from it.
    /// </summary>
    private float moveTime = 0.2f;



    // Start is called before the first frame update
    void Start()
    {
        // Starts an endless squash-and-stretch pulse on the red packet image.
        RedPacketInitAction(redPacketImg);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>初始化一个按钮</summary>
    /// <param name="n">按钮的值</param>
    /// <param name="x">数按钮在游戏面板的横坐标</param>
    /// <param name="y">数按钮在游戏面板的纵坐标</param>
    public void InitNumBtn(int n, int x, int y)
    {
        num = n;

        // Sprites are loaded from Resources by value, so every value needs a sprite named after
        // it.
        img.sprite = Resources.Load<Sprite>("Texture/NumBtnNum/" + n);
        //坐标赋值
        arrPosition = new Vector2(x, y);

        // The tile appears 900 units above its cell and drops into place over moveTime.
        startPosition = GetNumBtnPosition(x, y);
        startPosition.y += 900f;
        transform.localPosition = startPosition;

        endPosition = GetNumBtnPosition(x, y);
        transform.DOLocalMove(endPosition, moveTime);
        defaultPosition = endPosition;
    }








    /// <summary>根据坐标换算成自身的position</summary>
    /// <param name="x">横坐标，数据值</param>
    /// <param name="y">纵坐标，数据值</param>
    public Vector3 GetNumBtnPosition(int x, int y)
    {
        // Cells are 180 units apart and cell 2 maps to 0, e.g. x 0 gives -360 and x 4 gives 360.
        int x1 = x * 180 - 360;
        int y1 = y * 180 - 360;
        return new Vector3(x1, y1, 0);
    }

    public void OnClickEvent()
    {
        //每局游戏结束时无法点击
        if (!GameMgr._Instance.canOnClick) {
            return;
        }
        GameMgr._Instance.OnClickNumBtnEvent(this);
    }

    /// <summary>
    /// 根据自身状态更改颜色
    /// 可操作状态为白色
    /// 不可操作状态为红色
    /// </summary>
    public void UpdateImageColor()
    {
        // States other than 0 and 1 leave the colour unchanged.
        switch (state)
        {
            case 0:
                transform.GetComponent<Image>().color = new Color(1, 1, 1);
                break;
            case 1:
                transform.GetComponent<Image>().color = new Color(1, 0, 0);
                break;
        }
    }

    /// <summary>
    /// 根据index来更改当前数值按钮的状态 
    /// state=0 可操作状态 state=1 不可操作状态
    /// </summary>
    public void UpdateState(int index)
    {
        // Only a real change moves the tile: 0 to 1 lifts it 15 units above defaultPosition, and 1
        // to 0 puts it back. Setting the same state again plays no tween.
        if (state == 0 && index == 1)
        {
            Vector3 v3 = defaultPosition + new Vector3(0, 15, 0);
            transform.DOLocalMove(v3, 0.1f);
        }
        else if (state == 1 && index == 0)
        {
            transform.DOLocalMove(defaultPosition, 0.1f);
        }

        //更改当前数值按钮的状态
        state = index;
        switch (state)
        {
            case 0:
                // A universal tile uses the -1 sprites whatever its num is.
                if (isUniversal) {
                    img.sprite = Resources.Load<Sprite>("Texture/NumBtnNum/-1");
                    return;
                }
                img.sprite = Resources.Load<Sprite>("Texture/NumBtnNum/" + num);
                break;
            case 1:
                if (isUniversal) {
                    img.sprite = Resources.Load<Sprite>("Texture/NumBtnNum/-1.1");
                    return;
                }
                img.sprite = Resources.Load<Sprite>("Texture/NumBtnNum/" + num + ".1");
                break;
        }
    }

    public void MergeNumBtn(Vector3 pos)
    {
        endPosition = pos;
        // Half-fades while sliding to pos, then destroys the tile, so callers must drop their
        // references to it.
        transform.GetComponent<Image>().DOFade(0.5f, moveTime);
        transform.DOLocalMove(endPosition, moveTime).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }

    public void AddNum()
    {
        num++;
        // State is set to 0 before UpdateState runs, so the 1-to-0 move back is not played here
        // and only the sprite is refreshed. Clearing isUniversal makes that sprite show the new
        // num.
        state = 0;
        if (isUniversal) {
            isUniversal = false;
        }
        UpdateState(state);
    }

    public void MoveToArrPos(int x, int y)
    {
        Vector3 v3 = GetNumBtnPosition(x, y);
        transform.DOLocalMove(v3, moveTime);
        // Grid coordinates and the resting position update at once, while the visible move still
        // takes moveTime.
        arrPosition = new Vector2(x, y);
        defaultPosition = v3;
    }

    public void PlayOverAction()
    {
        // Moving to the last sibling draws the tile above the others during its 100-unit hop.
        int lastIndex = transform.parent.childCount;
        transform.SetSiblingIndex(lastIndex - 1);

        Vector3 v3 = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        Vector3 v4 = new Vector3(transform.localPosition.x, transform.localPosition.y + 100f, 0);
        transform.DOLocalMove(v4, moveTime / 2).OnComplete(() =>
        {
            transform.DOLocalMove(v3, moveTime / 2);
        });
    }

    /// <summary>变成万能按钮</summary>
    public void BecomeUniversalNumBtn(bool judge)
    {
        MusicMgr._Instance.PlaySoundEffect(SoundEffectList.universalSound);
        isUniversal = true;
        //改变数按钮的位置
        Vector3 v3 = defaultPosition + new Vector3(0, 50, 0);
        // Rises 50 units in 0.2 s, spins three times at 0.1 s each, then drops back. The spin's
        // OnComplete runs once, after all loops: it shows the universal sprite and, when judge is
        // true, the red packet for 1 s. GameMgr is told only after the drop ends.
        Sequence sequence = DOTween.Sequence();
        Tween tween1 = transform.DOLocalMove(v3, 0.2f);
        Tween tween2 = transform.DOLocalRotate(new Vector3(0, 360, 0), 0.1f, RotateMode.FastBeyond360).OnComplete(()=>{
            // 修改该数字按钮的样式
            UpdateState(0);

            if (judge) {
                redPacketImg.SetActive(true);
                Invoke("HideRedPacketImg", 1f);
            }
        }).SetLoops(3);
        Tween tween3 = transform.DOLocalMove(defaultPosition, 0.2f).OnComplete(()=>{
            GameMgr._Instance.CreateNewNumBtnEffectAction(this.gameObject, true);
        });

        sequence.Append(tween1);
        sequence.Append(tween2);
        sequence.Append(tween3);
    }

    private void HideRedPacketImg() {
        WindowAction._Instance.HideWindowAction(redPacketImg.transform);
    }

    /// <summary>
    /// Same hop and spin as BecomeUniversalNumBtn, but it neither sets isUniversal nor notifies
    /// GameMgr; the reward appears after the spin.
    /// </summary>
    public void CreateReward(RewardType type) {
        MusicMgr._Instance.PlaySoundEffect(SoundEffectList.universalSound);
        Vector3 v3 = defaultPosition + new Vector3(0, 50, 0);
        Sequence sequence = DOTween.Sequence();
        Tween tween1 = transform.DOLocalMove(v3, 0.2f);
        Tween tween2 = transform.DOLocalRotate(new Vector3(0, 360, 0), 0.1f, RotateMode.FastBeyond360).OnComplete(()=>{
            // 修改该数字按钮的样式
            UpdateState(0);

            switch (type) {
                case RewardType.RedPacket:
                        redPacketImg.SetActive(true);
                        Invoke("HideRedPacketImg", 1f);
                        break;
                case RewardType.Coin:
                        CreateCoinAction();
                        break;
            }
        }).SetLoops(3);
        Tween tween3 = transform.DOLocalMove(defaultPosition, 0.2f);

        sequence.Append(tween1);
        sequence.Append(tween2);
        sequence.Append(tween3);
    }

    private void CreateCoinAction() {
        // The coin spawns as a child and pulses. It rises 77 units in 0.12 s, spins three times,
        // moves three levels up the hierarchy, then flies 0.35 s to (-160, 820) in that parent's
        // local space. Outside novice guidance, clicks are re-enabled only when it lands.
        GameObject obj = Instantiate(coinPrefab, transform);
        coinObj = obj;
        RedPacketInitAction(obj);
        Sequence sequence = DOTween.Sequence();
        Tween tween1 = obj.transform.DOLocalMove(new Vector3(0, 77f, 0), moveTime - 0.08f);
        Tween tween2 = obj.transform.DOLocalRotate(new Vector3(0, 360, 0), moveTime - 0.08f, RotateMode.FastBeyond360).SetLoops(3)
                .OnComplete(()=>{
                    obj.transform.SetParent(this.transform.parent.parent.parent);
                });
        Tween tween3 =  obj.transform.DOLocalMove(new Vector3(-160, 820f, 0), moveTime + 0.15f).OnComplete(() =>
        {
            RedPacketMgr._Instance.RedPacketNumAddTest();
            MusicMgr._Instance.PlaySoundEffect(SoundEffectList.getCoin);
            SendMessageUpwards("UpdateRedPacletTargetNumText");
            Destroy(obj);
            coinObj = null;
            if (GameMgr._Instance.isNoviceGuidance) {
                NextNoviceGuidance();
                return;
            }
            //可以继续操作了
            GameMgr._Instance.canOnClick = true;
        });

        sequence.Append(tween1);
        sequence.Append(tween2);
        sequence.Append(tween3);
        // SetParent keeps the world position here, and the spin's OnComplete still reparents the
        // coin three levels up afterwards.
        if (GameMgr._Instance.isNoviceGuidance) {
            obj.transform.SetParent(GameObject.Find("Canvas").transform);
        }
    }

    private void NextNoviceGuidance() {
        GameMgr._Instance.NoviceGuidanceProcess();
    }

    private void RedPacketInitAction(GameObject obj) {
        Sequence sequence = DOTween.Sequence();
        // One cycle lasts 0.4 s and loops forever; the sequence is not stored, so nothing here
        // stops it.
        Tween tween1 = obj.transform.DOScale(new Vector3(0.95f, 1.05f, 1), 0.1f);
        Tween tween2 = obj.transform.DOScale(new Vector3(1.05f, 0.95f, 1), 0.2f);
        Tween tween3 = obj.transform.DOScale(new Vector3(1,1,1), 0.1f);
        sequence.Append(tween1);
        sequence.Append(tween2);
        sequence.Append(tween3);
        sequence.SetLoops(-1);
        
    }

    public void MergeNumBtnAction(int index) {
        // A higher index gives a faster, wider, longer shake: index 2 gives 0.2 s per cycle, 8
        // degrees and 1 loop, while index 4 gives 0.1 s, 16 degrees and 2 loops.
        float time = 0.4f / index;
        int num = (int)(0.25f * index) + 1;
        int angle = index * 4;
        Sequence sequence = DOTween.Sequence();
        Tween t1 = transform.DOLocalRotate(new Vector3(0, 0, angle), time/4);
        Tween t2 = transform.DOLocalRotate(new Vector3(0, 0, -angle), time/2);
        Tween t3 = transform.DOLocalRotate(new Vector3(0, 0, angle/2), time*3/4);
        Tween t4 = transform.DOLocalRotate(new Vector3(0, 0, -angle/2), time/2);
        Tween t5 = transform.DOLocalRotate(new Vector3(0, 0, 0), time/4);

        sequence.Append(t1);
        sequence.Append(t2);
        sequence.Append(t3);
        sequence.Append(t4);
        sequence.Append(t5);
        sequence.SetLoops(num);
    }

    private void OnDestroy() {
        // The coin may have been reparented away from this tile, so it is destroyed here rather
        // than with the tile's children.
        if (coinObj != null) {
            Destroy(coinObj);
        }
    }
}
