// The host's part: the game's two scenes, "Loading" and "Main", built in code (no scene files),
// with every object and prefab the scripts reference or look up, named after its script.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Stands in for scene files: each builder makes a fresh root named Canvas and sets every field of
/// the scripts by hand, creating the objects, templates and sprites those fields point to.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each scene name is paired with its builder; this must run before any scene of these names is
    /// loaded.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene("Loading", BuildLoading);
        SceneManager.AddScene("Main", BuildMain);
    }

    /// <summary>
    /// False as the second SetParent argument makes (x, y) a position relative to the parent, and a
    /// null parent makes a root; SetActive comes last, so windows built with active false start
    /// hidden until a script shows them.
    /// </summary>
    static GameObject Node(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the new component, not the node; callers reach the node through its gameObject or
    /// transform.
    /// </summary>
    static T Node<T>(string name, Transform parent, float x = 0, float y = 0, bool active = true) where T : Component, new()
    {
        return Node(name, parent, x, y, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text, float x = 0, float y = 0, bool active = true)
    {
        Text label = Node<Text>(name, parent, x, y, active);
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        return Node<Image>(name, parent, x, y, active);
    }

    /// <summary>
    /// Resources.Load gives null for a path with no sprite, and that null is what the field or
    /// Image then holds.
    /// </summary>
    static Sprite Art(string path) { return Resources.Load<Sprite>(path); }

    /// <summary>
    /// Paths are numbered from 0: Arts("Texture/RedPacket/close", 4) loads close0, close1, close2
    /// and close3.
    /// </summary>
    static Sprite[] Arts(string path, int count) { return Enumerable.Range(0, count).Select(i => Art(path + i)).ToArray(); }

    /// <summary>
    /// The object handed back by PlayerLoop.Prefab is the template the fields get, and the callers
    /// add its components and children after this call.
    /// </summary>
    static GameObject Prefab(string name) { return PlayerLoop.Prefab(new GameObject(name)); }

    static void BuildLoading()
    {
        // A root named Canvas, which Host's "screen" command finds by that name and prints.
        Transform canvas = Node("Canvas", null, 540, 960).transform;
        // AsyncLoadScene receives its progress slider and percent label as its own children, while
        // InitApp is a sibling under the canvas.
        AsyncLoadScene loading = Node<AsyncLoadScene>("AsyncLoadScene", canvas);
        loading.progress = Node<Slider>("Slider", loading.transform, 0, -600);
        loading.progressText = Label("ProgressText", loading.transform, "0%", 0, -650);
        Node<InitApp>("InitApp", canvas);
    }

    static void BuildMain()
    {
        Transform canvas = Node("Canvas", null, 540, 960).transform;
        // ObjectPool, NumberConversion, RandomProbability and GetComputerPlayerName each claim
        // their _Instance in Awake, so the first copy of each built here becomes the one scripts
        // reach.
        Node<ObjectPool>("ObjectPool", canvas);
        Node<NumberConversion>("NumberConversion", canvas);
        Node<RandomProbability>("RandomProbability", canvas);
        Node<GetComputerPlayerName>("GetComputerPlayerName", canvas);
        Node<RedPacketMgr>("RedPacketMgr", canvas);
        Node<WindowAction>("WindowAction", canvas);

        // Two fixed sources for background music and effects, plus a template that carries only an
        // AudioSource.
        MusicMgr music = Node<MusicMgr>("MusicMgr", canvas);
        music.bgm = Node<AudioSource>("Bgm", music.transform);
        music.soundEffect = Node<AudioSource>("SoundEffect", music.transform);
        music.soundEffectPrefab = Prefab("SoundEffectSource");
        music.soundEffectPrefab.AddComponent<AudioSource>();

        // RandomProbability.Start reads GameMgr._Instance.maxNumBtnNum, so GameMgr must be built
        // in this same scene.
        GameMgr gameMgr = Node<GameMgr>("GameMgr", canvas);
        gameMgr.fingerTipTime = 5;

        // MainWindow starts hidden while GameWindow below starts active, so the game screen is the
        // one shown first; GameMgr and GameWindow both keep MainWindow to show it later.
        MainWindow mainWindow = Node<MainWindow>("MainWindow", canvas, 0, 0, false);
        gameMgr.mainWindow = mainWindow.gameObject;
        mainWindow.withdrawalBtnText = Label("WithdrawalBtnText", mainWindow.transform, "0", -160, 820);
        // SetWindow is a child of MainWindow, so it can be seen only while MainWindow is active as
        // well.
        SetWindow setWindow = Node<SetWindow>("SetWindow", mainWindow.transform, 0, 0, false);
        mainWindow.setWindow = setWindow.gameObject;
        setWindow.bgmImg = Picture("BgmBtn", setWindow.transform, 0, 100);
        setWindow.bgmBtnTxt = Label("BgmBtnTxt", setWindow.bgmImg.transform, "音乐：开");
        setWindow.effectImg = Picture("EffectBtn", setWindow.transform, 0, -100);
        setWindow.effectBtnTxt = Label("EffectBtnTxt", setWindow.effectImg.transform, "音效：开");
        // The chained assignment puts the same open sprite in the field and in the image, so each
        // button starts in the on state its label text shows.
        setWindow.bgmOpen = setWindow.bgmImg.sprite = Art("Texture/Set/bgmOpen");
        setWindow.bgmClose = Art("Texture/Set/bgmClose");
        setWindow.effectOpen = setWindow.effectImg.sprite = Art("Texture/Set/effectOpen");
        setWindow.effectClose = Art("Texture/Set/effectClose");
        AchievementWindow achievementWindow = Node<AchievementWindow>("AchievementWindow", mainWindow.transform, 0, 0, false);
        mainWindow.achievementWindow = achievementWindow.gameObject;
        // Rows made from the Achievement template go under this List node.
        achievementWindow.createTransform = Node("List", achievementWindow.transform).transform;
        Achievement achievement = Prefab("Achievement").AddComponent<Achievement>();
        achievementWindow.prefab = achievement.gameObject;
        achievement.icon = Picture("Icon", achievement.transform);
        achievement.target0 = Picture("Target0", achievement.transform);
        achievement.target1 = Picture("Target1", achievement.transform);
        achievement.text0 = Label("Text0", achievement.transform, "");
        achievement.text1 = Label("Text1", achievement.transform, "");
        achievement.isComplete = Picture("IsComplete", achievement.transform).gameObject;
        // Range(8, 8) yields 8 to 15, giving eight titles "成就8" to "成就15"; Range(10, 6) yields six
        // texts "奖励10" to "奖励15".
        achievement.titleText = Enumerable.Range(8, 8).Select(i => "成就" + i).ToList();
        achievement.targetText = Enumerable.Range(10, 6).Select(i => "奖励" + i).ToList();

        GameWindow gameWindow = Node<GameWindow>("GameWindow", canvas);
        Transform game = gameWindow.transform;
        gameMgr.gameWindow = gameWindow.gameObject;
        gameWindow.mainWindow = mainWindow.gameObject;
        // It sits at (-160, 820), the same place as MainWindow's withdrawal text and the point
        // GetRedPacketAction.Init flies its icon to.
        gameWindow.redPacketNumText = Label("RedPacketNumText", game, "0", -160, 820);
        gameWindow.addNumText = Label("AddNumText", game, "", 175, 0, false);
        TipsTitleAction tipsTitle = Node<TipsTitleAction>("TipsTitle", game, 0, 650);
        gameWindow.tipsTitle = tipsTitle.gameObject;
        tipsTitle.text = Label("Text", tipsTitle.transform, "");
        gameWindow.soundTipsTitle = Label("SoundTipsTitle", game, "", 0, 540);
        gameWindow.fingerTip = Node<FingerTipAction>("FingerTip", game, 0, 0, false).gameObject;
        // Four hidden background images go into GameMgr's blackBg list, numbered BlackBg0 to
        // BlackBg3.
        for (int i = 0; i < 4; i++) gameMgr.blackBg.Add(Picture("BlackBg" + i, game, 0, 0, false).gameObject);

        // The number game is offset to y -100 inside the game window, and its tiles go under
        // NumBtnRect.
        GameObject numberGame = Node("NumberGame", game, 0, -100);
        gameMgr.numberGame = numberGame;
        gameMgr.numBtnRect = Node("NumBtnRect", numberGame.transform).transform;
        NumBtn numBtn = Prefab("NumBtn").AddComponent<NumBtn>();
        gameMgr.numBtnPrefab = numBtn.gameObject;
        numBtn.gameObject.AddComponent<Image>();
        // Host's "tap" reads this Button's interactable flag, so every tile clone needs it on its
        // root.
        numBtn.gameObject.AddComponent<Button>();
        numBtn.img = Picture("Num", numBtn.transform);
        // The red packet overlay on a tile starts hidden, with its sprite already set.
        numBtn.redPacketImg = Picture("RedPacketImg", numBtn.transform, 0, 0, false).gameObject;
        numBtn.redPacketImg.GetComponent<Image>().sprite = Art("Texture/RedPacket/redPacket");
        numBtn.coinPrefab = Prefab("Coin");
        numBtn.coinPrefab.AddComponent<Image>().sprite = Art("Texture/Coin/coin");
        MergeEffect mergeEffect = Prefab("MergeEffect").AddComponent<MergeEffect>();
        gameMgr.mergeEffectPrefab = mergeEffect.gameObject;
        // The Image sits on the template's root, so MergeEffect's DOFade fades the whole burst.
        mergeEffect.img = mergeEffect.gameObject.AddComponent<Image>();
        mergeEffect.img.sprite = Art("Texture/Effect/merge");
        gameMgr.newNumBtnEffectPrefab = Prefab("NewNumBtnEffect");
        gameMgr.newNumBtnEffectPrefab.AddComponent<NewNumBtnEffectAction>();
        gameMgr.newNumBtnEffectPrefab.AddComponent<Image>().sprite = Art("Texture/Effect/newNumBtn");
        Flower flower = Prefab("Flower").AddComponent<Flower>();
        flower.img = flower.gameObject.AddComponent<Image>();
        // GameMgr and GameWindow share the same Flower template.
        gameMgr.flowerPrefab = gameWindow.flowerPrefab = flower.gameObject;

        WordArtAction wordArtAction = Node<WordArtAction>("WordArtAction", game);
        gameMgr.wordArtAction = wordArtAction;
        // The sound for the word art comes from an AudioSource on the same node, and its clip is
        // loaded here.
        wordArtAction.source = wordArtAction.gameObject.AddComponent<AudioSource>();
        wordArtAction.source.clip = Resources.Load<AudioClip>("Music/SoundEffect/wordArt");
        wordArtAction.wordArt = Picture("WordArt", wordArtAction.transform);
        wordArtAction.wordArt.sprite = Art("Texture/WordArt/newNum");

        // The star game sits at the same offset as NumberGame; GameMgr keeps both so the two can
        // be told apart.
        DestroyStarGameMgr star = Node<DestroyStarGameMgr>("DestroyStarGame", game, 0, -100);
        gameMgr.destroyStarGame = star.gameObject;
        star.starObjWidth = 100;
        star.createStarY = 1000;
        // Three separate parents: one for the stars, one for their destroy effects and one for the
        // flying score stars.
        star.starsRange = Node("StarsRange", star.transform).transform;
        star.destroyStarActionsRange = Node("DestroyStarActionsRange", star.transform).transform;
        star.addScoreStarsRange = Node("AddScoreStarsRange", star.transform).transform;
        star.levelTxt = Label("LevelTxt", star.transform, "0", -300, 620);
        star.targetScoreTxt = Label("TargetScoreTxt", star.transform, "0", 0, 620);
        star.scoreTxt = Label("ScoreTxt", star.transform, "0", 300, 620);
        // The text for added score is a hidden child of the score text, so it moves with it.
        star.addScoreTxt = Label("AddScoreTxt", star.scoreTxt.transform, "", 0, 0, false);
        star.wordArt = Picture("WordArt", star.transform, 0, 0, false);
        star.wordArtText = Label("WordArtText", star.wordArt.transform, "", 0, -100, false);
        // Six sprites, loaded from Texture/DestroyStar/WordArt/0 to Texture/DestroyStar/WordArt/5.
        star.wordArtList = Arts("Texture/DestroyStar/WordArt/", 6).ToList();
        StarObj starObj = Prefab("StarObj").AddComponent<StarObj>();
        star.starObjPrefab = starObj.gameObject;
        // Host's "star" command passes this root to Press, which reads its Button, so star clones
        // need one too.
        starObj.gameObject.AddComponent<Button>();
        starObj.starImg = Picture("StarImg", starObj.transform);
        starObj.selectImg = Picture("SelectImg", starObj.transform, 0, 0, false).gameObject;
        DestroyStarAction destroyStarAction = Prefab("DestroyStarAction").AddComponent<DestroyStarAction>();
        star.destroyStarActionPrefab = destroyStarAction.gameObject;
        // DestroyStarAction spawns copies of the EStar template, an object with a bare Image.
        destroyStarAction.eStarPrefab = Prefab("EStar");
        destroyStarAction.eStarPrefab.AddComponent<Image>();
        AddScoreStar addScoreStar = Prefab("AddScoreStar").AddComponent<AddScoreStar>();
        star.addScoreStarPrefab = addScoreStar.gameObject;
        addScoreStar.img = Picture("Img", addScoreStar.transform);
        addScoreStar.addScoreTxt = Label("AddScoreTxt", addScoreStar.transform, "");

        PropsReward propsReward = Node<PropsReward>("PropsReward", game);
        gameWindow.propsReward = propsReward.gameObject;
        GetRedPacketActions getRedPacketActions = Node<GetRedPacketActions>("GetRedPacketActions", game);
        // Red packet icons fly from clones of this template, each with its own image.
        getRedPacketActions.prefab = Prefab("GetRedPacketAction");
        getRedPacketActions.prefab.AddComponent<GetRedPacketAction>();
        getRedPacketActions.prefab.AddComponent<Image>().sprite = Art("Texture/RedPacket/redPacket");

        // The red packet window starts hidden; PropsReward holds it here and UserInfo below, and
        // it keeps the GetRedPacketActions node.
        RedPacketWindowAction redPacket = Node<RedPacketWindowAction>("RedPacketWindow", game, 0, 0, false);
        propsReward.rRedPacketWindow = redPacket.gameObject;
        redPacket.getRedPacketAction = getRedPacketActions.gameObject;
        redPacket.redPacketBg = Picture("RedPacketBg", redPacket.transform, 0, 150).gameObject;
        redPacket.newPlayerHongbaoTitle = Label("NewPlayerHongbaoTitle", redPacket.redPacketBg.transform, "最低5元起", 0, 200);
        redPacket.rpgTitle = Picture("RpgTitle", redPacket.redPacketBg.transform, 0, 300).gameObject;
        redPacket.rpbAcceptBtn = Picture("RpbAcceptBtn", redPacket.redPacketBg.transform, 0, -200).gameObject;
        redPacket.rpbAcceptBtn.AddComponent<Button>();
        redPacket.rpbAcceptBtnLight = Picture("RpbAcceptBtnLight", redPacket.rpbAcceptBtn.transform).gameObject;
        // The close button is a picture with a Button added, and its images come from close0 to
        // close3.
        redPacket.rpbCloseBtn = Picture("RpbCloseBtn", redPacket.transform, 0, -500);
        redPacket.rpbCloseBtn.gameObject.AddComponent<Button>();
        redPacket.closeBtnSprites = Arts("Texture/RedPacket/close", 4);
        // The tip that follows a red packet starts hidden, with the added amount, the coin count
        // and a cash-out button inside.
        redPacket.redPacketTip = Node("RedPacketTip", redPacket.transform, 0, 0, false);
        redPacket.rptAddNum = Label("RptAddNum", redPacket.redPacketTip.transform, "", 0, 100);
        redPacket.rptCoinNum = Label("RptCoinNum", redPacket.redPacketTip.transform, "", 0, 0);
        redPacket.rptCashOutBtn = Node<Button>("RptCashOutBtn", redPacket.redPacketTip.transform, 0, -200);

        // The game over window starts hidden; its light, tile image, best level label and flower
        // area all sit at y 200.
        GameObject gameOver = Node("GameOverWindow", game, 0, 0, false);
        gameWindow.gameOverWindow = gameOver;
        gameWindow.overLight = Picture("OverLight", gameOver.transform, 0, 200).gameObject;
        gameWindow.overNumBtnImg = Picture("OverNumBtnImg", gameOver.transform, 0, 200);
        gameWindow.maxLevel = Label("MaxLevel", gameOver.transform, "", 0, 200).gameObject;
        gameWindow.overScoreNum = Label("OverScoreNum", gameOver.transform, "", 0, 50);
        gameWindow.gameOverWindowNum = Label("GameOverWindowNum", gameOver.transform, "", 0, -50);
        gameWindow.reviveBtn = Node<Button>("ReviveBtn", gameOver.transform, 0, -250);
        gameWindow.overFlowerRect = Node("OverFlowerRect", gameOver.transform, 0, 200);

        // The pause window starts hidden. Range is placed at x 300 and its two labels at -300 and
        // 300 inside it, so NumberGameInfo ends up at x 0 of the records node and
        // DestroyStarGameInfo at x 600.
        GameObject stopWindow = Node("StopWindow", game, 0, 0, false);
        gameWindow.stopWindow = stopWindow;
        StopWindowAchievementModel records = Node<StopWindowAchievementModel>("StopWindowAchievementModel", stopWindow.transform, 0, 200);
        records.leftBtn = Picture("LeftBtn", records.transform, -400, 0).gameObject;
        records.rightBtn = Picture("RightBtn", records.transform, 400, 0).gameObject;
        records.range = Node("Range", records.transform, 300, 0);
        records.numberGameInfo = Label("NumberGameInfo", records.range.transform, "", -300, 0);
        records.destroyStarGameInfo = Label("DestroyStarGameInfo", records.range.transform, "", 300, 0);

        // The button that switches games gets both sprites up front and an Image on its root to
        // show one of them.
        ChangeGameBtn changeGameBtn = Node<ChangeGameBtn>("ChangeGameBtn", game, 400, 585);
        changeGameBtn.gameObject.AddComponent<Image>();
        changeGameBtn.gameObject.AddComponent<Button>();
        changeGameBtn.numberImg = Art("Texture/ChangeGame/number");
        changeGameBtn.destroyStarImg = Art("Texture/ChangeGame/destroyStar");
        changeGameBtn.lightImg = Picture("LightImg", changeGameBtn.transform, -300, 0).gameObject;

        VideoBtnCoinAction videoBtn = Node<VideoBtnCoinAction>("VideoBtn", game, -400, 585);
        gameMgr.videoBtn = videoBtn.gameObject;
        // i * 30 - 30 lays the three coins at x -30, 0 and 30.
        videoBtn.coins = Enumerable.Range(0, 3).Select(i => Picture("Coin" + i, videoBtn.transform, i * 30 - 30, 0).gameObject).ToArray();
        // The sign-in button and its red point are plain pictures, and UserInfo and the
        // call-events script below keep references to them.
        GameObject signInBtn = Picture("SignInBtn", game, 400, 400).gameObject;
        GameObject redPoint = Picture("RedPoint", signInBtn.transform, 40, 40).gameObject;
        Jd jd = Node<Jd>("Jd", game, -400, 400);
        jd.jdWindow = Node("JdWindow", game, 0, 0, false);
        GameObject taPosition = Node("TAPosition", game, 300, 700);

        // RollInfo and ShowTipsMgr hang off the canvas rather than the game window, so they stay
        // visible whichever window is open.
        RollInfo rollInfo = Node<RollInfo>("RollInfo", canvas, 0, 700);
        rollInfo.moveSpeed = 400;
        rollInfo.info = Label("Info", rollInfo.transform, "");
        ShowTipsMgr tips = Node<ShowTipsMgr>("ShowTipsMgr", canvas, 0, 65);
        tips.text = Label("Text", tips.transform, "");

        // Host's "send" command finds objects by name with GameObject.Find, so these active nodes
        // under the canvas can be reached that way as long as their names stay unchanged.
        HttpPostInstruct http = Node<HttpPostInstruct>("HttpPostInstruct", canvas);
        http.propsReward = propsReward;
        UserInfo userInfo = Node<UserInfo>("UserInfo", canvas);
        userInfo.redPacketWindowAction = redPacket;
        userInfo.propsReward = propsReward;
        userInfo.gameWindow = gameWindow;
        userInfo.siginInBtn = signInBtn;
        userInfo.redPoint = redPoint;
        AndroidStudioTest androidStudioTest = Node<AndroidStudioTest>("AndroidStudioTest", canvas);
        mainWindow.androidStudioTest = androidStudioTest;
        androidStudioTest.videoBtn = videoBtn.gameObject;
        androidStudioTest.TAPosition = taPosition;
        // The two test labels and the two tips below start hidden, so "send" cannot find them
        // until a script shows them.
        androidStudioTest.text1 = Label("Text1", canvas, "1", 0, -700, false);
        androidStudioTest.text2 = Label("Text2", canvas, "2", 0, -750, false);
        AndroidStudioCallEvents callEvents = Node<AndroidStudioCallEvents>("AndroidStudioCallEvents", canvas);
        callEvents.signInBtn = signInBtn;
        callEvents.rollInfo = rollInfo;
        callEvents.textTip = Label("TextTip", canvas, "测试", 0, -800, false).gameObject;
        callEvents.noVideoTip = Label("NoVideoTip", canvas, "暂无可播放的视频", 0, -167, false).gameObject;
        VivoAdMgr vivo = Node<VivoAdMgr>("VivoAdMgr", canvas);
        // This button is placed inside the game window although its field belongs to a node under
        // the canvas.
        vivo.meituanBtn = Picture("MeituanBtn", game, -400, 250).gameObject;
    }
}
