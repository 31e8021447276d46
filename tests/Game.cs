using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game as the host starts it, from clean PlayerPrefs (no file), with every logged
/// line kept; an exception logged anywhere fails the test.</summary>
public sealed class Game : IDisposable
{
    public readonly List<string> Log = new List<string>();

    /// <summary>prefs: key/value pairs saved before the start (int values as int).</summary>
    public Game(params object[] prefs)
    {
        PlayerPrefs.path = null;
        PlayerPrefs.DeleteAll();
        for (int i = 0; i < prefs.Length; i += 2)
        {
            if (prefs[i + 1] is int n) PlayerPrefs.SetInt((string)prefs[i], n);
            else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
        }
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.logMessageReceived += Record;
        Host.Start(1);
    }

    /// <summary>A returning player's saved number board, rows from top (y 4) to bottom (y 0).</summary>
    public static object[] Board(params string[] rows)
    {
        int[][] cells = rows.Select(r => r.Split(' ').Select(int.Parse).ToArray()).ToArray();
        string data = string.Join(",", Enumerable.Range(0, 25).Select(i => cells[4 - i % 5][i / 5]));
        return new object[] { "NoviceGuidance", "False", "LocalNumData", data, "LocalMaxNum", cells.Max(r => r.Max()) };
    }

    /// <summary>A saved star board, rows from top (y 9) to bottom, '.' for no star; missing rows
    /// are empty.</summary>
    public static object[] Stars(int level, int score, int target, params string[] rows)
    {
        rows = Enumerable.Repeat("..........", 10 - rows.Length).Concat(rows).ToArray();
        string data = string.Join(",", Enumerable.Range(0, 100).Select(i => rows[9 - i % 10][i / 10] == '.' ? "-1" : rows[9 - i % 10][i / 10].ToString()));
        return new object[] { "NoviceGuidance", "False", "StarArrData", data, "StarLevel", level, "StarScore", score, "StarTargetScore", target };
    }

    /// <summary>The star board's colours, rows from top (y 9) to bottom, '.' for no star.</summary>
    public static string StarRows()
    {
        int[,] stars = DestroyStarGameMgr._Instance.starArr;
        return string.Join("/", Enumerable.Range(0, 10).Select(r => string.Concat(Enumerable.Range(0, 10).Select(x => stars[x, 9 - r] < 0 ? "." : stars[x, 9 - r].ToString()))));
    }

    /// <summary>The server's user info as the Android layer hands it back.</summary>
    public const string UserInfo = "{\"status\":200,\"result\":{\"id\":7,\"uname\":\"小明\",\"pic\":\"p.png\",\"gold\":12345,"
        + "\"withdraw_rule\":[{\"id\":1,\"money\":0.3,\"continue_login\":8},{\"id\":3,\"money\":5,\"continue_login\":12}],"
        + "\"isOldUser\":true,\"signed_finish\":false,\"is_signed\":0,"
        + "\"daily_gold\":[{\"gold\":1,\"finish\":true},{\"gold\":2,\"finish\":true},{\"gold\":3,\"finish\":false}]}}";

    void Record(string condition, string stackTrace, LogType type)
    {
        Log.Add(condition);
        if (type == LogType.Exception) throw new Xunit.Sdk.XunitException(condition + "\n" + stackTrace);
    }

    public void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
    }

    public bool Logged(string text) { return Log.Any(l => l.Contains(text)); }

    public int Count(string text) { return Log.Count(l => l.Contains(text)); }

    public T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    public string Text(string name) { return Find<UnityEngine.UI.Text>(name).text; }

    public static GameMgr Mgr { get { return GameMgr._Instance; } }

    /// <summary>The board's values, rows from top (y 4) to bottom (y 0).</summary>
    public static string Rows()
    {
        return string.Join("/", Enumerable.Range(0, 5).Select(r => string.Join(" ", Enumerable.Range(0, 5).Select(x => Mgr.numArr[x, 4 - r]))));
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
    }
}
