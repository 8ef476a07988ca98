// Stands in for the phone's Android side (SMS coin purchases, SMS score registration, SMS campaign,
// score table, cash polling). Being a billing service, it answers unpaid: polls give nothing unless a test queued a value.
using System;
using System.Collections.Generic;

public static class AndSide
{
    public static readonly List<string> Requests = new List<string>();
    static int queuedCashes;
    static string queuedScoresText = "";

    static void Ask(string line) { Console.WriteLine("AndSide: " + line); Requests.Add(line); }

    public static void RegisterCamp() => Ask("RegisterCamp");
    public static void GetScores() => Ask("GetScores");
    public static void Register(string payload) => Ask("Register " + payload);
    public static void Buy(string code, int count) => Ask("Buy code=" + code + " count=" + count);

    public static int GetCashes() { int c = queuedCashes; queuedCashes = 0; return c; }
    public static string GetScoresText() { string t = queuedScoresText; queuedScoresText = ""; return t; }

    public static void QueueCashes(int units) => queuedCashes = units;
    public static void QueueScoresText(string text) => queuedScoresText = text ?? "";
    public static void Reset() { Requests.Clear(); queuedCashes = 0; queuedScoresText = ""; }
}
