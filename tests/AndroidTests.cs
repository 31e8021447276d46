/*
 * Checks how the game reacts to server replies relayed by the Android layer. User info fills the
 * profile, the coins and the sign-in state. The probability and hongbao replies decide whether a
 * merge reward becomes a red packet on a tile or in the red packet window. Replies are injected as
 * sent messages with JSON bodies. The tests then check the blocked clicks, the window and the coin
 * label at set delays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AndroidTests
{
    /// <summary>
    /// LocalSoundNum 8 makes the next merge the ninth, which triggers a reward. Tapping 0 0 twice
    /// merges the three 6s at the bottom left.
    /// </summary>
    static readonly object[] NinthMerge = Game.Board("1 2 3 1 2", "2 3 1 2 3", "3 1 2 3 1", "1 2 3 1 2", "6 6 6 2 3").Concat(new object[] { "LocalSoundNum", 8 }).ToArray();

    /// <summary>
    /// This is a granted probability reply (is_send "1"). Tests swap the value to "0" to get a
    /// refusal.
    /// </summary>
    const string Granted = "send AndroidStudioCallEvents RetrunPostProbability {\"status\":200,\"result\":{\"is_send\":\"1\"}}";

    static string Hongbao(int gold, int packet)
    {
        // user_gold becomes the coin label, and hongbao_gold is the amount shown as added.
        return "send AndroidStudioCallEvents RetrunPostHongbao {\"status\":200,\"result\":{\"user_gold\":" + gold + ",\"hongbao_gold\":" + packet + "}}";
    }

    static RedPacketWindowAction Window { get { return UserInfo._Instance.redPacketWindowAction; } }

    static PropsReward Props { get { return UserInfo._Instance.propsReward; } }

    [Fact]
    public void UserInfoSetsTheProfileCoinsAndSignInAndEntersTheGameButARefusedReplyIsIgnored()
    {
        using Game game = new Game();
        // Every "200" is replaced, so the status becomes 500. Such a reply is ignored, and the
        // board is not even built (numArr stays null) until an accepted reply arrives.
        game.Do("wait 0.2", "send AndroidStudioCallEvents RetrunPostUserInfo " + Game.UserInfo.Replace("200", "500"));
        Assert.Null(UserInfo._Instance.uname);
        Assert.Null(Game.Mgr.numArr);
        game.Do("send AndroidStudioCallEvents RetrunPostUserInfo " + Game.UserInfo);
        UserInfo user = UserInfo._Instance;
        Assert.Equal("小明", user.uname);
        Assert.NotNull(Game.Mgr.numArr);
        // Gold 12345 sets the coins. The id 3 rule gives withdraw_merge3 of 12, and is_signed 0
        // shows the sign-in button and the red point. todayHongBaoNum is 3, the gold of the first
        // daily entry not yet finished.
        Assert.Equal(12345, RedPacketMgr._Instance.RedPacketNum);
        Assert.False(user.withdraw1);
        Assert.True(user.withdraw2);
        Assert.Equal(0.3, user.withdraw_money1);
        Assert.Equal(12, user.withdraw_merge3);
        Assert.True(user.isOldUser);
        Assert.True(user.siginInBtn.activeSelf);
        Assert.True(user.redPoint.activeSelf);
        Assert.Equal(3, user.todayHongBaoNum);
        game.Do("wait 0.5");
        // The label adds a thousands separator. ConversionRptString turns 12345 coins into 1.23,
        // and 12400 coins into 1.24 further down.
        Assert.Equal("12,345", game.Text("RedPacketNumText"));
        Assert.Equal("1.23", RedPacketMgr._Instance.ConversionRptString());
    }

    [Fact]
    public void SignInRewardWrapsToTheFirstDayAfterTheLast()
    {
        using Game game = new Game();
        // Marking today as signed and every daily entry as finished hides the button and the red
        // point. The next day's amount wraps to the first entry's gold, 1.
        game.Do("wait 0.2", "send AndroidStudioCallEvents RetrunPostUserInfo " + Game.UserInfo
            .Replace("\"is_signed\":0", "\"is_signed\":1").Replace("\"signed_finish\":false", "\"signed_finish\":true").Replace("\"finish\":false", "\"finish\":true"));
        Assert.Equal(1, UserInfo._Instance.nextDayHongBaoNum);
        Assert.False(UserInfo._Instance.redPoint.activeSelf);
        Assert.False(UserInfo._Instance.siginInBtn.activeSelf);
    }

    [Fact]
    public void NinthMergeRewardGrantedPutsARedPacketOnTheTileThenOpensTheWindow()
    {
        using Game game = new Game(NinthMerge);
        // The probability reply arrives 0.4 s after the merge. One second later the packet sits on
        // the merged tile and clicks stay blocked. The window opens 0.5 s after that.
        game.Do("wait 1.1", "tap 0 0", "tap 0 0", "wait 0.4", Granted, "wait 1");
        Assert.True(Game.Mgr.numObjArr[0, 0].GetComponent<NumBtn>().redPacketImg.activeSelf);
        Assert.False(Game.Mgr.canOnClick);
        game.Do("wait 0.5");
        Assert.True(Window.gameObject.activeSelf);
        Assert.Equal("最低5元起", Window.newPlayerHongbaoTitle.text);
        Assert.True(Window.rpbCloseBtn.GetComponent<Button>().interactable);
        Assert.False(RollInfo._Instance.gameObject.activeSelf);
        // Showing the window also closes the type-4 ad and hides the ticker.
        Assert.True(game.Logged("UnityInstruct.CloseAd(4)"));
    }

    [Fact]
    public void ARewardReplyInTimeHoldsTheClicksAndALateOneIsDropped()
    {
        using Game game = new Game(NinthMerge);
        game.Do("wait 1.1");
        Props.CreateReward(Game.Mgr.numObjArr[4, 4]);
        // A reply 0.3 s after the request still counts: clicks are held and the window opens.
        game.Do("wait 0.3", Granted, "wait 1");
        Assert.False(Game.Mgr.canOnClick);
        game.Do("wait 0.5");
        Assert.True(Window.gameObject.activeSelf);
        game.Do("send RedPacketWindow Hide", "wait 0.5");
        Assert.True(Game.Mgr.canOnClick);

        // Two more requests follow in a row, and the first is logged as postProbability(2).
        Props.CreateReward(Game.Mgr.numObjArr[4, 4]);
        Assert.True(game.Logged("UnityInstruct.postProbability(2)"));
        Props.CreateReward(Game.Mgr.numObjArr[4, 4]);
        game.Do("wait 0.9");
        Assert.False(Game.Mgr.canOnClick);
        // This reply comes 0.9 s after the last request. Clicks come back within 0.5 s, and no
        // window has opened 1.5 s later.
        game.Do(Granted, "wait 0.5");
        Assert.True(Game.Mgr.canOnClick);
        game.Do("wait 1.5");
        Assert.False(Window.gameObject.activeSelf);
    }

    [Fact]
    public void NoNetworkOrARefusedReplyMeansNoPacketAndClicksComeBack()
    {
        using Game game = new Game(NinthMerge);
        // Without a network the request is not sent at all, and a log line appears instead. Clicks
        // return within 0.5 s.
        game.Do("wait 1.1", "offline");
        Props.CreateReward(Game.Mgr.numObjArr[4, 4]);
        Assert.True(game.Logged("没有网络中..."));
        Assert.False(game.Logged("postProbability"));
        game.Do("wait 0.5", "online");
        Assert.True(Game.Mgr.canOnClick);
        Props.CreateReward(Game.Mgr.numObjArr[4, 4]);
        // An is_send of "0" also gives clicks back and opens no window.
        game.Do(Granted.Replace("\"1\"", "\"0\""), "wait 0.5");
        Assert.True(Game.Mgr.canOnClick);
        game.Do("wait 2");
        Assert.False(Window.gameObject.activeSelf);
    }

    [Fact]
    public void TypeTwoAsksForACoinPacketThatFliesOnTheTileAndVivoWithoutAdsForcesIt()
    {
        using Game game = new Game(NinthMerge);
        game.Do("wait 1.1");
        // With isVivo set and vivoShowAd at 0, the granted reply is followed straight away by
        // postHongbao(2).
        VivoAdMgr._Instance.isVivo = true;
        VivoAdMgr._Instance.vivoShowAd = 0;
        GameObject tile = Game.Mgr.numObjArr[4, 4];
        Props.CreateReward(tile);
        game.Do("wait 0.2", Granted);
        Assert.True(game.Logged("UnityInstruct.postProbability(1)"));
        Assert.True(game.Logged("UnityInstruct.postHongbao(2)"));
        // The hongbao reply makes a coin fly onto the tile. 1.5 s later the label shows user_gold
        // and clicks are back.
        game.Do(Hongbao(12400, 55), "wait 0.6");
        Assert.Contains(Enumerable.Range(0, tile.transform.childCount), i => tile.transform.GetChild(i).name == "Coin(Clone)");
        game.Do("wait 1.5");
        Assert.Equal("12,400", game.Text("RedPacketNumText"));
        Assert.True(Game.Mgr.canOnClick);
    }

    [Fact]
    public void RedPacketWindowVideoAsksOnceThenPacketsFlyAndTheCoinLabelCountsUp()
    {
        using Game game = new Game(NinthMerge);
        // The second AfterWatchVideoEvent is ignored, so postHongbao(1) is counted only once.
        game.Do("wait 1.1", "send PropsReward ShowRedPacketWindow", "wait 0.3",
            "send AndroidStudioCallEvents AfterWatchVideoEvent", "send AndroidStudioCallEvents AfterWatchVideoEvent");
        Assert.Equal(1, game.Count("UnityInstruct.postHongbao(1)"));
        game.Do(Hongbao(12400, 30), "wait 0.3");
        // The packets fly as children of GetRedPacketActions. Two seconds later the window has
        // closed itself and the ticker is back.
        Assert.True(game.Find<GetRedPacketActions>("GetRedPacketActions").transform.childCount > 0);
        game.Do("wait 2");
        Assert.Equal("12,400", game.Text("RedPacketNumText"));
        Assert.False(Window.gameObject.activeSelf);
        Assert.True(RollInfo._Instance.gameObject.activeSelf);

        // When the window is reopened after a reward, its title changes. ShowRedPacketTip then
        // shows the last hongbao_gold, 30, and the coins with their converted amount.
        game.Do("send PropsReward ShowRedPacketWindow", "wait 0.3");
        Assert.Equal("你获得了一个现金红包", Window.newPlayerHongbaoTitle.text);
        game.Do("send RedPacketWindow ShowRedPacketTip", "wait 1");
        Assert.Equal("30金币", Window.rptAddNum.text);
        Assert.Equal("我的钱币:$12,400≈1.24元", Window.rptCoinNum.text);
        Assert.True(Window.rpbCloseBtn.GetComponent<Button>().interactable);
        // A new window accepts a video reward again, so the count reaches 2.
        game.Do("send AndroidStudioCallEvents AfterWatchVideoEvent");
        Assert.Equal(2, game.Count("UnityInstruct.postHongbao(1)"));
    }

    [Fact]
    public void ClosingTheWindowWithoutRewardShowsTheInterstitialEverySecondTime()
    {
        using Game game = new Game(NinthMerge);
        game.Do("wait 1.1");
        // Each cycle waits 10.5 s, longer than the 10 s gap between interstitials. Only the
        // every-second-close rule limits the count, so four closes give two ads.
        for (int i = 0; i < 4; i++) game.Do("send PropsReward ShowRedPacketWindow", "wait 0.3", "send RedPacketWindow Hide", "wait 10.5");
        Assert.Equal(2, game.Count("UnityInstruct.ShowAd(1)"));
    }
}
