/*
 * Drives the game through the host's command strings and checks the messages that pass between the
 * scripts and the Android layer. Each test builds a Game, mostly with the tutorial already done,
 * and feeds it waits, taps and sent messages. It then looks at singleton components or counts
 * bridge calls in the log. Game.Count and Game.Logged match substrings over every logged line,
 * including start-up. So some tests take a count first and compare against that number later.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AndroidLayerTests
{
    /// <summary>
    /// A ticker line the game makes up itself matches this pattern: one leading character, two
    /// asterisks, then a decimal amount. Queued cash-out lines differ because they carry the name
    /// that was sent.
    /// </summary>
    const string Generated = "^.\\*\\* 通过提现获得了[0-9.]+元 微信红包$";

    [Fact]
    public void TickerScrollsQueuedCashOutLinesFirstThenGeneratedOnesAndHidesAroundWindows()
    {
        using Game game = new Game("NoviceGuidance", "False");
        game.Do("wait 0.2");
        Text info = RollInfo._Instance.info;
        Assert.Matches(Generated, info.text);
        // Each message reads name&*amount. The second message has no separator, so its line keeps
        // the name and leaves the amount empty. The two queued lines take the next two 5-second
        // turns, in the order they were sent.
        game.Do("send AndroidStudioCallEvents CashOutEvent 小红&*50", "send AndroidStudioCallEvents CashOutEvent 无名", "wait 5");
        Assert.Equal("小红 通过提现获得了 50元 微信红包", info.text);
        game.Do("wait 5");
        Assert.Equal("无名 通过提现获得了 元 微信红包", info.text);
        game.Do("wait 5");
        // Once the queue is empty, the ticker goes back to generated lines.
        Assert.Matches(Generated, info.text);
        // Opening the red packet window hides the ticker, and hiding the window brings it back.
        // activeInHierarchy is also false when a parent is inactive, so this checks what is really
        // visible.
        game.Do("send PropsReward ShowRedPacketWindow");
        Assert.False(info.gameObject.activeInHierarchy);
        game.Do("send RedPacketWindow Hide");
        Assert.True(info.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TickerComesBackWhenPlayAgainClosesTheGameOverWindow()
    {
        using Game game = new Game(NumberBoardEndTests.LastPairBoard);
        // Merging the last pair on LastPairBoard leaves no move. Five seconds later the game-over
        // window has hidden the ticker.
        game.Do("wait 1.1", "tap 0 0", "tap 0 0", "wait 5");
        Assert.False(RollInfo._Instance.gameObject.activeSelf);
        game.Do("send GameWindow AgainGame");
        Assert.True(RollInfo._Instance.gameObject.activeSelf);
    }

    [Fact]
    public void SignInButtonAndTipThenTheFourRotatingTitlesAndTipsThatHide()
    {
        using Game game = new Game("NoviceGuidance", "False");
        // Only an argument of 1 shows the sign-in button. Both 0 and 2 leave it hidden.
        game.Do("wait 0.2", "send AndroidStudioCallEvents SetSignInBtnActive 0");
        GameObject button = UserInfo._Instance.siginInBtn;
        Assert.False(button.activeSelf);
        game.Do("send AndroidStudioCallEvents SetSignInBtnActive 2");
        Assert.False(button.activeSelf);
        game.Do("send AndroidStudioCallEvents SetSignInBtnActive 1");
        Assert.True(button.activeSelf);
        // The user info is edited to describe a new player (isOldUser false). The rotating titles
        // then start from the first withdrawal rule.
        game.Do("send AndroidStudioCallEvents ShowSignTip", "send AndroidStudioCallEvents RetrunPostUserInfo " + Game.UserInfo.Replace("\"isOldUser\":true", "\"isOldUser\":false"));
        Assert.Equal("签到可以获取3元红包哦", ShowTipsMgr._Instance.text.text);
        // The sign-in tip is still up 1.4 s later and gone by 1.8 s.
        game.Do("wait 1.4");
        Assert.True(ShowTipsMgr._Instance.gameObject.activeSelf);
        game.Do("wait 0.4");
        Assert.False(ShowTipsMgr._Instance.gameObject.activeSelf);
        Text title = GameObject.Find("TipsTitle").GetComponent<TipsTitleAction>().text;
        Assert.Equal("合成8可以提现0.3元微信红包", title.text);
        // The title changes every 11 s through four texts, and the fifth wait returns to the
        // first. The first text is built from the rule with money 0.3 and continue_login 8.
        game.Do("wait 11");
        Assert.Equal("尝试合成4！", title.text);
        game.Do("wait 11");
        Assert.Equal("看看最高能合成数字几？", title.text);
        game.Do("wait 11");
        Assert.Equal("合并越多，金币越多", title.text);
        game.Do("wait 11");
        Assert.Equal("合成8可以提现0.3元微信红包", title.text);
    }

    [Fact]
    public void WithdrawalGoalTiersSkipTheFirstForReturningPlayersAndFallBackToTheMergeGoal()
    {
        // A returning player skips the first withdrawal rule, so the title comes from the rule
        // with money 5 and continue_login 12. The second case empties the withdraw_rule array, and
        // the title falls back to the merge goal. The lazy pattern stops at the first closing
        // bracket, so daily_gold is left alone.
        foreach ((string info, string text) in new[]
        {
            (Game.UserInfo, "合成12可以提现5元微信红包"),
            (Regex.Replace(Game.UserInfo, "\\[\\{\"id\".*?\\]", "[]"), "尝试合成4！"),
        })
        {
            using Game game = new Game("NoviceGuidance", "False");
            game.Do("wait 0.2", "send AndroidStudioCallEvents RetrunPostUserInfo " + info, "wait 1.8");
            Assert.Equal(text, GameObject.Find("TipsTitle").GetComponent<TipsTitleAction>().text.text);
        }
    }

    [Fact]
    public void ShowAdRulesForVivoOppoTheTenSecondsAndTheBannerRotation()
    {
        using Game game = new Game("NoviceGuidance", "False");
        // Two type-1 requests back to back forward only one interstitial. After the 10 s wait
        // another one is allowed through.
        game.Do("wait 0.2", "send AndroidStudioTest ShowAd 1", "send AndroidStudioTest ShowAd 1");
        Assert.Equal(1, game.Count("UnityInstruct.ShowAd(1)"));
        game.Do("wait 10", "send AndroidStudioTest ShowAd 1", "send AndroidStudioTest ShowAd 2", "wait 20");
        Assert.Equal(2, game.Count("UnityInstruct.ShowAd(1)"));
        // Type 2 switches the banner once. The later type-2 and type-3 requests do not switch it
        // again.
        Assert.Equal(1, game.Count("UnityInstruct.SwitchBannerAd()"));
        game.Do("send AndroidStudioTest ShowAd 2", "wait 10", "send AndroidStudioTest ShowAd 3", "wait 15");
        Assert.Equal(1, game.Count("UnityInstruct.SwitchBannerAd()"));
        VivoAdMgr._Instance.vivoShowAd = 0;
        game.Do("send AndroidStudioTest ShowAd 3");
        Assert.Equal(1, game.Count("UnityInstruct.ShowAd(3)"));
        VivoAdMgr._Instance.vivoShowAd = 1;
        // With isOppo set and CanShowDobber at 0, CloseAd(4) is not forwarded. The variable shown
        // holds the ShowAd(4) count so far. Once CanShowDobber is 1, that count must rise by
        // exactly one and CloseAd(4) goes through.
        AndroidStudioTest._Instance.isOppo = true;
        PlayerPrefs.SetInt("CanShowDobber", 0);
        game.Do("send AndroidStudioTest ShowAd 4", "send AndroidStudioTest CloseAd 4");
        int shown = game.Count("UnityInstruct.ShowAd(4)");
        Assert.Equal(0, game.Count("UnityInstruct.CloseAd(4)"));
        PlayerPrefs.SetInt("CanShowDobber", 1);
        game.Do("send AndroidStudioTest ShowAd 4", "send AndroidStudioTest CloseAd 4");
        Assert.Equal(shown + 1, game.Count("UnityInstruct.ShowAd(4)"));
        Assert.Equal(1, game.Count("UnityInstruct.CloseAd(4)"));
    }

    [Fact]
    public void StatsButtonCallsTheMergeLettersAndShowText()
    {
        using Game game = new Game("NoviceGuidance", "False");
        game.Do("wait 0.2");
        // The value is stored through MD5Encrypt, the same way the game stores it. SetMaxMergeNum
        // then reports 3, and updateGameAd gets three letters.
        PlayerPrefs.SetString("PlayerMaxNumBtnNum", EncryptionAndDecryption.MD5Encrypt("3"));
        // Message names do not always match the bridge calls they produce: ShowVideo logs
        // magicbubble and UmChongLai logs umAgainGame. The call list follows this list by
        // position. ShowText 2 has no bridge call, only the text swap checked at the end.
        foreach (string method in new[] { "UpdateGameAd", "SetMaxMergeNum", "SignInBtnOnClick", "LuckSpinBtnOnClick", "GuessIdiomBtnOnClick",
            "ShowCashOutWindow", "UmJdCardOnClick", "ShowVideo", "UmChongLai", "UmXXLChongLai", "ShowText 2" })
        {
            game.Do("send AndroidStudioTest " + method);
        }
        foreach (string call in new[] { "updateGameAd(D-L-N)", "SetMaxMergeNum(3)", "SignInBtnOnClick()", "LuckSpinBtnOnClick()", "GuessIdiomBtnOnClick()",
            "ShowCashOutWindow()", "umJdCard()", "magicbubble()", "umAgainGame()", "UmXXLChongLai()" })
        {
            Assert.True(game.Logged("AndroidJavaClass com.midato.md.UnityInstruct." + call), call);
        }
        Assert.True(AndroidStudioTest._Instance.text2.gameObject.activeSelf);
        Assert.False(AndroidStudioTest._Instance.text1.gameObject.activeSelf);
    }

    [Fact]
    public void AndroidLayerMessagesForTheBestTileTextsVideoTipAndUser()
    {
        using Game game = new Game("NoviceGuidance", "False");
        // By 0.7 s, start-up has already asked the Android layer for the user id and for
        // getApkInfo(2).
        game.Do("wait 0.7");
        Assert.True(game.Logged("com.numberpk.md.UnityInstruct.getUserUid()"));
        Assert.True(game.Logged("com.numberpk.md.UnityInstruct.getApkInfo(2)"));
        // The letter list grows with the reported number: 3 gives D-L-N, 5 gives D-L-N-K-J, and a
        // best of 7 gives seven letters.
        game.Do("send AndroidStudioCallEvents ClearMaxMergeNum", "send AndroidStudioCallEvents GetMaxMergeNum",
            "send AndroidStudioCallEvents GetReturnTextData", "send AndroidStudioCallEvents ImplementUpdateGameAd");
        Assert.Equal(0, Game.Mgr.playerMaxNumBtnNum);
        Assert.True(game.Logged("UnityInstruct.SetMaxMergeNum(5)"));
        Assert.True(game.Logged("UnityInstruct.setReturnTextData(YOUR_APP_ID, YOUR_APP_KEY)"));
        Assert.True(game.Logged("UnityInstruct.updateGameAd(D-L-N-K-J)"));
        // The no-video tip closes itself within 1.1 s.
        game.Do("send AndroidStudioCallEvents NoRewardVideoCanPlay");
        Assert.True(game.Find<AndroidStudioCallEvents>("AndroidStudioCallEvents").noVideoTip.activeSelf);
        game.Do("wait 1.1");
        Assert.False(game.Find<AndroidStudioCallEvents>("AndroidStudioCallEvents").noVideoTip.activeSelf);
        // The count is taken first because postUserInfo is also sent during start-up. Together,
        // the next two messages add two more calls.
        int posts = game.Count("postUserInfo()");
        game.Do("send AndroidStudioCallEvents SetUserUid u42", "send AndroidStudioCallEvents GetUserInfo");
        Assert.Equal("u42", UserInfo._Instance.uid);
        Assert.Equal(posts + 2, game.Count("postUserInfo()"));
    }

    [Fact]
    public void JdCardWindowOpensClosesAndTellsWhenItCanBeClaimed()
    {
        using Game game = new Game("NoviceGuidance", "False");
        // The card window takes 0.3 s to open and 0.3 s to close. Claiming the card before a 16
        // has been merged only shows a tip.
        game.Do("wait 1.1", "send Jd CardBtnOnClick", "wait 0.3");
        Jd jd = game.Find<Jd>("Jd");
        Assert.True(jd.jdWindow.activeSelf);
        game.Do("send Jd OnClickBtnEvent");
        Assert.Equal("合成数字16才可以领取哦！", ShowTipsMgr._Instance.text.text);
        game.Do("send Jd HideJdWindow", "wait 0.3");
        Assert.False(jd.jdWindow.activeSelf);
    }
}
