/*
 * Drives the star-clearing mode through the Game harness. Each test builds a saved state with
 * Game.Stars (level, score, target and board rows) and switches to the mode with ChangeGameBtn. It
 * then taps stars with star commands, waits for the animations and reads DestroyStarGameMgr,
 * MusicMgr, PlayerPrefs and the native-call log. Boards are compared as Game.StarRows strings:
 * rows of ten cells joined by slashes, with dots for empty cells. Every Game is disposed at the
 * end of its test or loop pass.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StarBoardTests
{
    /// <summary>
    /// Shorthand for the star mode's singleton manager, read after each switch.
    /// </summary>
    static DestroyStarGameMgr Stars { get { return DestroyStarGameMgr._Instance; } }

    /// <summary>
    /// Builds the given number of empty rows, each ten dots ended by a slash, to prefix an expected
    /// board; Empty(8) stands for the eight cleared rows above the two rows that still hold stars.
    /// </summary>
    static string Empty(int rows) { return string.Concat(Enumerable.Repeat("........../", rows)); }

    /// <summary>Switches to the star game and lets it deal or restore its board.</summary>
    static void Switch(Game game) { game.Do("wait 1.1", "send ChangeGameBtn BtnOnClick", "wait 1"); }

    [Fact]
    public void SwitchingDealsAFreshStarGameOnceAndLaterSwitchesOnlyRearrange()
    {
        using Game game = new Game("NoviceGuidance", "False");
        // The first switch deals a fresh level 1 with target 2500: a hundred stars in three
        // colours, with the number game removed and the button sprite and video button moved for
        // the star mode.
        Switch(game);
        Assert.Equal(1, Game.Mgr.gameIndex);
        Assert.True(game.Logged("UnityInstruct.UmXXLClick()"));
        Assert.Null(GameObject.Find("NumberGame"));
        Assert.Equal("Texture/ChangeGame/number", game.Find<Image>("ChangeGameBtn").sprite.name);
        Assert.Equal(610, Game.Mgr.videoBtn.transform.localPosition.y);
        Assert.Equal("1", Stars.levelTxt.text);
        Assert.Equal("2500", Stars.targetScoreTxt.text);
        Assert.Equal(100, Stars.starsRange.childCount);
        Assert.Equal(3, Stars.starArr.Cast<int>().Distinct().Count());
        // Kept to prove that later switches back restore this exact board.
        string board = Game.StarRows();

        // Two clicks in one frame act as a single switch to the number game, and the button is
        // disabled right after; after 0.6 s the next click is accepted again.
        game.Do("send ChangeGameBtn BtnOnClick", "send ChangeGameBtn BtnOnClick");
        Assert.False(game.Find<Button>("ChangeGameBtn").interactable);
        game.Do("wait 0.6", "send ChangeGameBtn BtnOnClick", "wait 1");
        Assert.Equal(1, Game.Mgr.gameIndex);
        // UmNumClick is logged once, so only one of the two rapid clicks reached the number game.
        Assert.Equal(1, game.Count("UnityInstruct.UmNumClick()"));
        // Coming back keeps the same stars in the same places instead of dealing again.
        Assert.Equal(board, Game.StarRows());
        Assert.Equal(100, Stars.starsRange.childCount);
        game.Do("wait 0.6", "send ChangeGameBtn BtnOnClick", "wait 1");
        // Switching away again restores the number game with its own button sprite and video
        // button height.
        Assert.Equal(0, Game.Mgr.gameIndex);
        Assert.Equal("Texture/ChangeGame/destroyStar", game.Find<Image>("ChangeGameBtn").sprite.name);
        Assert.Equal(585, Game.Mgr.videoBtn.transform.localPosition.y);
        Assert.NotNull(GameObject.Find("NumberGame"));
    }

    [Fact]
    public void ClearingAGroupScoresFiveNSquaredWithFlyingScoreStarsThenStarsFallAndColumnsClose()
    {
        using Game game = new Game(Game.Stars(2, 100, 5700, "2.........", "1.3.......", "1122......"));
        // Returns to the main window, toggles the effects setting and starts play again; run once
        // it turns effects off, and run a second time it turns them back on.
        string[] effectSwitch = { "send GameWindow ReturnMainWindow", "send MainWindow ShowSetWindow", "send SetWindow EffectBtnOnClickEvent", "send SetWindow Hide", "send GameMgr PlayGame" };
        game.Do("wait 1.1");
        game.Do(effectSwitch);
        Switch(game);
        Assert.Equal("2", Stars.levelTxt.text);
        // Tapping this star clears nothing and plays noMerger on the shared sound source.
        game.Do("star 2 1");
        Assert.Equal("Music/SoundEffect/noMerger", MusicMgr._Instance.soundEffect.clip.name);
        game.Do("wait 0.1", "star 0 0", "wait 0.5");
        // Effects are off: MusicMgr holds only its Bgm and SoundEffect sources, no destroyStar one.
        Assert.Equal(2, MusicMgr._Instance.transform.childCount);
        // Clearing three stars scores 5·3² = 45, shown as score stars worth 5, 15 and 25, so 100 +
        // 45 = 145.
        Assert.Equal(new[] { "+15", "+25", "+5" }, Stars.addScoreStarsRange.GetComponentsText());
        Assert.Equal(145, Stars.score);
        // Stars above the cleared group fall and the emptied columns close up, leaving stars only
        // in the two last rows.
        Assert.Equal(Empty(8) + ".3......../222.......", Game.StarRows());
        // The score text lags the score until the flying score stars land; after another 1.5 s it
        // reads 145.
        Assert.Equal("100", Stars.scoreTxt.text);
        game.Do("wait 1.5");
        Assert.Equal("145", Stars.scoreTxt.text);
        Assert.Equal("(-350.0, -350.0, 0.0)", Stars.starObjArr[1, 1].transform.localPosition.ToString());
        // Taps are accepted again once the fall and the column shift have finished.
        Assert.True(Stars.canOnClick);
        game.Do(effectSwitch);
        game.Do("wait 1.1", "star 0 0", "wait 0.3");
        // Effects on again: the three cleared stars play on three sources of their own.
        Assert.Equal(5, MusicMgr._Instance.transform.childCount);
    }

    [Fact]
    public void GroupsOfTenAndTwelveShowTheirWordArtAndSoundOnTheirOwnSource()
    {
        // Each case pairs one row with a full row of ten 1s, so the tapped group holds n stars: 10
        // stars score 5·10² = 500 and 12 score 720, each with its own word-art sprite.
        foreach ((string row, int n, string art) in new[] { ("2.........", 10, "0"), ("11.2......", 12, "2") })
        {
            using Game game = new Game(Game.Stars(1, 0, 2500, row, "1111111111"));
            Switch(game);
            game.Do("star 3 1", "star 0 1", "star 0 0", "wait 0.1");
            Assert.Equal(5 * n * n, Stars.score);
            Assert.True(Stars.wordArt.gameObject.activeSelf);
            Assert.Equal("Texture/DestroyStar/WordArt/" + art, Stars.wordArt.sprite.name);
            Transform sources = MusicMgr._Instance.transform;
            // The clear_n sound plays on some child source of MusicMgr, while the shared
            // soundEffect source still holds the earlier noMerger clip.
            Assert.Contains(Enumerable.Range(0, sources.childCount), i => sources.GetChild(i).GetComponent<AudioSource>().clip?.name == "Music/SoundEffect/clear_" + n);
            Assert.Equal("Music/SoundEffect/noMerger", MusicMgr._Instance.soundEffect.clip.name);
        }
    }

    [Fact]
    public void ClearedBoardGivesSixteenHundredAndTheNextLevelWithItsRaisedTarget()
    {
        // Each tuple is level, starting score, target and the expected next target: 2500 rises to
        // 5700 after level 1, and 31300 rises to 34900 after level 10.
        foreach ((int level, int score, int target, int next) in new[] { (1, 1000, 2500, 5700), (10, 30000, 31300, 34900) })
        {
            using Game game = new Game(Game.Stars(level, score, target, "11........"));
            Switch(game);
            // Clearing the only pair empties the board, which shows a 1600 bonus in the word-art
            // text.
            game.Do("star 0 0", "wait 2.2");
            Assert.Equal("额外奖励 +1600", Stars.wordArtText.text);
            game.Do("wait 2");
            Assert.Equal(level + 1, Stars.level);
            Assert.Equal(next.ToString(), Stars.targetScoreTxt.text);
            Assert.Equal(level + 1, PlayerPrefs.GetInt("StarLevel"));
            Assert.True(game.Logged("UnityInstruct.UmXXLLevel(" + (level + 1) + ")"));
            Assert.True(game.Logged("UnityInstruct.postProbability(1)"));
            // 1620 is the pair's 5·2² = 20 plus the 1600 bonus, so at level 1 the score goes from
            // 1000 to 2620.
            Assert.Equal((score + 1620).ToString(), Stars.scoreTxt.text);
            // The next level deals a full board of a hundred stars.
            Assert.Equal(100, Stars.starArr.Cast<int>().Count(c => c > 0));
        }
    }

    [Fact]
    public void StarsLeftGiveFiveEachAndBelowTheTargetTheGameOverWindowThenLevelOneAgain()
    {
        using Game game = new Game(Game.Stars(3, 1000, 8900, "11..2....."));
        Switch(game);
        game.Do("star 0 0", "wait 2.2");
        Assert.Equal("Texture/DestroyStar/WordArt/5", Stars.wordArt.sprite.name);
        game.Do("wait 2");
        GameWindow window = game.Find<GameWindow>("GameWindow");
        Assert.True(window.gameOverWindow.activeSelf);
        // The game-over window shows the reached level 3 and offers no revive.
        Assert.Equal("3", window.maxLevel.GetComponent<Text>().text);
        Assert.False(window.reviveBtn.gameObject.activeSelf);
        Assert.Equal(1025, Stars.score);
        // Back from the background with the window up: the level does not end a second time.
        game.Do("pause", "resume", "wait 4");
        Assert.Equal(1025, Stars.score);
        // AgainGame restarts at level 1 with target 2500, a score of 0 and a fresh full board.
        game.Do("send GameWindow AgainGame", "wait 1");
        Assert.Equal("1", Stars.levelTxt.text);
        Assert.Equal("2500", Stars.targetScoreTxt.text);
        Assert.Equal("0", Stars.scoreTxt.text);
        Assert.Equal(100, Stars.starArr.Cast<int>().Count(c => c > 0));
    }

    [Fact]
    public void StarBoardIsSavedOnPauseAndQuitOnlyWhileShownAndReadBackByPlayGame()
    {
        object[] saved = Game.Stars(4, 300, 12100, "3.........", "21........", "2213......");
        using Game game = new Game(saved);
        game.Do("wait 1.1", "pause");
        // Pausing while the number game is shown leaves the saved star board as it was written.
        Assert.Equal(saved[3], PlayerPrefs.GetString("StarArrData"));
        Switch(game);
        // Clearing the three-star group adds 45, so the pause saves a score of 345 and the
        // collapsed board.
        game.Do("star 0 0", "wait 2.5", "pause");
        string rows = Game.StarRows();
        Assert.Equal(Empty(9) + "3113......", rows);
        Assert.Equal(345, PlayerPrefs.GetInt("StarScore"));
        Assert.Equal(12100, PlayerPrefs.GetInt("StarTargetScore"));
        // After quitting and restarting the host, switching reads the board, score and level back
        // from PlayerPrefs.
        game.Do("resume", "quit");
        Host.Start(1);
        Switch(game);
        Assert.Equal(rows, Game.StarRows());
        Assert.Equal("345", Stars.scoreTxt.text);
        Assert.Equal("4", Stars.levelTxt.text);
    }
}

static class ScoreStars
{
    /// <summary>The texts of the active score stars under a range, sorted.</summary>
    public static string[] GetComponentsText(this Transform range)
    {
        // Only active score stars count, and sorting makes the result independent of their child
        // order.
        return Enumerable.Range(0, range.childCount).Select(range.GetChild).Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<AddScoreStar>().addScoreTxt.text).OrderBy(s => s).ToArray();
    }
}
