/*
 * Runs a 10×10 tap-to-clear star puzzle. starArr holds each cell's colour, or -1 when empty, and
 * starObjArr holds the matching pooled StarObj, both indexed [x, y] with y 0 at the bottom. A
 * click flood-fills same-coloured neighbours, scores the group and clears it one star at a time
 * with effects. ArrayStarList then drops stars down and shifts columns left, and afterwards either
 * reopens clicks or runs LevelOver. canOnClick is the shared lock that keeps clicks out while
 * these coroutines run. The board, level, score and target are saved to PlayerPrefs on pause or
 * quit and restored by PlayGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DestroyStarGameMgr : MonoBehaviour
{
    //单例
    static DestroyStarGameMgr _instance;
    public static DestroyStarGameMgr _Instance { get { return _instance; } }

    private void Awake()
    {
        // Only the first instance registers itself and then hides its own object. A later instance
        // returns early, leaving the existing singleton in place.
        if (_instance != null)
        {
            return;
        }
        _instance = this;

        gameObject.SetActive(false);
    }

    //消灭星星预制体
    public GameObject starObjPrefab;
    //消灭星星范围
    public Transform starsRange;

    //消灭星星触发动画预制体
    public GameObject destroyStarActionPrefab;
    //消灭星星动画范围
    public Transform destroyStarActionsRange;

    //加分星星预制体
    public GameObject addScoreStarPrefab;
    //加分星星范围
    public Transform addScoreStarsRange;

    //关卡文本
    public Text levelTxt;
    //目标得分文本
    public Text targetScoreTxt;
    //分数文本
    public Text scoreTxt;
    //加分文本
    public Text addScoreTxt;

    //艺术字
    public Image wordArt;
    public Text wordArtText;
    /// <summary>
    /// Kept so ShowWordArt can kill a running pop-in before starting a new one.
    /// </summary>
    Tween wordArtTween;

    //艺术字列表
    public List<Sprite> wordArtList = new List<Sprite>();

    //开始点击的列表
    List<StarObj> destroyList = new List<StarObj>();

    //星星块宽度
    public float starObjWidth = 0;
    /// <summary>
    /// Number of board cells. The board loops are written for 10 by 10, which gives this count.
    /// </summary>
    const int maxStarNum = 100;
    //消除星星时间
    float destoryStarTime = 0.35f;
    //移动星星时间
    float actionTime = 0.2f;
    //加分星星移动时间
    public float addScoreStarMoveTime = 0.7f;

    //生成星星y坐标
    public float createStarY = 0;

    //目标得分
    public int targetScore = 2500;
    //星星数组
    public int[,] starArr;
    //星星数组
    public StarObj[,] starObjArr;
    //关卡
    public int level = 0;
    //分数
    public int score = 0;
    
    //更新分数文本数
    int updateScoreTextNum = 10;

    //可否点击物体
    public bool canOnClick;
    //是否初始化
    public bool isInit;

    //开始游戏
    public void PlayGame()
    {
        isInit = true;
        // The literal "null" is the default when nothing has been saved, so it marks a fresh
        // start. Otherwise the stored board string and counters are restored.
        string tempGameData = PlayerPrefs.GetString("StarArrData", "null");
        if (tempGameData == "null")
        {
            scoreTxt.text = score.ToString();
            // PlayNextLevel raises level from its current value, so a fresh start at level 0
            // becomes level 1 with the starting target.
            PlayNextLevel();
        }
        else
        {
            //更新关卡
            level = PlayerPrefs.GetInt("StarLevel");
            //更新分数
            score = PlayerPrefs.GetInt("StarScore");
            //更新目标分数
            targetScore = PlayerPrefs.GetInt("StarTargetScore");
            //更新文本信息
            levelTxt.text = level.ToString();
            scoreTxt.text = score.ToString();
            targetScoreTxt.text = targetScore.ToString();
            //生成剩余星星块
            string[] starNumArr = tempGameData.Split(',');
            // The saved board is 100 comma-separated colour values, written column by column by
            // SetLocalStarData.
            StartCoroutine(CreateAllStarBtn(starNumArr));
        }
    }

    //重新开始
    public void AgainGame()
    {
        //将剩余星星删除
        List<StarObj> tempList = GetSurplusStarList();
        // Remaining stars go back through their own Destroy, and their cells are cleared before
        // the new board is built.
        if (tempList.Count > 0)
        {
            for (int i = 0; i < tempList.Count; i++)
            {
                //更新数组数据
                starArr[tempList[i].posX, tempList[i].posY] = -1;
                starObjArr[tempList[i].posX, tempList[i].posY] = null;
                //销毁星星块
                tempList[i].Destroy();
            }
        }
        //更新关卡信息
        level = 0;
        // With level 0 and target 2500, PlayNextLevel yields level 1 with target 2500, since level
        // 1 adds nothing to the target.
        targetScore = 2500;
        score = 0;
        scoreTxt.text = score.ToString();
        PlayNextLevel();
    }

    //开始下一关
    void PlayNextLevel()
    {
        UpdateLevelData();
        //生成星星
        StartCoroutine(CreateAllStarBtn());
    }

    //创建全部星星
    IEnumerator CreateAllStarBtn()
    {
        int tempCount = 0;
        // Fresh arrays start at 0 in every cell, and the loop below overwrites all 100 cells
        // before clicks are enabled.
        starArr = new int[10, 10];
        starObjArr = new StarObj[10, 10];

        //得到5种随机颜色的星星列表
        List<int> colorList = new List<int>() { 1, 2, 3, 4, 5 };
        // Removing two of the five colours at random leaves three for this board. Random.Range
        // with ints excludes its upper bound, so each pick is a valid list index.
        for (int i = 0; i < 2; i++)
        {
            int tempIndex = Random.Range(0, colorList.Count);
            colorList.RemoveAt(tempIndex);
        }
        while (tempCount < maxStarNum)
        {
            // Each wait is followed by one full row of ten stars, so the board fills from the
            // bottom row up, with a short pause per row.
            yield return new WaitForSeconds(0.01f);
            for (int i = 0; i < 10; i++)
            {
                StarObj tempStarBtn = ObjectPool._Instance.GetObj(starObjPrefab, starsRange).transform.GetComponent<StarObj>();
                //得到3种颜色随机星星
                int tempRandomIndex = Random.Range(0, 3);
                int tempColorIndex = colorList[tempRandomIndex];

                //初始化星星
                tempStarBtn.Init(tempColorIndex, tempCount % 10, tempCount / 10);
                //存储数据
                starArr[tempCount % 10, tempCount / 10] = tempColorIndex;
                // tempCount % 10 is x and tempCount / 10 is y. So counts 0–9 fill row y 0 from
                // left to right, counts 10–19 fill row y 1, and so on.
                starObjArr[tempCount % 10, tempCount / 10] = tempStarBtn;
                tempCount++;
            }
        }
        //开启点击事件
        canOnClick = true;
    }
    /// <summary>
    /// Rebuilds a saved board. Entry i maps to x = i / 10 and y = i % 10, matching the
    /// column-by-column order that SetLocalStarData writes.
    /// </summary>
    IEnumerator CreateAllStarBtn(string[] starNumArr)
    {
        //存储数组数据清空
        starArr = new int[10, 10];
        starObjArr = new StarObj[10, 10];

        int temp = 0;
        for (int i = 0; i < starNumArr.Length; i++)
        {
            // temp counts entries modulo 10, so the coroutine pauses before each column of ten,
            // for example before entries 0, 10 and 20.
            if (temp == 0)
            {
                yield return new WaitForSeconds(0.01f);
            }
            if (++temp == 10)
            {
                temp = 0;
            }
            // -1 marks an empty cell and gets no StarObj. int.Parse throws on any entry that is
            // not an integer.
            if (int.Parse(starNumArr[i]) == -1)
            {
                starArr[i / 10, i % 10] = -1;
                starObjArr[i / 10, i % 10] = null;
            }
            else
            {
                StarObj tempStarBtn = ObjectPool._Instance.GetObj(starObjPrefab, starsRange).transform.GetComponent<StarObj>();
                //初始化星星
                tempStarBtn.Init(int.Parse(starNumArr[i]), i / 10, i % 10);
                //存储数据
                starArr[i / 10, i % 10] = int.Parse(starNumArr[i]);
                starObjArr[i / 10, i % 10] = tempStarBtn;
            }
        }
        //整理数组
        ArrayStar();
        //开启点击事件
        canOnClick = true;

        DebugStarArr();
    }

    //点击星星块事件
    public void OnClickStarObj(StarObj obj)
    {
        // canOnClick doubles as a lock. It is cleared here and set again only when the group is
        // rejected or after ArrayStarList has settled the board.
        if (!canOnClick)
        {
            return;
        }
        //暂时关闭点击相应
        canOnClick = false;
        //清空列表
        destroyList.Clear();
        // Marking the clicked star first keeps the flood fill from adding it to the list again.
        obj.isSelect = true;
        destroyList.Add(obj);
        //得到可以消除的星星块
        GetDestroyStarList(ref destroyList, obj);

        //如果可点击数量大于1
        if (destroyList.Count >= 2)
        {
            //加分
            int addScore = AddScore(0, destroyList.Count);
            //消除星星块
            StartCoroutine(DestroyStarList(addScore));
            // ShowWordArt compares score with the target, and AddScore has already raised score by
            // this group.
            ShowWordArt(0, destroyList.Count);
        }
        else
        {
            MusicMgr._Instance.PlaySoundEffect(SoundEffectList.noMerger);
            //将点击块state关闭
            for (int i = 0; i < destroyList.Count; i++)
            {
                // isSelect is the flood fill's visited flag. GetDestroyStarList skips selected
                // stars, so a lone star must be reset to be found again.
                destroyList[i].isSelect = false;
            }
            //清空列表
            destroyList.Clear();
            //又可以点击
            canOnClick = true;
        }
    }

    //获取决定消除星星块的方法
    void GetDestroyStarList(ref List<StarObj> list, StarObj obj)
    {
        // Recursive flood fill over the four neighbours. A neighbour joins when it exists, has the
        // same colour in starArr and is not yet selected. Setting isSelect before recursing stops
        // any star from being added twice. The list collects the whole group in depth-first order.
        int tempX = 0;
        int tempY = 0;
        tempX = obj.posX;
        tempY = obj.posY;
        //左
        if (tempX > 0 && starObjArr[tempX - 1, tempY] != null && starArr[tempX, tempY] == starArr[tempX - 1, tempY] && !starObjArr[tempX - 1, tempY].isSelect)
        {
            starObjArr[tempX - 1, tempY].isSelect = true;
            list.Add(starObjArr[tempX - 1, tempY]);
            GetDestroyStarList(ref list, starObjArr[tempX - 1, tempY]);
        }
        //右
        if (tempX < 9 && starObjArr[tempX + 1, tempY] != null && starArr[tempX, tempY] == starArr[tempX + 1, tempY] && !starObjArr[tempX + 1, tempY].isSelect)
        {
            starObjArr[tempX + 1, tempY].isSelect = true;
            list.Add(starObjArr[tempX + 1, tempY]);
            GetDestroyStarList(ref list, starObjArr[tempX + 1, tempY]);
        }
        //上
        if (tempY > 0 && starObjArr[tempX, tempY - 1] != null && starArr[tempX, tempY] == starArr[tempX, tempY - 1] && !starObjArr[tempX, tempY - 1].isSelect)
        {
            starObjArr[tempX, tempY - 1].isSelect = true;
            list.Add(starObjArr[tempX, tempY - 1]);
            GetDestroyStarList(ref list, starObjArr[tempX, tempY - 1]);
        }
        //下
        if (tempY < 9 && starObjArr[tempX, tempY + 1] != null && starArr[tempX, tempY] == starArr[tempX, tempY + 1] && !starObjArr[tempX, tempY + 1].isSelect)
        {
            starObjArr[tempX, tempY + 1].isSelect = true;
            list.Add(starObjArr[tempX, tempY + 1]);
            GetDestroyStarList(ref list, starObjArr[tempX, tempY + 1]);
        }
    }

    //消除星星块
    IEnumerator DestroyStarList(int addScore)
    {
        // Per-star pause, so the whole group takes about destoryStarTime, and small groups go
        // faster still. For example, 2 stars give 0.35 / 2 / 1.4 = 0.125 s each, and 10 stars give
        // 0.035 s each.
        float tempTime = destoryStarTime / destroyList.Count;
        if (destroyList.Count <= 3)
        {
            tempTime /= 1.4f;
        }
        int tempX = 0;
        int tempY = 0;
        //先播放星星放大动画
        for (int i = 0; i < destroyList.Count; i++)
        {
            // Every selection image turns on before any star is removed, so the whole group shows
            // as chosen first.
            destroyList[i].selectImg.SetActive(true);
        }
        for (int i = 0; i < destroyList.Count; i++)
        {
            tempX = destroyList[i].posX;
            tempY = destroyList[i].posY;
            //更新数组数据
            starArr[tempX, tempY] = -1;
            starObjArr[tempX, tempY] = null;
            //销毁星星块
            destroyList[i].Destroy();
            //播放消除音效
            MusicMgr._Instance.PlaySoundEffect(SoundEffectList.destroyStar);
            //实例化特效
            ShowDestroyStarAction(destroyList[i]);
            //实例化加分星星
            ShowAddScoreStar(destroyList[i], GetAddScoreStarNum(i));
            // Waits before the next star, so stars vanish one by one in the order the flood fill
            // found them.
            yield return new WaitForSeconds(tempTime);
        }
        //拉动星星
        StartCoroutine(ArrayStarList());
        // ArrayStarList runs on its own. This wait lets the flying score stars land before the
        // text counts up, since score itself was raised at the click.
        yield return new WaitForSeconds(addScoreStarMoveTime);
        //更新分数
        UpdateAddScore(addScore);
    }

    //整理星星
    public void ArrayStar()
    {
        // Starts the compaction without waiting for it. Callers rely on ArrayStarList itself to
        // reopen clicks or end the level.
        StartCoroutine(ArrayStarList());
    }

    //整理星星块
    IEnumerator ArrayStarList()
    {
        // Compacts the board in two passes. First every column drops its stars to close gaps, then
        // the non-empty columns slide left over empty ones. Each pass waits actionTime only when
        // its flag is set.
        bool judgeY = false;
        bool judgeX = false;
        int tempIndex = 0;
        List<List<int>> tempList = new List<List<int>>();
        List<List<StarObj>> objList = new List<List<StarObj>>();
        //仅往下移动
        for (int i = 0; i < 10; i++)
        {
            //判断是否出现空
            bool judgeEmpty = false;
            int tempYIndex = 0;
            List<int> tempColorList = new List<int>();
            List<StarObj> tempObjList = new List<StarObj>();
            //遍历y轴
            for (int j = 0; j < 10; j++)
            {
                // tempYIndex is the lowest empty cell. Every star above it is lifted out bottom to
                // top and put back from there, which closes all gaps at once. For example, the
                // column 3, -1, 4, -1, 2 becomes 3, 4, 2, -1, -1.
                if (starArr[i, j] == -1)
                {
                    if (!judgeEmpty)
                    {
                        judgeEmpty = true;
                        tempYIndex = j;
                    }
                }
                else
                {
                    if (judgeEmpty)
                    {
                        tempColorList.Add(starArr[i, j]);
                        tempObjList.Add(starObjArr[i, j]);
                        starArr[i, j] = -1;
                        starObjArr[i, j] = null;
                    }
                }
            }
            // A column whose only gaps are at the top also sets judgeY, so the wait can run even
            // when nothing moved down.
            if (judgeEmpty)
            {
                judgeY = true;
                //填补空缺
                for (int j = 0; j < tempColorList.Count; j++)
                {
                    starArr[i, tempYIndex + j] = tempColorList[j];
                    starObjArr[i, tempYIndex + j] = tempObjList[j];
                    //移动到指定位置
                    starObjArr[i, tempYIndex + j].MovePosIndex(i, tempYIndex + j);
                }
            }
        }

        //向下移动完成后群体左移
        if (judgeY)
        {
            yield return new WaitForSeconds(actionTime);
        }
        //计算横向空缺列
        for (int i = 0; i < 10; i++)
        {
            // After the first pass, a column is empty exactly when its bottom cell is -1.
            // tempIndex is the first empty column. Each non-empty column to its right is lifted
            // out whole, reading up to the first -1.
            if (starArr[i, 0] == -1)
            {
                if (!judgeX)
                {
                    judgeX = true;
                    tempIndex = i;
                }
            }
            else
            {
                if (judgeX)
                {
                    List<int> tempColorList = new List<int>();
                    List<StarObj> tempObjList = new List<StarObj>();
                    for (int j = 0; j < 10; j++)
                    {
                        if (starArr[i, j] != -1)
                        {
                            tempColorList.Add(starArr[i, j]);
                            tempObjList.Add(starObjArr[i, j]);
                            starArr[i, j] = -1;
                            starObjArr[i, j] = null;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (tempColorList.Count > 0)
                    {
                        tempList.Add(tempColorList);
                        objList.Add(tempObjList);
                    }
                }
            }
        }
        //开始移动
        if (judgeX && tempList.Count > 0)
        {
            int tempCount = 0;
            // Lifted columns are put back side by side from tempIndex. For example, if columns 1
            // and 3 are empty, columns 2, 4 and 5 land at 1, 2 and 3.
            for (int i = tempIndex; i < tempIndex + tempList.Count; i++)
            {
                tempCount = i - tempIndex;
                for (int j = 0; j < tempList[tempCount].Count; j++)
                {
                    starArr[i, j] = tempList[tempCount][j];
                    starObjArr[i, j] = objList[tempCount][j];
                    //移动到指定位置
                    starObjArr[i, j].MovePosIndex(i, j);
                }
            }
            //等待移动完成
            yield return new WaitForSeconds(actionTime);
        }

        //判断关卡是否结束
        if (!JudgeLevelOver())
        {
            //开启点击事件
            canOnClick = true;
        }
        else
        {
            //关卡结束
            StartCoroutine(LevelOver());
        }
    }

    //关卡结束
    IEnumerator LevelOver()
    {
        yield return new WaitForSeconds(addScoreStarMoveTime);    //播放加分星星动画时间
        //获取剩余星星列表
        List<StarObj> surplusStarList = GetSurplusStarList();
        // Index 1 gives 1600 for an empty board and 5 per leftover star otherwise. The amount is
        // added to score at once.
        int extraScore = AddScore(1, surplusStarList.Count);
        if (surplusStarList.Count > 0)
        {
            //方块全部缩放动画
            for (int i = 0; i < surplusStarList.Count; i++)
            {
                //播放缩放动画
                surplusStarList[i].ScaleAction();
            }
        }
        // Gives the scale animation on the leftover stars time to play before they are removed.
        yield return new WaitForSeconds(0.8f);
        
        if (surplusStarList.Count > 0) 
        {
            // Same pacing as a normal clear, but without the small-group speed-up.
            float tempTime = destoryStarTime / surplusStarList.Count;
            ShowWordArt(2, extraScore);
            //直接消除星星
            for (int i = 0; i < surplusStarList.Count; i++)
            {
                //实例化销毁动画
                ShowDestroyStarAction(surplusStarList[i]);
                //实例化加分星星
                ShowAddScoreStar(surplusStarList[i], 5);
                //更新数组数据
                starArr[surplusStarList[i].posX, surplusStarList[i].posY] = -1;
                starObjArr[surplusStarList[i].posX, surplusStarList[i].posY] = null;
                //销毁星块
                surplusStarList[i].Destroy();
                //播放消除音效
                MusicMgr._Instance.PlaySoundEffect(SoundEffectList.destroyStar);

                yield return new WaitForSeconds(tempTime);
            }
        }
        else {
            // Case 1 is the cleared-board art. It still falls back to the failure sprite when
            // score is below the target.
            ShowWordArt(1, extraScore);
        }
        yield return new WaitForSeconds(1);
        //更新分数
        UpdateAddScore(extraScore);
        yield return new WaitForSeconds(0.5f);
        //判断游戏结束
        if (score >= targetScore)
        {
            // The target check uses score after the leftover bonus. PlayNextLevel raises level
            // before the comparison below, so the stored best is the level just reached.
            PlayNextLevel();
            if (level > PlayerPrefs.GetInt("StarLevel"))
            {
                PlayerPrefs.SetInt("StarLevel", level);
            }
            AndroidStudioTest._Instance.UmXXLLevel(level);
        }
        else
        {
            //过关失败
            GameMgr._Instance.ShowGameOverWindow();
        }
    }

    /// <summary>
    /// Sets hongbao_type to 1 on the HttpPostInstruct singleton and then sends the Probability
    /// instruction. ShowWordArt calls this after each pop-in whose index is not 0.
    /// </summary>
    void ShowHongBao()
    {
        HttpPostInstruct._Instance.hongbao_type = 1;
        HttpPostInstruct._Instance.SendPostInstruct(PostInstruct.Probability);
    }

    //实例化销毁时动画事件
    void ShowDestroyStarAction(StarObj star)
    {
        GameObject tempStarAction = ObjectPool._Instance.GetObj(destroyStarActionPrefab, destroyStarActionsRange);
        //获取销毁脚本
        DestroyStarAction tempActionSC = tempStarAction.transform.GetComponent<DestroyStarAction>();

        // star.index is passed as the colour index that picks the effect sprite.
        tempActionSC.Init(star.transform.position, star.index);
    }
    //实例化销毁时动画事件 指定位置
    public void ShowDestroyStarAction(int colorIndex)
    {
        GameObject tempStarAction = ObjectPool._Instance.GetObj(destroyStarActionPrefab, destroyStarActionsRange);
        //获取销毁脚本
        DestroyStarAction tempActionSC = tempStarAction.transform.GetComponent<DestroyStarAction>();

        // Same effect as above, but placed at the score text instead of at a star.
        tempActionSC.Init(scoreTxt.transform.position, colorIndex);
    }

    //实例化加分星星事件
    void ShowAddScoreStar(StarObj star, int addScore)
    {
        GameObject tempStarObj = ObjectPool._Instance.GetObj(addScoreStarPrefab, addScoreStarsRange);
        //获取加分星星脚本
        AddScoreStar tempActionSC = tempStarObj.transform.GetComponent<AddScoreStar>();

        // The number passed with each score star is only shown by AddScoreStar. The score value
        // itself was already added by AddScore.
        tempActionSC.Init(star.transform.position, star.index, addScore);
    }

    //判断关卡是否结束
    bool JudgeLevelOver()
    {
        // Returns false as soon as any star has a same-coloured neighbour to its right or above,
        // since that pair can still be cleared. Checking those two directions covers every
        // adjacent pair once. Columns with -1 at the bottom are skipped, because after
        // ArrayStarList they are wholly empty.
        for (int i = 0; i < 10; i++)
        {
            //如果该列有值
            if (starArr[i, 0] != -1)
            {
                //遍历该列
                for (int j = 0; j < 10; j++)
                {
                    //如果x轴有值
                    if (starArr[i, j] != -1)
                    {
                        //如果同列值，返回false
                        if (i < 9 && starArr[i, j] == starArr[i + 1, j])
                        {
                            return false;
                        }
                        //如果同行值，返回false
                        if (j < 9 && starArr[i, j] == starArr[i, j + 1])
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
    //获取剩余星星列表
    List<StarObj> GetSurplusStarList()
    {
        //得到剩余星星列表
        List<StarObj> tempList = new List<StarObj>();
        for (int i = 0; i < 10; i++)
        {
            // Uses the same empty-column skip as JudgeLevelOver. Stars are collected column by
            // column, bottom up.
            if (starArr[i, 0] != -1)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (starArr[i, j] != -1)
                    {
                        tempList.Add(starObjArr[i, j]);
                    }
                }
            }
        }
        return tempList;
    }


    //更新关卡数据
    void UpdateLevelData()
    {
        // Level 1 adds nothing to the target, levels 2–10 add 3200, 11–20 add 3600, 21–30 add 4000
        // and later levels 4500. For example, from 2500, level 2 needs 5700 and level 3 needs
        // 8900.
        level++;
        LevelTxtAction();
        int tempScore = 0;
        if (level > 1)
        {
            if (level <= 10)
            {
                tempScore = 3200;
            }
            else if (level <= 20)
            {
                tempScore = 3600;
            }
            else if (level <= 30)
            {
                tempScore = 4000;
            }
            else
            {
                tempScore = 4500;
            }
        }
        targetScore += tempScore;
        UpdateLevelTextInfo();
    }
    //关卡数字转动
    void LevelTxtAction()
    {
        // Three linear 360° flips on the x axis, each actionTime long, spin the level number for
        // 0.6 s.
        Tweener tempTween = levelTxt.transform.DOLocalRotate(new Vector3(360, 0, 0), actionTime, RotateMode.FastBeyond360);
        tempTween.SetEase(Ease.Linear);
        tempTween.SetLoops(3);
    }

    //更新界面文本信息
    void UpdateLevelTextInfo()
    {
        levelTxt.text = level.ToString();
        targetScoreTxt.text = targetScore.ToString();
    }

    //计算消除星星增加分数方法
    int AddScore(int index, int starNum)
    {
        int tempScore = 0;
        switch (index)
        {
            case 0:
                // Group score is 5 × n². For example, 4 stars give 80 and 10 stars give 500.
                tempScore = starNum * (starNum * 5);
                break;
            case 1:
                //全部消除
                if (starNum == 0)
                {
                    tempScore = 1600;
                }
                else
                {
                    tempScore += starNum * 5;
                }
                break;
        }
        // Score is raised at once, and the on-screen text catches up later through UpdateAddScore.
        score += tempScore;

        return tempScore;
    }
    //更新分数
    void UpdateAddScore(int addScore)
    {
        // A gain of zero or less skips both the count-up and the "+" label.
        if (addScore <= 0) 
        {
            return;
        }
        StartCoroutine(UpdateScoreText(addScore));
        ShowAddScoreTxt(addScore);
    }

    //更新文本
    IEnumerator UpdateScoreText(int addScore)
    {
        // Counts up from the text on screen, not from score, because score already includes this
        // gain.
        int temp = int.Parse(scoreTxt.text);
        // Counts up in about ten steps, 0.02 s apart. A gain of 80 goes up by 8 per step. A gain
        // under 10 would give a step of 0, so it uses 1 instead, and 7 points take seven steps.
        int tempScore = addScore / updateScoreTextNum;
        int endScore = temp + addScore;
        if (tempScore == 0)
        {
            tempScore = 1;
        }
        while (true)
        {
            temp += tempScore;
            // The last step is clamped to endScore, so an overshooting step still ends on the
            // exact total.
            if (temp >= endScore)
            {
                temp = endScore;
                scoreTxt.text = temp.ToString();
                break;
            }
            else
            {
                scoreTxt.text = temp.ToString();
                yield return new WaitForSeconds(0.02f);
            }
        }
    }

    //增加分数变化
    void ShowAddScoreTxt(int addScore)
    {
        if (addScore <= 0)
        {
            return;
        }
        addScoreTxt.gameObject.SetActive(true);
        addScoreTxt.text = "+" + addScore;
        // The label is placed 10 units past the score text's width. It then rises to y 7 over
        // twice actionTime and hides itself when done.
        float tempPos = scoreTxt.transform.GetComponent<RectTransform>().rect.width + 10;
        addScoreTxt.transform.localPosition = new Vector3(tempPos, -36, 0);
        Tweener tempTween = addScoreTxt.transform.DOLocalMoveY(7, actionTime * 2, false);
        tempTween.SetEase(Ease.OutQuint);
        tempTween.OnComplete(() =>
        {
            addScoreTxt.gameObject.SetActive(false);
        });
    }

    //得到加分星星数量
    int GetAddScoreStarNum(int num)
    {
        // Equals 5(2n + 1), so stars 0, 1 and 2 show 5, 15 and 25. The first k values sum to 5k²,
        // the same total that AddScore(0, k) grants.
        return (num + 1) * ((num + 1) * 5) - num * (num * 5);
    }

    //显示艺术字
    void ShowWordArt(int index, int num = -1)
    {
        // Outside case 0, a score below the target picks sprite 5 instead of the switch and leaves
        // wordArtText as it was.
        if (score < targetScore && index != 0)
        {
            wordArt.sprite = wordArtList[5];
        }
        else {
            switch (index)
            {
                case 0:
                    wordArtText.gameObject.SetActive(false);
                    // Groups of 10, 11, and 12 or more show art. Fewer than 10 return here without
                    // changing anything.
                    if (num >= 12) 
                    {
                        wordArt.sprite = wordArtList[2];
                        MusicMgr._Instance.PlaySoundEffect(SoundEffectList.clear_12);
                    }
                    else if (num == 11) 
                    {
                        wordArt.sprite = wordArtList[1];
                        MusicMgr._Instance.PlaySoundEffect(SoundEffectList.clear_11);
                    }
                    else if (num == 10) 
                    {
                        wordArt.sprite = wordArtList[0];
                        MusicMgr._Instance.PlaySoundEffect(SoundEffectList.clear_10);
                    }
                    else
                    {
                        return;
                    }
                    break;
                case 1:
                    wordArt.sprite = wordArtList[3];
                    wordArtText.gameObject.SetActive(true);
                    wordArtText.text = "额外奖励 +" + num;
                    MusicMgr._Instance.PlaySoundEffect(SoundEffectList.clear_11);
                    break;
                case 2:
                    wordArt.sprite = wordArtList[4];
                    wordArtText.gameObject.SetActive(true);
                    wordArtText.text = "额外奖励 +" + num;
                    MusicMgr._Instance.PlaySoundEffect(SoundEffectList.clear_10);
                    break;
            }
        }

        // Killing the old tween and cancelling the pending hide lets a new pop-in restart even
        // while the previous art is still showing.
        wordArtTween.Kill();
        CancelInvoke("HideWordArt");
        wordArt.gameObject.SetActive(true);
        wordArt.transform.localScale = Vector3.zero;
        wordArtTween = wordArt.transform.DOScale(1.4f, actionTime * 2);
        wordArtTween.SetEase(Ease.OutBack);
        // After the pop-in to 1.4× scale, pop-ins with a non-zero index also call ShowHongBao.
        // Every shown art hides one second later.
        wordArtTween.OnComplete(() => 
        {
            if (index != 0) 
            {
                ShowHongBao();
            }
            Invoke("HideWordArt", 1);
        });
    }
    void HideWordArt()
    {
        wordArt.gameObject.SetActive(false);
    }

    //星星数值
    void DebugStarArr()
    {
        string tempString = "";
        // Builds the board as text with the top row first, one line per row.
        for (int i = 9; i >= 0; i--)
        {
            tempString += starArr[0, i] + "," + starArr[1, i] + "," + starArr[2, i] + "," + starArr[3, i] + "," + starArr[4, i] + "," + starArr[5, i] + "," + starArr[6, i] + "," + starArr[7, i]
                    + "," + starArr[8, i] + "," + starArr[9, i] + "\n";
        }
    }

    //设置本地消除星星数据
    void SetLocalStarData()
    {
        // These three keys are what PlayGame restores. StarLevel here holds the current level,
        // replacing any higher value that LevelOver stored.
        PlayerPrefs.SetInt("StarLevel", level);
        PlayerPrefs.SetInt("StarScore", score);
        PlayerPrefs.SetInt("StarTargetScore", targetScore);
        string tempString = "";
        // Cells are written column by column, x outer and y inner: 100 values with a comma after
        // each one but the last. This matches the i / 10, i % 10 split used when loading.
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                if (i == 9 && j == 9)
                {
                    tempString += starArr[i, j].ToString();
                }
                else {
                    tempString += starArr[i, j] + ",";
                }
            }
        }
        PlayerPrefs.SetString("StarArrData", tempString);
    }
    
    //退出游戏
    void OnApplicationQuit()
    {
        SetLocalStarData();
    }

    //暂停游戏
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Saving on pause as well as on quit refreshes the stored board whenever the app goes
            // to the background.
            SetLocalStarData();
        }
        // Only an idle board is rearranged. Clicks are held while stars clear or a level ends,
        // which finish on their own, and after the game-over window, so no level ends twice.
        else if (canOnClick) {
            //重新整理星星
            ArrayStar();
        }
    }

    //回收所有物体
    public void RecycleObj() 
    {
        // Returns the pooled burst effects and score stars still under their parents. Board stars
        // are not touched here.
        ObjectPool._Instance.RecycleAllChildren(destroyStarActionsRange);
        ObjectPool._Instance.RecycleAllChildren(addScoreStarsRange);
    }
}
