/*
 * Plays the number board through taps at grid coordinates, with x counted from the left and y from
 * the bottom. The tests cover merging, falling and refilling tiles, and new-best records. They
 * also cover the tutorial, game over with revive, play again, and the pause, main, set and
 * achievement windows. Boards come from Game.Board, so a test can place exact values and predict
 * where groups merge and what falls into the gaps. Only the cells refilled at the top are random.
 * Game.Rows prints the board with the top row first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NumberBoardTests
{
    /// <summary>
    /// The three 6s at the bottom left form the only group. No other two equal values touch, across
    /// or down.
    /// </summary>
    static readonly object[] SixesBoard = Game.Board(
        "1 2 3 1 2",
        "2 3 1 2 3",
        "3 1 2 3 1",
        "1 2 3 1 2",
        "6 6 6 2 3");

    static NumBtn Tile(int x, int y) { return Game.Mgr.numObjArr[x, y].GetComponent<NumBtn>(); }

    /// <summary>
    /// Returns the name of the clip that the sound effect source last played.
    /// </summary>
    static string Effect() { return MusicMgr._Instance.soundEffect.clip.name; }

    [Fact]
    public void TutorialLeadsThroughTheOnesAndTwosToTheCoinThenAFreshGameNotShownAgain()
    {
        using Game game = new Game();
        // During the tutorial the pause window does not open.
        game.Do("wait 1.1", "send GameWindow ShowStopWindow");
        Assert.False(game.Find<GameWindow>("GameWindow").stopWindow.activeSelf);
        Assert.Equal("点击相连的数字1，可以合成2", ShowTipsMgr._Instance.text.text);
        Assert.True(Game.Mgr.blackBg[1].activeSelf);
        // Each merge takes two taps on the same tile: the first marks the group and the second
        // merges it.
        game.Do("tap 2 2", "tap 2 2", "wait 1");
        Assert.Equal("点击相连的数字2，可以合成3", ShowTipsMgr._Instance.text.text);
        game.Do("tap 2 2", "tap 2 2", "wait 0.8");
        Assert.Equal(3, Game.Mgr.numArr[2, 2]);
        // The tutorial's merge asks for a type-2 reward. By the end, postHongbao(2) has been sent
        // and the coins follow user_gold 1200.
        Assert.True(game.Logged("UnityInstruct.postProbability(2)"));
        game.Do("send AndroidStudioCallEvents RetrunPostProbability {\"status\":200,\"result\":{\"is_send\":\"0\"}}",
            "send AndroidStudioCallEvents RetrunPostHongbao {\"status\":200,\"result\":{\"user_gold\":1200,\"hongbao_gold\":200}}",
            "wait 2");
        Assert.True(game.Logged("UnityInstruct.postHongbao(2)"));
        Assert.True(game.Logged("UnityInstruct.UmGuideFihish()"));
        Assert.Equal("1,200", game.Text("RedPacketNumText"));
        // Finishing the tutorial saves NoviceGuidance as "False" and leaves a full board with no
        // empty (0) cell.
        Assert.Equal("False", PlayerPrefs.GetString("NoviceGuidance"));
        Assert.False(Game.Mgr.isNoviceGuidance);
        Assert.DoesNotContain(0, Game.Mgr.numArr.Cast<int>());

        // A restart with the same prefs no longer runs the tutorial and deals all 25 tiles.
        Host.Start(1);
        game.Do("wait 1.1");
        Assert.False(Game.Mgr.isNoviceGuidance);
        Assert.False(Game.Mgr.blackBg[3].activeSelf);
        Assert.Equal(25, Game.Mgr.numBtnRect.childCount);
    }

    [Fact]
    public void FreshBoardIsDealtFromOneToThreeAndTheFingerComesAfterAPause()
    {
        using Game game = new Game("NoviceGuidance", "False", "NewPlayer", 0);
        // NewPlayer 0, with the tutorial done, deals a fresh board and logs the fresh-data line.
        // The finger hint waits about 5 s before it appears.
        game.Do("wait 1.1");
        Assert.True(game.Logged("使用新数据"));
        Assert.All(Game.Mgr.numArr.Cast<int>(), n => Assert.InRange(n, 1, 3));
        Assert.False(game.Find<GameWindow>("GameWindow").fingerTip.activeSelf);
        game.Do("wait 5");
        Assert.True(game.Find<GameWindow>("GameWindow").fingerTip.activeSelf);
    }

    [Fact]
    public void SavedBoardIsRestoredAndOneWithAZeroIsDropped()
    {
        using (Game game = new Game(SixesBoard))
        {
            // The rows come back exactly as saved, and each tile's sprite is chosen by its value.
            game.Do("wait 1.1");
            Assert.Equal("1 2 3 1 2/2 3 1 2 3/3 1 2 3 1/1 2 3 1 2/6 6 6 2 3", Game.Rows());
            Assert.Equal("Texture/NumBtnNum/6", Tile(1, 0).img.sprite.name);
        }
        // These are 25 values with a 0 among them. The saved board is dropped and a fresh one is
        // dealt.
        using (Game game = new Game("NoviceGuidance", "False", "LocalNumData", "6,6,6,0" + string.Concat(Enumerable.Repeat(",2", 21))))
        {
            game.Do("wait 1.1");
            Assert.True(game.Logged("使用新数据"));
            Assert.All(Game.Mgr.numArr.Cast<int>(), n => Assert.InRange(n, 1, 3));
        }
    }

    [Fact]
    public void TwoTapsMergeTheGroupIntoTheTappedTileAndANewBestIsSavedEncrypted()
    {
        using Game game = new Game(SixesBoard);
        // The top-right 2 has no equal neighbour. Tapping it sounds noMerger and does not mark it.
        game.Do("wait 2.5", "tap 4 4");
        Assert.Equal("Music/SoundEffect/noMerger", Effect());
        Assert.Equal(0, Tile(4, 4).state);
        game.Do("tap 0 0");
        // The first tap on the 6s swaps each member of the group to the .1 sprite.
        Assert.Equal("Texture/NumBtnNum/6.1", Tile(2, 0).img.sprite.name);
        Assert.Equal("Music/SoundEffect/firstOnClick", Effect());
        game.Do("tap 0 0", "wait 0.5");
        Assert.True(Game.Mgr.wordArtAction.gameObject.activeSelf);
        // The merge leaves 7 on the tapped tile, and columns 1 and 2 drop the tiles above by one.
        // For example, column 1 read bottom up changes from 6,2,1,3,2 to 2,1,3,2 plus a random
        // refill at the top, matched by the dot. Column 2 changes the same way, from 6,3,2,1,3 to
        // 3,2,1,3 plus a refill.
        Assert.Matches("^1 . . 1 2/2 2 3 2 3/3 3 1 3 1/1 1 2 1 2/7 2 3 2 3$", Game.Rows());
        Assert.Equal("Music/SoundEffect/efx_combine_1", Effect());
        // One merge lowers the merges-left count shown from 9 to 8. The new best, 7, is reported,
        // and updateGameAd gets seven letters.
        Assert.Equal("还差合成8次，即可获得道具。", game.Text("SoundTipsTitle"));
        Assert.True(game.Logged("UnityInstruct.umMergeNum(7)"));
        Assert.True(game.Logged("UnityInstruct.updateGameAd(D-L-N-K-J-M-W)"));
        game.Do("wait 0.5");
        Assert.Equal("已合成7！尝试合成8！", game.Find<TipsTitleAction>("TipsTitle").text.text);
        // The best is stored encrypted: the raw value differs from "7" but decrypts back to it.
        string saved = PlayerPrefs.GetString("PlayerMaxNumBtnNum");
        Assert.NotEqual("7", saved);
        Assert.Equal("7", EncryptionAndDecryption.MD5Decrypt(saved));
        Assert.True(Game.Mgr.canOnClick);
        // After 4.5 s more without a tap, the finger hint returns.
        game.Do("wait 4.5");
        Assert.True(game.Find<GameWindow>("GameWindow").fingerTip.activeSelf);
    }

    [Fact]
    public void AUniversalTileOnlySoundsNoMergerButJoinsTheGroupBesideIt()
    {
        using Game game = new Game(SixesBoard);
        game.Do("wait 1.1");
        // The 2 at (3,0) becomes a universal tile, drawn with the -1 sprite.
        Game.Mgr.CreateUniversalNumBtn(Game.Mgr.numObjArr[3, 0], false);
        game.Do("wait 3.1", "tap 3 0");
        Assert.Equal("Texture/NumBtnNum/-1", Tile(3, 0).img.sprite.name);
        Assert.Equal("Music/SoundEffect/noMerger", Effect());
        // Merging the 6s takes the universal tile along. The bottom row reads 7 2 3 1 3 because
        // columns 1 to 3 each drop the value from the row above, while column 4 keeps its 3.
        game.Do("tap 0 0", "tap 0 0", "wait 1");
        Assert.Matches("^7 2 3 1 3$", Game.Rows().Split('/')[4]);
    }

    [Fact]
    public void ASecondNewBestSoonAfterKeepsTheWordArtUpForItsFullTime()
    {
        using Game game = new Game(SixesBoard);
        game.Do("wait 1.1");
        WordArtAction art = Game.Mgr.wordArtAction;
        // ShowWordArt is called twice, 0.5 s apart. The art must still be up 0.5 s after the
        // second call and gone 0.9 s after it.
        art.ShowWordArt();
        game.Do("wait 0.5");
        art.ShowWordArt();
        game.Do("wait 0.5");
        Assert.True(art.gameObject.activeSelf);
        game.Do("wait 0.4");
        Assert.False(art.gameObject.activeSelf);
    }
}

public class NumberBoardEndTests
{
    /// <summary>One pair of 1s at the bottom left; after the merge no equal neighbours are left
    /// whatever the refill (1 to 3) at the top of column 1.</summary>
    public static readonly object[] LastPairBoard = Game.Board(
        "8 12 4 5 7",
        "7 11 13 6 8",
        "6 10 4 5 7",
        "5 9 13 6 8",
        "1 1 4 5 7");

    /// <summary>
    /// The window is looked up on each use, so it is found in whatever scene is current after a
    /// restart.
    /// </summary>
    static GameWindow Window { get { return GameObject.Find("GameWindow").GetComponent<GameWindow>(); } }

    static void Over(Game game)
    {
        // Waits past the start, merges the pair at the bottom left, then gives the game 5 s to
        // end.
        game.Do("wait 1.1", "tap 0 0", "tap 0 0", "wait 5");
    }

    [Fact]
    public void NoEqualNeighboursEndsTheGameWithTheBestTileAndTheReviveButton()
    {
        using Game game = new Game(LastPairBoard);
        // After the merge the bottom left holds 2, and column 1 reads 9,10,11,12 bottom up. A
        // refill of 1 to 3 at the top sits beside 8, 4 and 12, so no move is left. The game-over
        // window shows the best tile, 13.
        Over(game);
        Assert.True(Window.gameOverWindow.activeSelf);
        Assert.True(Window.reviveBtn.gameObject.activeSelf);
        Assert.Equal("Texture/NumBtnNum/13", Window.overNumBtnImg.sprite.name);
        Assert.True(game.Logged("UnityInstruct.CloseAd(4)"));
        Assert.False(RollInfo._Instance.gameObject.activeSelf);
        Assert.Equal("Music/SoundEffect/gameOver", MusicMgr._Instance.soundEffect.clip.name);
        // A user info reply followed by quit after game over stores an empty board, so the ended
        // game is not restored.
        game.Do("send AndroidStudioCallEvents RetrunPostUserInfo " + Game.UserInfo, "quit");
        Assert.Equal("", PlayerPrefs.GetString("LocalNumData"));
    }

    [Fact]
    public void ReviveRebuildsTheSameValuesInAscendingOrderOncePerGame()
    {
        using Game game = new Game(LastPairBoard);
        Over(game);
        // Cast on a two-dimensional array yields numArr[0,0], numArr[0,1] and so on, with y
        // changing fastest. Revive is therefore expected to lay the same values out in ascending
        // order up column 0, then column 1, and so on.
        int[] sorted = Game.Mgr.numArr.Cast<int>().OrderBy(n => n).ToArray();
        game.Do("send AndroidStudioCallEvents ReviveGame", "wait 1");
        Assert.Equal(sorted, Game.Mgr.numArr.Cast<int>());
        Assert.False(Window.gameOverWindow.activeSelf);
        Assert.True(Game.Mgr.canOnClick);
        // A second game over offers no revive button.
        game.Do("send GameMgr ShowGameOverWindow");
        Assert.False(Window.reviveBtn.gameObject.activeSelf);
        game.Do("quit");
        // After a restart from the saved board, revive is still used up. Only a new game, forced
        // here by clearing LocalNumData, allows it again.
        Host.Start(1);
        game.Do("wait 0.2");
        Assert.False(Game.Mgr.isCanRevive);
        PlayerPrefs.SetString("LocalNumData", "");
        Host.Start(1);
        game.Do("wait 1.1");
        Assert.True(Game.Mgr.isCanRevive);
    }

    [Fact]
    public void ReviveAfterA15RebuildsAllTwentyFiveValues()
    {
        using Game game = new Game(Game.Board("1 2 3 1 2", "2 3 1 2 3", "3 1 2 3 1", "1 2 3 1 1", "14 14 6 2 3"));
        // Merging the two 14s at the bottom left makes a 15. Revive still rebuilds all 25 tiles
        // with the same values, sorted.
        Over(game);
        int[] sorted = Game.Mgr.numArr.Cast<int>().OrderBy(n => n).ToArray();
        game.Do("send GameMgr ReviveGame", "wait 1");
        Assert.Equal(sorted, Game.Mgr.numArr.Cast<int>());
        Assert.Equal(25, Game.Mgr.numBtnRect.childCount);
    }

    [Fact]
    public void PlayAgainFromTheGameOverAndPauseWindowsDealsANewBoardWithAnInterstitial()
    {
        using Game game = new Game(LastPairBoard);
        Over(game);
        // Play again shows one interstitial and deals a fresh board with a best of 3 and nine
        // merges to go.
        game.Do("send GameWindow AgainGame", "wait 1");
        Assert.Equal(1, game.Count("UnityInstruct.ShowAd(1)"));
        Assert.False(Window.gameOverWindow.activeSelf);
        Assert.All(Game.Mgr.numArr.Cast<int>(), n => Assert.InRange(n, 1, 3));
        Assert.Equal("开始游戏！", game.Find<TipsTitleAction>("TipsTitle").text.text);
        Assert.Equal(3, Game.Mgr.maxNumBtnNum);
        Assert.Equal("还差合成9次，即可获得道具。", game.Text("SoundTipsTitle"));
        // The 10 s wait keeps the second interstitial outside the gap after the first. Play again
        // from the pause window also closes that window.
        game.Do("wait 10", "send GameWindow ShowStopWindow", "wait 0.5", "send GameWindow AgainGame", "wait 1");
        Assert.Equal(2, game.Count("UnityInstruct.ShowAd(1)"));
        Assert.False(Window.stopWindow.activeSelf);
    }

    [Fact]
    public void NinthMergeWithAMoveLeftGivesFireworksAndAPropRewardRequest()
    {
        // This ninth merge still leaves moves. It produces a burst of over 30 child objects on the
        // merged tile, postProbability(1), the sound counter reset to 0 and the ninth combine
        // sound. Clicks are held while the game waits for the reply.
        object[] prefs = Game.Board("1 2 3 1 2", "2 3 1 2 3", "3 1 2 3 1", "1 2 3 1 2", "6 6 6 2 3").Concat(new object[] { "LocalSoundNum", 8 }).ToArray();
        using Game game = new Game(prefs);
        game.Do("wait 1.1", "tap 0 0", "tap 0 0", "wait 0.4");
        Assert.True(Game.Mgr.numObjArr[0, 0].transform.childCount > 30);
        Assert.True(game.Logged("UnityInstruct.postProbability(1)"));
        Assert.Equal(0, Game.Mgr.soundNum);
        Assert.Equal("Music/SoundEffect/efx_combine_9", MusicMgr._Instance.soundEffect.clip.name);
        game.Do("wait 1");
        Assert.False(Game.Mgr.canOnClick);
    }

    [Fact]
    public void NinthMergeThatLeavesNoMoveGivesNoRewardButTheEnd()
    {
        using Game game = new Game(LastPairBoard.Concat(new object[] { "LocalSoundNum", 8 }).ToArray());
        // The same ninth merge on LastPairBoard ends the game, and no reward is requested.
        Over(game);
        Assert.False(game.Logged("postProbability"));
        Assert.True(Window.gameOverWindow.activeSelf);
    }

    [Fact]
    public void MakingA15EndsTheGameWithMovesLeft()
    {
        using Game game = new Game(Game.Board("1 2 3 1 2", "2 3 1 2 3", "3 1 2 3 1", "1 2 3 1 1", "14 14 6 2 3"));
        // The 15 ends the game even though equal neighbours are left, such as the pair of 1s at
        // the right end of the second row from the bottom.
        Over(game);
        Assert.Equal(15, Game.Mgr.numArr[0, 0]);
        Assert.True(Window.gameOverWindow.activeSelf);
        Assert.Equal("Texture/NumBtnNum/15", Window.overNumBtnImg.sprite.name);
    }

    [Fact]
    public void APairLeftOnlyInTheTopRowOrTheRightColumnIsStillAMove()
    {
        // In the first board the only pair is in the top row, and in the second it is in the right
        // column. The edge row and column still count as moves.
        foreach (object[] board in new[]
        {
            Game.Board("8 12 4 4 7", "7 11 13 6 8", "6 10 4 5 7", "5 9 13 6 8", "1 1 4 5 7"),
            Game.Board("8 12 4 5 8", "7 11 13 6 8", "6 10 4 5 7", "5 9 13 6 8", "1 1 4 5 7"),
        })
        {
            using Game game = new Game(board);
            Over(game);
            Assert.False(Window.gameOverWindow.activeSelf);
            Assert.True(Game.Mgr.canOnClick);
        }
    }
}

public class NumberBoardWindowTests
{
    /// <summary>
    /// Merging the three 9s makes a 10, the best that the pause and achievement windows then show.
    /// </summary>
    static readonly object[] NinesBoard = Game.Board("1 2 3 1 2", "2 3 1 2 3", "3 1 2 3 1", "1 2 3 1 2", "9 9 9 2 3");

    [Fact]
    public void PauseWindowShowsBothBestRecordsAndFlipsBetweenThem()
    {
        using Game game = new Game(NinesBoard.Concat(new object[] { "StarLevel", 3 }).ToArray());
        // StarLevel 3 supplies the record for the star game.
        game.Do("wait 1.1", "tap 0 0", "tap 0 0", "wait 1", "send GameWindow ShowStopWindow", "wait 0.3");
        StopWindowAchievementModel records = game.Find<StopWindowAchievementModel>("StopWindowAchievementModel");
        Assert.Equal("10", records.numberGameInfo.text);
        Assert.Equal("3", records.destroyStarGameInfo.text);
        Assert.True(game.Logged("UnityInstruct.CloseAd(4)"));
        Assert.False(records.leftBtn.activeSelf);
        Assert.True(records.rightBtn.activeSelf);
        // Button 1 slides the record strip to x -300 and swaps the arrows. Button 0 slides it to
        // 300.
        game.Do("send StopWindowAchievementModel BtnOnClickEvent 1", "wait 0.5");
        Assert.Equal(-300, records.range.transform.localPosition.x);
        Assert.True(records.leftBtn.activeSelf);
        Assert.False(records.rightBtn.activeSelf);
        game.Do("send StopWindowAchievementModel BtnOnClickEvent 0", "wait 0.5");
        Assert.Equal(300, records.range.transform.localPosition.x);
        game.Do("send GameWindow HideStopWindow", "wait 0.3");
        Assert.False(records.gameObject.activeInHierarchy);
        Assert.Equal(2, game.Count("UnityInstruct.ShowAd(4)"));
    }

    [Fact]
    public void MainWindowWithItsSetAndAchievementWindowsAndBackToTheBoard()
    {
        using Game game = new Game(NinesBoard);
        // Returning to the main window unloads the game scene and shows a type-2 ad. The
        // withdrawal button's coins come from the user info gold, 12345.
        game.Do("wait 1.1", "tap 0 0", "tap 0 0", "wait 1", "send GameWindow ReturnMainWindow", "wait 0.1");
        Assert.Null(GameObject.Find("GameWindow"));
        Assert.True(game.Logged("UnityInstruct.ShowAd(2)"));
        game.Do("send AndroidStudioCallEvents RetrunPostUserInfo " + Game.UserInfo, "wait 0.1");
        Assert.Equal("12,345", game.Text("WithdrawalBtnText"));

        // Each set-window button toggles its channel: the text, the sprite and the AudioSource
        // mute flag change together. A second press turns the music back on.
        game.Do("send MainWindow ShowSetWindow", "send SetWindow BgmBtnOnClickEvent", "send SetWindow EffectBtnOnClickEvent");
        Assert.Equal("音乐：关", game.Text("BgmBtnTxt"));
        Assert.Equal("Texture/Set/bgmClose", game.Find<Image>("BgmBtn").sprite.name);
        Assert.True(MusicMgr._Instance.bgm.mute);
        Assert.Equal("音效：关", game.Text("EffectBtnTxt"));
        Assert.True(MusicMgr._Instance.soundEffect.mute);
        game.Do("send SetWindow BgmBtnOnClickEvent");
        Assert.Equal("音乐：开", game.Text("BgmBtnTxt"));
        Assert.False(MusicMgr._Instance.bgm.mute);

        game.Do("send SetWindow Hide", "send MainWindow ShowAchievementWindow", "wait 0.3");
        // There are eight achievements. Entry 2 is the 10 just reached, shown complete with its
        // reward text. Entry 3, for 11, still has the -1 icon.
        Achievement[] entries = game.Find<AchievementWindow>("AchievementWindow").achievementList.ToArray();
        Assert.Equal(8, entries.Length);
        Assert.Equal("成就10", entries[2].text0.text);
        Assert.Equal("恭喜！你合到了10!\n奖励10", entries[2].text1.text);
        Assert.True(entries[2].isComplete.activeSelf);
        Assert.Equal("合到11", entries[3].text1.text);
        Assert.Equal("Texture/Achievement/Icon/-1", entries[3].icon.sprite.name);

        string rows = Game.Rows();
        // PlayGame returns to the same board instead of dealing a new one.
        game.Do("send GameMgr PlayGame", "wait 0.5");
        Assert.Null(GameObject.Find("MainWindow"));
        Assert.Equal(rows, Game.Rows());
    }

    [Fact]
    public void ReturningPlayersBoardIsSavedOnPauseAndQuitAndRestored()
    {
        using Game game = new Game(NinesBoard);
        // Until the user info reply arrives, a pause keeps the stored board as it was loaded,
        // although a merge has changed it. NinesBoard[3] is that saved string.
        game.Do("wait 1.1", "tap 0 0", "tap 0 0", "wait 1", "pause");
        Assert.Equal(NinesBoard[3], PlayerPrefs.GetString("LocalNumData"));
        // After the reply, a pause stores the current board, the best of 10, one counted merge and
        // the revive flag.
        game.Do("send AndroidStudioCallEvents RetrunPostUserInfo " + Game.UserInfo, "pause");
        string rows = Game.Rows();
        Assert.NotEqual(NinesBoard[3], PlayerPrefs.GetString("LocalNumData"));
        Assert.Equal(10, PlayerPrefs.GetInt("LocalMaxNum"));
        Assert.Equal(1, PlayerPrefs.GetInt("LocalSoundNum"));
        Assert.Equal("True", PlayerPrefs.GetString("PlayerCanRevive"));
        // The restart restores the board, the best and the merges-left count.
        Host.Start(1);
        game.Do("wait 1.1");
        Assert.Equal(rows, Game.Rows());
        Assert.Equal(10, Game.Mgr.maxNumBtnNum);
        Assert.Equal("还差合成8次，即可获得道具。", game.Text("SoundTipsTitle"));

        // Quitting a game that is still in play keeps its board stored.
        game.Do("send AndroidStudioCallEvents RetrunPostUserInfo " + Game.UserInfo, "quit");
        Assert.Equal(rows, Game.Rows());
        Assert.NotEqual("", PlayerPrefs.GetString("LocalNumData"));
    }
}
