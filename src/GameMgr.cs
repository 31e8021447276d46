/*
 * Runs a 5x5 merge-number board. A tap flood-fills the connected tiles of equal value. In two-tap
 * mode a second tap on a highlighted tile merges the group into that tile; otherwise one tap does
 * it. The emptied cells in the touched columns are then filled by letting the surviving tiles fall
 * and adding new random tiles, and the board is checked for any move left. numArr holds the values
 * and numObjArr the matching tile objects, both indexed [x column, y row], and every step must
 * change them together. canOnClick is the shared input gate: coroutines close it while they
 * animate and reopen it, and Update reopens it if it stays shut too long. The best tile, the board
 * and the revive flag are saved to PlayerPrefs on pause or quit and read back in Start and
 * PlayGame.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class GameMgr : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance that ran Awake; a later instance leaves it unchanged and does not
    /// replace it.
    /// </summary>
    private static GameMgr _instance;
    public static GameMgr _Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance != null)
        {
            return;
        }

        _instance = this;
    }

    //主界面显示窗口
    public GameObject mainWindow;
    //游戏界面显示窗口
    public GameObject gameWindow;
    //设置NumBtn克隆的父物体方位
    public Transform numBtnRect;
    //克隆NumBtn的预制物体
    public GameObject numBtnPrefab;
    //克隆合成特效的预制物体
    public GameObject mergeEffectPrefab;
    //克隆创建新方块的预制物体
    public GameObject newNumBtnEffectPrefab;
    //克隆花朵的预制物体
    public GameObject flowerPrefab;

    /// <summary>
    /// Plays its word art each time a merge raises maxNumBtnNum.
    /// </summary>
    public WordArtAction wordArtAction;
    //玩家当前获得的最大方块值
    public int maxNumBtnNum = 3;
    //可合成的队列方块，用来放数据
    public List<NumBtn> numBtnsList = new List<NumBtn>();
    //可合成的列队列，用来放数据
    private List<int> mergeArrX = new List<int>();
    //存放方块数值的二位数组   
    public int[,] numArr;
    //存放方块GameObject的二位数组
    public GameObject[,] numObjArr;
    //当前点击方块的对象
    public NumBtn onClickNumBtnObj;
    //控制点击、滑动方块的开关
    public bool canOnClick = true;
    //指引手指的显示间隔时间
    public int fingerTipTime;
    //音效次数
    public int soundNum;
    //是否音效奖励
    private bool isSoundReward;
    //是否继续原数据
    public bool isContinuar;
    //游戏是否结束
    private bool isGameOver;
    //是否合成过四合一
    private bool mergerFour;
    //是否合成过五合一
    private bool mergerFive;
    //方块数量最大值
    private const int maxNumBtn = 25;

    /****************新手引导*******************/
    public bool isNoviceGuidance;
    /// <summary>
    /// Next tutorial step. NoviceGuidanceProcess runs the current step, then increments it.
    /// </summary>
    public int noviceGuidanceProcess;
    /// <summary>
    /// Makes sure the tutorial finish runs once, although both step 3, after a delay, and step 4
    /// ask for it.
    /// </summary>
    public bool noviceCoin;
    /******************************************/

    public bool isDouble = true;

    /// <summary>
    /// Tutorial overlays. Only indices 1, 2 and 3 are used.
    /// </summary>
    public List<GameObject> blackBg = new List<GameObject>();

    /// <summary>
    /// 0 while the number board is shown, 1 while the other game is shown.
    /// </summary>
    public int gameIndex;

    public GameObject numberGame;

    public GameObject destroyStarGame;

    /// <summary>
    /// Allows one revive per board. It is saved as the text of bool.ToString, so it reads back with
    /// bool.Parse.
    /// </summary>
    public bool isCanRevive = true;

    /// <summary>
    /// After a revive, the board values in ascending order, read in the same order as a saved
    /// board.
    /// </summary>
    public string[] reviveList = new string[25];

    private string md5Key = "REPLACE_WITH_32_CHARACTER_KEY___";

    /// <summary>
    /// Default best value when nothing is stored. Start encrypts it so that the stored text and the
    /// default go through the same decryption.
    /// </summary>
    private int initPlayerMaxNumBtnNum = 5;

    /// <summary>
    /// Best tile ever made. It is saved encrypted under PlayerMaxNumBtnNum whenever a merge goes
    /// beyond it.
    /// </summary>
    public int playerMaxNumBtnNum = 7;

    public GameObject videoBtn;

    /// <summary>
    /// Reads the saved state. The key must be set before any call to MD5Encrypt or MD5Decrypt. The
    /// stored text is decrypted and then parsed, so a value that does not decrypt to an integer
    /// makes int.Parse throw.
    /// </summary>
    private void Start()
    {
        Application.targetFrameRate = 60;
        EncryptionAndDecryption.SetMD5Key(md5Key);
        string str = EncryptionAndDecryption.MD5Encrypt(initPlayerMaxNumBtnNum.ToString());
        string playerMaxNumBtnNumStr = PlayerPrefs.GetString("PlayerMaxNumBtnNum", str);
        playerMaxNumBtnNum = int.Parse(EncryptionAndDecryption.MD5Decrypt(playerMaxNumBtnNumStr));
        Debug.LogError(playerMaxNumBtnNum);
        isCanRevive = bool.Parse(PlayerPrefs.GetString("PlayerCanRevive", "True"));
    }

    private float clickLockTime;
    /// <summary>
    /// Watchdog on the input gate. If clicks stay closed for more than 3 seconds while the game is
    /// not over, they are reopened, so a coroutine that never reopens them cannot freeze the board.
    /// While gameIndex is 1 the gate is closed again at the start of every frame.
    /// </summary>
    private void Update()
    {
        if (gameIndex == 1)
        {
            canOnClick = false;
        }

        if (canOnClick)
        {
            clickLockTime = 0;
            return;
        }
        if (!isGameOver)
        {
            // The timer only grows while the gate is closed. An open gate resets it to 0, so each
            // lock gets its own 3 seconds.
            clickLockTime += Time.deltaTime;
            if (clickLockTime > 3)
            {
                canOnClick = true;
            }
        }
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void PlayGame()
    {
        mainWindow.SetActive(false);
        gameWindow.GetComponent<GameWindow>().Show();

        // The tutorial flag is stored as the text "True" or "False". It is missing until AgainGame
        // writes "False" at the end of the tutorial.
        isNoviceGuidance = bool.Parse(PlayerPrefs.GetString("NoviceGuidance", "True"));
        if (isNoviceGuidance)
        {
            noviceGuidanceProcess = 0;
            NoviceGuidanceProcess();
            return;
        }

        if (!isContinuar)
        {
            string localNumDataStr = PlayerPrefs.GetString("LocalNumData");
            if (localNumDataStr != null && localNumDataStr != "")
            {
                // The saved text is 25 comma-separated values in the order SetLocalNumData wrote
                // them.
                string[] localNumData = localNumDataStr.Split(',');
                bool isNewData = false;
                foreach (string num in localNumData)
                {
                    // A 0 means the board was saved in the middle of a merge, before the refill,
                    // so it is dropped and a new board is built. A piece that is not numeric would
                    // make int.Parse throw.
                    if (int.Parse(num) == 0)
                    {
                        Debug.LogError("使用新数据");
                        StartCoroutine(CreateAllNumBtn());
                        isNewData = true;
                        break;
                    }
                }

                if (!isNewData)
                {
                    StartCoroutine(CreateLocalAllNumBtn(localNumData));
                    // The merge counter and the round maximum are restored with the board, so the
                    // sound sequence and the unlock check carry on where they stopped.
                    maxNumBtnNum = PlayerPrefs.GetInt("LocalMaxNum");
                    soundNum = PlayerPrefs.GetInt("LocalSoundNum");
                    gameWindow.GetComponent<GameWindow>().ShowSoundTipsTitle();
                }              
            }
            else
            {
                Debug.LogError("使用新数据");
                StartCoroutine(CreateAllNumBtn());
            }              
           
            // Set on both paths, so returning from the main window later keeps the current board.
            isContinuar = true;
        }

        // Starts the hint timer for the resumed or new board.
        JudgeFingerTip(1);
    }


    /// <summary>
    /// 新手引导进度处理
    /// </summary>
    public void NoviceGuidanceProcess()
    {
        // Step 0 builds the board, and CreateLocalAllNumBtn calls back here when it finishes,
        // which gives step 1. After that, each tutorial merge calls back here through Invoke in
        // MergeNumBtn, which gives steps 2 and 3. Once step 3 has run, the counter is 4 and
        // OnClickNumBtnEvent ignores taps until the finish runs.
        switch (noviceGuidanceProcess)
        {
            case 0:
                // Read into numArr[i / 5, i % 5], so each row of five here is one column, from
                // bottom to top. The only equal neighbours are the two 1s at [2,2] and [2,3], so
                // the first hint and the first merge are fixed.
                string[] arr = new string[25] {
                    "3","2","3","2","1",
                    "2","1","2","3","2",
                    "1","3","1","1","4",
                    "2","1","2","3","2",
                    "3","2","3","2","1"};
                StartCoroutine(CreateLocalAllNumBtn(arr));
                blackBg[3].SetActive(true);
                break;
            case 1:
                blackBg[3].SetActive(false);
                blackBg[1].SetActive(true);
                ShowFingerTip(1);
                ShowTipsMgr._Instance.Show("点击相连的数字1，可以合成2");
                break;
            case 2:
                blackBg[3].SetActive(false);
                blackBg[2].SetActive(true);
                ShowFingerTip(2);
                ShowTipsMgr._Instance.Show("点击相连的数字2，可以合成3");
                break;
            case 3:
                ShowTipsMgr._Instance.Show("金币可以兑换微信红包哦");
                StartCoroutine(GetReward());
                // The finish waits 3 seconds so the reward animation started above can play.
                Invoke("NextNoviceGuidanceProcess", 3f);
                break;
            case 4:
                NextNoviceGuidanceProcess();
                break;
        }
        noviceGuidanceProcess++;
    }

    /// <summary>
    /// Ends the tutorial once: AgainGame clears the flag and starts a normal random board.
    /// </summary>
    private void NextNoviceGuidanceProcess()
    {
        if (!noviceCoin)
        {
            noviceCoin = true;
            AgainGame();
            ShowTipsMgr._Instance.Show("简单吧？看看你最高能合成数字几？");
            Invoke("HideNoviceGuidanceTips", 2f);
        }
    }

    private void HideNoviceGuidanceTips()
    {
        ShowTipsMgr._Instance.HideTips();
    }

    /// <summary>
    /// 重置游戏数据
    /// </summary>
    public void ResetGameData()
    {
        isCanRevive = true;
        isGameOver = false;
        canOnClick = true;
        maxNumBtnNum = 3;
        soundNum = 0;
        gameWindow.GetComponent<GameWindow>().ShowSoundTipsTitle();
        isSoundReward = false;
        isContinuar = true;
        mergerFour = false;
        mergerFive = false;
        // The random value table is reset together with maxNumBtnNum, because UpdateMaxNumBtnNum
        // changes it each time the maximum goes up.
        RandomProbability._Instance.UpdateRandom();
        if (numObjArr != null)
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    Destroy(numObjArr[i, j]);
                }
            }
        }

        onClickNumBtnObj = null;
        numBtnsList.Clear();
        mergeArrX.Clear();
        gameWindow.GetComponent<GameWindow>().CloseFingerTip();
        JudgeFingerTip(1);
    }

    /// <summary>
    /// 再来一次
    /// </summary>
    public void AgainGame()
    {
        if (isNoviceGuidance)
        {
            blackBg[3].SetActive(false);
            isNoviceGuidance = false;
            PlayerPrefs.SetString("NoviceGuidance", "False");

            AndroidStudioTest._Instance.UmGuideFihish();
        }
        else
        {
            AndroidStudioTest._Instance.ShowAd(AdType.INSERT);
        }

        ResetGameData();
        StartCoroutine(CreateAllNumBtn());
    }

    /*

    1、生成数组数字
    2、克隆n个NumBtn赋值数组数字
    3、存储NumBtn到二维数组
    4、调用UpdateNumBtnSiblingIndex方法更新克隆的数列位置

     */

    /// <summary>
    /// 获取方块数字
    /// </summary>
    /// <returns></returns>
    private int GetNumBtnNum()
    {
        return RandomProbability._Instance.GetRandom();
    }

    /// <summary>
    /// 创建附带动画的X个方块
    /// </summary>
    IEnumerator CreateAllNumBtn()
    {
        // A fresh board can revive once, whatever flag was saved with the last one.
        isCanRevive = true;
        // Clicks wait until every tile is placed, as a tap looks at its neighbours.
        canOnClick = false;
        //计数
        int count = 0;
        numArr = new int[5, 5];
        numObjArr = new GameObject[5, 5];
        while (count < maxNumBtn)
        {
            yield return new WaitForSeconds(0.01f);
            GameObject numBtn = Instantiate(numBtnPrefab, numBtnRect);
            int num = GetNumBtnNum();
            numBtn.GetComponent<NumBtn>().InitNumBtn(num, count / 5, count % 5);
            numArr[count / 5, count % 5] = num;
            numObjArr[count / 5, count % 5] = numBtn;
            
            count++;
        }
        canOnClick = true;
        UpdateNumBtnSiblingIndex();
        // A random board may have no move at all, and in that case this check ends the game at
        // once.
        JudgeGameOver();

        // The NewPlayer flag shows the hint straight away only once, the first time a board is
        // built on this device.
        if (PlayerPrefs.GetInt("NewPlayer", 1) == 1)
        {   
            //新手方法
            ShowFingerTip();
            PlayerPrefs.SetInt("NewPlayer", 0);
        }

        DeBugNumArr();
        DeBugNumBtnArrPos();
    }

    /// <summary>
    /// 创建出存储数据的X个方块
    /// </summary>
    IEnumerator CreateLocalAllNumBtn(string[] dataArr)
    {
        // Clicks wait until every tile is placed, as a tap looks at its neighbours.
        canOnClick = false;
        //计数
        int count = 0;

        numArr = new int[5, 5];
        numObjArr = new GameObject[5, 5];
        while (count < maxNumBtn)
        {
            yield return new WaitForSeconds(0.01f);
            GameObject numBtn = Instantiate(numBtnPrefab, numBtnRect);
            int num =int.Parse( dataArr[count]);
            numBtn.GetComponent<NumBtn>().InitNumBtn(num, count / 5, count % 5);
            numArr[count / 5, count % 5] = num;
            numObjArr[count / 5, count % 5] = numBtn;

            count++;
        }
        canOnClick = true;
        UpdateNumBtnSiblingIndex();

        if (isNoviceGuidance)
        {
            NoviceGuidanceProcess();
        }
    }

    /// <summary>
    /// 更新方块的层级顺序
    /// </summary>
    public void UpdateNumBtnSiblingIndex()
    {
        for (int i = 0; i < 5; i++) //Y
        {
            for (int j = 0; j < 5; j++) //X
            {
                int index = 24 - (i * 5 + j);
                if (numObjArr[j, i] != null)
                {
                    numObjArr[j, i].transform.SetSiblingIndex(index);
                }
            }
        }
    }

    /// <summary>
    /// 方块触发点击事件
    /// </summary>
    public void OnClickNumBtnEvent(NumBtn obj)
    {
        // At tutorial step 4 the tutorial is finishing, so taps are ignored until AgainGame resets
        // the board.
        if (isNoviceGuidance)
        {
            if (noviceGuidanceProcess == 4)
            {
                return;
            }
        }

        if (isGameOver)
        {
            return;
        }

        onClickNumBtnObj = obj;

        if (isDouble)
        {
            if (onClickNumBtnObj.state == 0)
            {
                // Clears the previous selection first, so only one group is highlighted at a time.
                if (numBtnsList.Count > 0)
                {
                    foreach (var numBtn in numBtnsList)
                    {
                        numBtn.UpdateState(0);
                    }
                }

                // A universal tile cannot start a group. It only joins one when it is next to the
                // tapped tile's group.
                if (onClickNumBtnObj.isUniversal)
                {
                    MusicMgr._Instance.PlaySoundEffect(SoundEffectList.noMerger);
                    return;
                }

                numBtnsList = GetNumBtnList(onClickNumBtnObj.arrPosition);
                // GetNumBtnList set the tapped tile to 1. Here it is set back to 0, so a tile with
                // no partner is not left selected.
                onClickNumBtnObj.state = 0;

                // A group of one means no equal or universal neighbour, so there is nothing to
                // merge.
                if (numBtnsList.Count == 1)
                {
                    numBtnsList.Clear();
                    MusicMgr._Instance.PlaySoundEffect(SoundEffectList.noMerger);
                    return;
                }

                onClickNumBtnObj.UpdateState(1);

                // Passes the tapped tile's state: a value of 1 restarts the hint timer, any other
                // value only closes the hint.
                JudgeFingerTip(onClickNumBtnObj.state);

                MusicMgr._Instance.PlaySoundEffect(SoundEffectList.firstOnClick);
            }
            else if (onClickNumBtnObj.state == 1)
            {
                StartCoroutine(MergeNumBtn());
            }
        }
        else
        {
            if (numBtnsList.Count > 0)
            {
                foreach (var numBtn in numBtnsList)
                {
                    numBtn.UpdateState(0);
                }
            }

            if (onClickNumBtnObj.isUniversal)
            {
                MusicMgr._Instance.PlaySoundEffect(SoundEffectList.noMerger);
                return;
            }

            numBtnsList = GetNumBtnList(onClickNumBtnObj.arrPosition);

            if (numBtnsList.Count == 1)
            {
                numBtnsList.Clear();
                onClickNumBtnObj.UpdateState(0);
                MusicMgr._Instance.PlaySoundEffect(SoundEffectList.noMerger);
                return;
            }

            JudgeFingerTip(onClickNumBtnObj.state);
            StartCoroutine(MergeNumBtn());
        }
    }

    /// <summary>
    /// 获取能合成的方块集
    /// </summary>
    public List<NumBtn> GetNumBtnList(Vector2 pos)
    {
        List<NumBtn> arrTarget = new List<NumBtn>();

        onClickNumBtnObj.state = 1;
        onClickNumBtnObj.arrMovePosition = onClickNumBtnObj.transform.localPosition;
        arrTarget.Add(onClickNumBtnObj);

        JudgeAddNumBtnList(arrTarget, (int)pos.x, (int)pos.y);
        return arrTarget;
    }


    /// <summary>
    /// 递归遍历判断是否添加到方块集
    /// </summary>
    private void JudgeAddNumBtnList(List<NumBtn> list, int x, int y)
    {
        if (x > 0)
        {
            //判断是否加过，数字是否一样
            if (numArr[x, y] == numArr[x - 1, y] && numObjArr[x - 1, y].GetComponent<NumBtn>().state == 0) 
            {
                numObjArr[x - 1, y].GetComponent<NumBtn>().UpdateState(1);
                numObjArr[x - 1, y].GetComponent<NumBtn>().arrMovePosition = numObjArr[x, y].transform.localPosition;

                //添加进集合
                list.Add(numObjArr[x - 1, y].GetComponent<NumBtn>());

                //再添加进集合
                JudgeAddNumBtnList(list, x - 1, y);
            }
            else if (numObjArr[x - 1, y].GetComponent<NumBtn>().isUniversal && numObjArr[x - 1, y].GetComponent<NumBtn>().state == 0)
            {
                //解决万能块合成的问题                
                numArr[x - 1, y] = numArr[x, y];

                numObjArr[x - 1, y].GetComponent<NumBtn>().num = numArr[x, y];
                numObjArr[x - 1, y].GetComponent<NumBtn>().UpdateState(1);
                numObjArr[x - 1, y].GetComponent<NumBtn>().arrMovePosition = numObjArr[x, y].transform.localPosition;

                //添加进集合
                list.Add(numObjArr[x - 1, y].GetComponent<NumBtn>());

                //再添加进集合
                JudgeAddNumBtnList(list, x - 1, y);
            }
        }

        // Same test toward x + 1. The bounds 0 and 4 keep every index inside the 5x5 arrays.
        if (x < 4)
        {
            if (numArr[x, y] == numArr[x + 1, y] && numObjArr[x + 1, y].GetComponent<NumBtn>().state == 0)
            {
                numObjArr[x + 1, y].GetComponent<NumBtn>().UpdateState(1);
                numObjArr[x + 1, y].GetComponent<NumBtn>().arrMovePosition = numObjArr[x, y].transform.localPosition;

                //添加进集合
                list.Add(numObjArr[x + 1, y].GetComponent<NumBtn>());

                //再添加进集合
                JudgeAddNumBtnList(list, x + 1, y);
            }
            else if (numObjArr[x + 1, y].GetComponent<NumBtn>().isUniversal && numObjArr[x + 1, y].GetComponent<NumBtn>().state == 0)
            {
                //解决万能块合成的问题
                numArr[x + 1, y] = numArr[x, y];

                numObjArr[x + 1, y].GetComponent<NumBtn>().num = numArr[x, y];
                numObjArr[x + 1, y].GetComponent<NumBtn>().UpdateState(1);
                numObjArr[x + 1, y].GetComponent<NumBtn>().arrMovePosition = numObjArr[x, y].transform.localPosition;

                //添加进集合
                list.Add(numObjArr[x + 1, y].GetComponent<NumBtn>());

                //再添加进集合
                JudgeAddNumBtnList(list, x + 1, y);
            }
        }

        // Same test toward y - 1 in the same column.
        if (y > 0)
        {          
            if (numArr[x, y] == numArr[x, y - 1] && numObjArr[x, y - 1].GetComponent<NumBtn>().state == 0)
            {
                numObjArr[x, y - 1].GetComponent<NumBtn>().UpdateState(1);
                numObjArr[x, y - 1].GetComponent<NumBtn>().arrMovePosition = numObjArr[x, y].transform.localPosition;

                //添加进集合
                list.Add(numObjArr[x, y - 1].GetComponent<NumBtn>());

                //再添加进集合
                JudgeAddNumBtnList(list, x, y - 1);
            }
            else if (numObjArr[x, y - 1].GetComponent<NumBtn>().isUniversal && numObjArr[x, y - 1].GetComponent<NumBtn>().state == 0)
            {
                //解决万能块合成的问题
                numArr[x, y - 1] = numArr[x, y];

                numObjArr[x, y - 1].GetComponent<NumBtn>().num = numArr[x, y];
                numObjArr[x, y - 1].GetComponent<NumBtn>().UpdateState(1);
                numObjArr[x, y - 1].GetComponent<NumBtn>().arrMovePosition = numObjArr[x, y].transform.localPosition;

                //添加进集合
                list.Add(numObjArr[x, y - 1].GetComponent<NumBtn>());

                //再添加进集合
                JudgeAddNumBtnList(list, x, y - 1);
            }
        }

        // Same test toward y + 1 in the same column.
        if (y < 4)
        {
            if (numArr[x, y] == numArr[x, y + 1] && numObjArr[x, y + 1].GetComponent<NumBtn>().state == 0)
            {
                numObjArr[x, y + 1].GetComponent<NumBtn>().UpdateState(1);
                numObjArr[x, y + 1].GetComponent<NumBtn>().arrMovePosition = numObjArr[x, y].transform.localPosition;

                //添加进集合
                list.Add(numObjArr[x, y + 1].GetComponent<NumBtn>());

                //再添加进集合
                JudgeAddNumBtnList(list, x, y + 1);
            }
            else if (numObjArr[x, y + 1].GetComponent<NumBtn>().isUniversal && numObjArr[x, y + 1].GetComponent<NumBtn>().state == 0)
            {
                //解决万能块合成的问题
                numArr[x, y + 1] = numArr[x, y];

                numObjArr[x, y + 1].GetComponent<NumBtn>().num = numArr[x, y];
                numObjArr[x, y + 1].GetComponent<NumBtn>().UpdateState(1);
                numObjArr[x, y + 1].GetComponent<NumBtn>().arrMovePosition = numObjArr[x, y].transform.localPosition;

                //添加进集合
                list.Add(numObjArr[x, y + 1].GetComponent<NumBtn>());

                //再添加进集合
                JudgeAddNumBtnList(list, x, y + 1);
            }
        }
    }
    /// <summary>
    /// 方块集合数据合成
    /// </summary>
    IEnumerator MergeNumBtn()
    {
        canOnClick = false;

        mergeArrX.Clear();

        foreach (var numBtn in numBtnsList)
        {
            numBtn.state = 0;
        }

        numBtnsList = GetNumBtnList(onClickNumBtnObj.arrPosition);

        for (int i = numBtnsList.Count - 1; i >= 0; i--)
        {       
            yield return new WaitForSeconds(0.02f);
            int x = (int)numBtnsList[i].arrPosition.x;
            int y = (int)numBtnsList[i].arrPosition.y;

            //所有方块合成到当前点击的方块
            if (i > 0)
            {
                numBtnsList[i].MergeNumBtn(numBtnsList[i].arrMovePosition);
                numArr[x, y] = 0;
                numObjArr[x, y] = null;
            }
            else
            {
                numBtnsList[i].AddNum();
                numArr[x, y]++;

                // Removes any new-tile effect left on the target before its value changes.
                if (onClickNumBtnObj.transform.GetComponentInChildren<NewNumBtnEffectAction>() != null)
                {
                    Destroy(onClickNumBtnObj.transform.GetComponentInChildren<NewNumBtnEffectAction>().gameObject);
                }
                UpdateMaxNumBtnNum(numArr[x, y]);

                // In the tutorial, the overlay for the step just finished is swapped for the
                // general one, and the next step runs after 0.3 s.
                if (isNoviceGuidance)
                {
                    blackBg[3].SetActive(true);
                    if (blackBg[1].activeSelf)
                    {
                        blackBg[1].SetActive(false);
                    }

                    if(blackBg[2].activeSelf)
                    {
                        blackBg[2].SetActive(false);
                    }

                    Invoke("NoviceGuidanceProcess", 0.3f);
                }
            }

            // Adds x to mergeArrX only if it is not there yet; for example, columns 2, 2, 3 give
            // [2, 3].
            if (mergeArrX.Count == 0)
            {
                mergeArrX.Add(x);
            }

            for (int j = 0; j < mergeArrX.Count; j++)
            {
                if (mergeArrX[j] == x)
                {
                    break;
                }

                if (j == mergeArrX.Count - 1)
                {
                    mergeArrX.Add(x);
                }
            }
        }
        CreateMergeEffect();
        numBtnsList.Clear();
        // The refill waits 0.2 s so the merge animation can run first.
        Invoke("CreateNewNumBtn", 0.2f);
    }
    /// <summary>
    /// 更新玩家最大解锁方块
    /// </summary>
    public void UpdateMaxNumBtnNum(int num)
    {
        soundNum++;
        onClickNumBtnObj.MergeNumBtnAction(soundNum);
        MusicMgr._Instance.PlaySoundEffect((SoundEffectList)soundNum);

        gameWindow.GetComponent<GameWindow>().ShowSoundTipsTitle();

        if (soundNum == 9)
        {
            soundNum = 0;
            isSoundReward = true;
            // With judge set to true the check only reports. If no move is left, no reward is
            // given and the flag is cleared at once.
            if (!JudgeGameOver(true))
            {
                StartCoroutine(GetReward());
            }
            else
            {
                isSoundReward = false;
            }

        }

        // The first time a 5 or more is made, if AndroidStudioTest allows it, the video button is
        // shown. The saved CanShowDobber flag keeps this from happening again.
        if (num >= 5 && AndroidStudioTest._Instance.isOppo && PlayerPrefs.GetInt("CanShowDobber",0) == 0)
        {
            PlayerPrefs.SetInt("CanShowDobber", 1);
            videoBtn.SetActive(true);
        }

        if (num > playerMaxNumBtnNum)
        {
            playerMaxNumBtnNum = num;
            string playerNumStr = EncryptionAndDecryption.MD5Encrypt(playerMaxNumBtnNum.ToString());
            PlayerPrefs.SetString("PlayerMaxNumBtnNum", playerNumStr);
        }

        // Each new round maximum refreshes the random table, so new tiles can come from the higher
        // range.
        if (num > maxNumBtnNum)
        {
            /*
             num就是玩家合成的最大值，maxNumBtnNum就是当前方块最大解锁值
             逻辑是：方块每解锁一个最大值，增加一次全随概率	
             */

            maxNumBtnNum = num;

            AndroidStudioTest._Instance.UmMergeNum(maxNumBtnNum);

            /************合成方块概率随机添加***************/
            RandomProbability._Instance.UpdateRandom();

            gameWindow.GetComponent<GameWindow>().ShowTipsTitle(0);

            wordArtAction.ShowWordArt();
            AndroidStudioTest._Instance.UpdateGameAd();
        }

        // 15 is the highest value; making one ends the game.
        if (num == 15)
        {
            GameOver();
        }
    }

    /// <summary>
    /// 得到奖励
    /// </summary>
    /// <returns></returns>
    IEnumerator GetReward()
    {
        canOnClick = false;

        //创建烟花动画
        StartCoroutine(CreateFlowerAction());

        yield return new WaitForSeconds(0.25f);
        //创建当前的方块为1
        gameWindow.GetComponent<GameWindow>().GetNewNumBtnReward(onClickNumBtnObj.gameObject);

        gameWindow.GetComponent<GameWindow>().ShowSoundTipsTitle();
    }
    /// <summary>
    /// 创建烟花动画
    /// </summary>
    IEnumerator CreateFlowerAction()
    {
        if (onClickNumBtnObj != null)
        {
            for (int i = 0; i < 36; i++)
            {
                GameObject flower = Instantiate(flowerPrefab, onClickNumBtnObj.transform);
                flower.transform.localScale = new Vector3(0.3f, 0.3f, 1);

                if (i % 2 == 0)
                {
                    flower.GetComponent<Flower>().Init(true);
                }
                else
                {
                    flower.GetComponent<Flower>().Init(false);
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// 创建合并特效
    /// </summary>
    public void CreateMergeEffect()
    {
        // The effect is a child of the board container, placed at the target's local position, so
        // it does not move with the tile.
        GameObject obj = Instantiate(mergeEffectPrefab, numBtnRect);

        obj.GetComponent<MergeEffect>().InitEffect(onClickNumBtnObj.transform.localPosition);
    }

    /// <summary>
    /// 创建新方块的动画特效
    /// </summary>
    /// <param name="numBtn"></param>
    public void CreateNewNumBtnEffectAction(GameObject numBtn,bool loop = false)
    {
        // The effect is a child of the tile, so it moves with the tile, and MergeNumBtn can find
        // it with GetComponentInChildren and remove it.
        GameObject obj = Instantiate(newNumBtnEffectPrefab, numBtn.transform);
        obj.GetComponent<NewNumBtnEffectAction>().Init(loop); 
    }

    /// <summary>
    /// 补齐合成后空出的方块
    /// </summary>
    public void CreateNewNumBtn()
    {
        foreach (int i in mergeArrX)
        {
            List<GameObject> numBtnArr = new List<GameObject>();

            //挨个存放列的数字
            for (int j = 0; j < 5; j++)
            {
                if (numObjArr[i, j] != null)
                {
                    numBtnArr.Add(numObjArr[i, j]);
                }
            }

            for (int j = 0; j < 5; j++)
            {
                if (j < numBtnArr.Count)
                {
                    numBtnArr[j].GetComponent<NumBtn>().MoveToArrPos(i, j);
                    numArr[i, j] = numBtnArr[j].GetComponent<NumBtn>().num;
                    numObjArr[i, j] = numBtnArr[j];
                }
                else
                {
                    GameObject numBtn = Instantiate(numBtnPrefab, numBtnRect);
                    int num = GetNumBtnNum();
                    numBtn.GetComponent<NumBtn>().InitNumBtn(num, i, j);
                    numArr[i, j] = num;
                    numObjArr[i, j] = numBtn;
                }
            }
        }

        UpdateNumBtnSiblingIndex();

        //创建新方块的动画特效
        CreateNewNumBtnEffectAction(onClickNumBtnObj.gameObject);

        StartCoroutine(CreateNewNumBtnOver());

        /*----------   DeBug   ---------------*/
        DeBugNumArr();
        DeBugNumBtnArrPos();
        /*----------   DeBug   ---------------*/
    }


    /// <summary>
    /// Logs the values one row per line, from y = 4 down to 0, with x going from 0 to 4 across each
    /// line.
    /// </summary>
    private void DeBugNumArr()
    {
        /*----------   DeBug   -------------*/
        if (!isDebugNumArr)
        {
            return;
        }
        Debug.Log("--------------1---------------");
        for (int i = 4; i >= 0; i--)
        {
            Debug.Log(numArr[0, i] + ":" + numArr[1, i] + ":" + numArr[2, i] + ":" + numArr[3, i] + ":" + numArr[4, i]);
        }
        /*----------   DeBug   -------------*/
    }

    /// <summary>
    /// Logs each cell's stored arrPosition, so a tile whose own coordinates differ from its cell
    /// shows up. It reads every cell, so it runs only on a full board.
    /// </summary>
    private void DeBugNumBtnArrPos()
    {
        /*----------   DeBug   -------------*/
        if (!isDebugNumArr)
        {
            return;
        }
        Debug.Log("--------------2---------------");
        for (int i = 4; i >= 0; i--)
        {
            Debug.Log(numObjArr[0, i].GetComponent<NumBtn>().arrPosition + ":" +
                       numObjArr[1, i].GetComponent<NumBtn>().arrPosition + ":" +
                       numObjArr[2, i].GetComponent<NumBtn>().arrPosition + ":" +
                       numObjArr[3, i].GetComponent<NumBtn>().arrPosition + ":" +
                       numObjArr[4, i].GetComponent<NumBtn>().arrPosition);
        }
        /*----------   DeBug   -------------*/
    }

    /// <summary>
    /// Left true, both dumps run after every board build and every refill.
    /// </summary>
    public bool isDebugNumArr = true;

    /// <summary>
    /// 方块创建结束
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateNewNumBtnOver()
    {
        float mergeActionTime = 0.4f;
        yield return new WaitForSeconds(mergeActionTime);
        if (!isSoundReward)
        {
            canOnClick = true;
        }
        else
        {
            isSoundReward = false;
        }

        // A 15 made by this merge has already ended the game; the end runs only once.
        if (!isGameOver)
        {
            JudgeGameOver();
        }
    }

    /// <summary>
    /// 判断游戏是否结束
    /// </summary>
    /// <param name="judge">解锁音效****快送红包的判断</param>
    /// <returns></returns>
    bool JudgeGameOver(bool judge = false)
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (numArr[i, j] == numArr[i, j + 1] || numArr[i, j] == numArr[i + 1, j])
                {
                    return false;
                }
            }
        }

        for (int i = 0; i < 4; i++)
        {
            if (numArr[i, 4] == numArr[i + 1, 4])
            {
                return false;
            }
        }

        for (int i = 0; i < 4; i++)
        {
            if (numArr[4, i] == numArr[4, i + 1])
            {
                return false;
            }
        }

        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (numObjArr[i,j] != null && numObjArr[i, j].GetComponent<NumBtn>().isUniversal)
                {
                    return false;
                }
            }
        }

        if (!judge)
        {
            GameOver();
        }
        return true;
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    private void GameOver()
    {
        isGameOver = true;

        StartCoroutine(GameOverAction());
    }

    /// <summary>
    /// After 1 s, plays the end animation one value at a time, from maxNumBtnNum down to 1, with a
    /// 0.2 s pause after each value found on the board, then opens the game-over window.
    /// </summary>
    IEnumerator GameOverAction()
    {
        gameWindow.GetComponent<GameWindow>().ShowTipsTitle(-1);

        yield return new WaitForSeconds(1f);
        List<NumBtn> numList = new List<NumBtn>();
        for (int i = maxNumBtnNum; i > 0; i--)
        {
            numList.Clear();
            for (int row = 0; row < 5; row++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (numArr[row, j] == i && numObjArr[row, j] != null)
                    {
                        numList.Add(numObjArr[row, j].GetComponent<NumBtn>());
                    }
                }
            }

            if (numList.Count != 0)
            {
                foreach (var numBtn in numList)
                {
                    numBtn.PlayOverAction();
                }

                yield return new WaitForSeconds(0.2f);
            }
        }

        ShowGameOverWindow();
    }

    /// <summary>
    /// 显示游戏失败窗口
    /// </summary>
    public void ShowGameOverWindow()
    {
        gameWindow.GetComponent<GameWindow>().ShowGameOverWindow();
    }


    /// <summary>
    /// 创建出一个异形方块
    /// </summary>
    public void CreateUniversalNumBtn(GameObject obj,bool judge)
    {
        canOnClick = false;
        obj.GetComponent<NumBtn>().BecomeUniversalNumBtn(judge);
    }

    /// <summary>
    /// 创建道具奖励
    /// </summary>
    public void CreateReward(GameObject obj, RewardType type)
    {
        if (obj == null)
        {
            return;
        }

        canOnClick = false;
        obj.GetComponent<NumBtn>().CreateReward(type);
    }

    /// <summary>
    /// 获取万能方块的数量
    /// </summary>
    /// <returns></returns>
    public int GetUniversalNumBtnNum()
    {
        int num = 0;
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (numObjArr[i, j].GetComponent<NumBtn>().isUniversal)
                {
                    num++;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// 判断显示指引手指
    /// </summary>
    /// <param name="index">1显示指引，其他值关闭指引</param>
    private void JudgeFingerTip(int index)
    {
        gameWindow.GetComponent<GameWindow>().CloseFingerTip();
        CancelInvoke("ShowFingerTip");
        if (index == 1)
        {
            Invoke("ShowFingerTip", fingerTipTime);
        }

    }

    /// <summary>
    /// JudgeFingerTip's Invoke can only call a method without parameters: any mergeable tile.
    /// </summary>
    private void ShowFingerTip()
    {
        // Passes -1, which means any tile that can be merged.
        ShowFingerTip(-1);
    }

    /// <summary>
    /// 显示指引点击
    /// </summary>
    /// <param name="targetNum">-1任意可合成的方块：
    ///                         *数值*和这个值一样的可合成方块</param>
    private void ShowFingerTip(int targetNum = -1)
    {
        // When no matching pair is found, the finger is placed at Vector3.zero.
        Vector3 pos = GetCreateFingerTipPosition(targetNum);
        gameWindow.GetComponent<GameWindow>().CreateFingerTip(pos);
    }
    /// <summary>
    /// 获取指引手指可创建的位置
    /// </summary>
    private Vector3 GetCreateFingerTipPosition(int targetNum)
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (numArr[i, j] == numArr[i, j + 1] || numArr[i, j] == numArr[i + 1, j])
                {
                    if (targetNum == -1 || numArr[i, j] == targetNum)
                    {
                        return numObjArr[i, j].transform.position;
                    }
                }
            }
        }

        for (int i = 0; i < 4; i++)
        {
            if (numArr[i, 4] == numArr[i + 1, 4])
            {
                if (targetNum == -1 || numArr[i, 4] == targetNum)
                {
                    return numObjArr[i, 4].transform.position;
                }
            }
        }

        for (int i = 0; i < 4; i++)
        {
            if (numArr[4, i] == numArr[4, i + 1])
            {
                if (targetNum == -1 || numArr[4, i] == targetNum)
                {
                    return numObjArr[4, i].transform.position;
                }       
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Picks random cells until one holds a non-universal tile and returns that tile. The 25-probe
    /// limit is checked only after a probe lands on an empty cell, and that path returns null.
    /// </summary>
    public GameObject GetPropsRewardObj()
    {
        int x, y;
        int count = 0;
        while (true)
        {
            ++count;
            x = UnityEngine.Random.Range(0, 5);
            y = UnityEngine.Random.Range(0, 5);
            if (numObjArr[x,y] != null)
            {
                if (!numObjArr[x, y].GetComponent<NumBtn>().isUniversal)
                {
                    return numObjArr[x, y];
                }
                continue;
            }

            if (count == maxNumBtn)
            {
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Saves the board and the revive flag when the app is closed, so PlayGame can restore them.
    /// </summary>
    private void OnApplicationQuit()
    {    
       SetLocalNumData();
       PlayerPrefs.SetString("PlayerCanRevive", isCanRevive.ToString());
    }

    /// <summary>
    /// Also saves when the app is sent to the background, since a quit event may not follow on
    /// mobile.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {  
            SetLocalNumData();          
            PlayerPrefs.SetString("PlayerCanRevive", isCanRevive.ToString());
        }
    }

    /// <summary>
    /// Saves the board only for an old user (UserInfo isOldUser) and only once a board exists. The
    /// values are written x outer and y inner, the same order CreateLocalAllNumBtn reads them.
    /// After a game over, empty text is stored, so the next PlayGame builds a new board.
    /// </summary>
    private void SetLocalNumData()
    {
        if (!UserInfo._Instance.isOldUser)
        {
            return;
        }
        string numData = "";

        if (numArr == null)
        {
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (i == 4 && j == 4)
                {
                    numData += numArr[i, j];
                }
                else
                {
                    numData += numArr[i, j].ToString() + ",";
                }
            }
        }

        if (isGameOver)
        {   
            PlayerPrefs.SetString("LocalNumData", "");
        }
        else
        {
            PlayerPrefs.SetString("LocalNumData", numData);
            PlayerPrefs.SetInt("LocalMaxNum", maxNumBtnNum);
            PlayerPrefs.SetInt("LocalSoundNum", soundNum);
        }
    }

    int collectNum = 3;
    private void SystemGCCollect()
    {
        if (collectNum == 0)
        {
            collectNum = 3;
            System.GC.Collect();
        }
        else
        {
            collectNum--;
        }
    }


    /// <summary>
    /// Spends the one revive. It sorts all 25 values in ascending order, destroys the tiles, and
    /// rebuilds the board from the sorted list, so the smallest values fill column 0 from the
    /// bottom. The round maximum and the merge counter are kept.
    /// </summary>
    public void ReviveGame()
    {
        isCanRevive = false;

        reviveList = new string[maxNumBtn];

        List<int> numList = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                numList.Add(numArr[i, j]);
            }
        }
        int count = 0;
        // Every value, 1 to 15, is carried over: a 15 ends the game and can still be revived.
        for (int i = 1; i < 16; i++)
        {
            for (int j = 0; j < numList.Count; j++)
            {
                if (numList[j] == i)
                {
                    reviveList[count] = numList[j].ToString();
                    count++;

                    // Stepping j back after RemoveAt keeps the scan on the element that moved into
                    // the freed slot.
                    numList.RemoveAt(j);
                    j--;
                    if (numList.Count <= 0)
                    {
                        break;
                    }
                }
            }
        }

        if (numObjArr != null)
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (numObjArr[i, j] != null)
                    {
                        Destroy(numObjArr[i, j]);
                    }
                }
            }
        }

        isGameOver = false;
        canOnClick = true;
        // The rebuild coroutine holds clicks again until it has placed every tile.
        gameWindow.GetComponent<GameWindow>().Show();
        StartCoroutine(CreateLocalAllNumBtn(reviveList));
        JudgeFingerTip(1);
    }


    /// <summary>
    /// Switches between the number board and the other game. Going away closes the hint and starts
    /// or arranges the other game; coming back clears the other game's objects and reopens the
    /// gate, which Update had kept closed while gameIndex was 1. The video button is moved to a
    /// different height for each game.
    /// </summary>
    public void ChangeGame()
    {
        switch (gameIndex)
        {
            case 0:
                AndroidStudioTest._Instance.UmXXLClick();
                gameIndex = 1;
                JudgeFingerTip(-1);
                WindowAction._Instance.HideWindowAction(numberGame.transform);
                WindowAction._Instance.ShowWindowAction(destroyStarGame.transform,-1f);
                DestroyStarGameMgr._Instance.canOnClick = true;
                //创建物体，初始化物体,播放物体
                if (!DestroyStarGameMgr._Instance.isInit)
                {
                    Invoke("PlayDestroyStarGame",0.2f);
                }
                else
                {
                    DestroyStarGameMgr._Instance.ArrayStar();
                }
                videoBtn.transform.DOLocalMoveY(610, 0.2f).SetEase(Ease.Linear);
                break;
            case 1:
                AndroidStudioTest._Instance.UmNumClick();
                gameIndex = 0;

                DestroyStarGameMgr._Instance.RecycleObj();
                WindowAction._Instance.HideWindowAction(destroyStarGame.transform);
                WindowAction._Instance.ShowWindowAction(numberGame.transform,-1f);
                videoBtn.transform.DOLocalMoveY(585, 0.2f).SetEase(Ease.Linear);
                canOnClick = true;
                break;
        }
    }

    /// <summary>
    /// Has no parameters so that Invoke can call it by name.
    /// </summary>
    private void PlayDestroyStarGame()
    {
        DestroyStarGameMgr._Instance.PlayGame();
    }
}
