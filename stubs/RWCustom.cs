// Stand-in for Rain World's RWCustom.Custom helpers that the plug-in calls.
using System;

namespace RWCustom;

public static class Custom
{
    public static RainWorld rainWorld;

    public static float LerpAndTick(float from, float to, float lerp, float tick)
    {
        // lerp is unclamped here, whereas the game's Mathf.Lerp clamps it to 0..1.
        float lerped = from + (to - from) * lerp;
        return lerped < to ? Math.Min(lerped + tick, to) : Math.Max(lerped - tick, to);
    }

    public static float LerpMap(float val, float fromA, float fromB, float toA, float toB) => toA + (toB - toA) * Math.Min(1f, Math.Max(0f, (val - fromA) / (fromB - fromA)));

    public static int IntClamp(int val, int inclMin, int inclMax) => Math.Min(inclMax, Math.Max(inclMin, val));

    public static string GetIGTFormat(TimeSpan timeSpan, bool includeMilliseconds)
    {
        string time = $"{(int)timeSpan.TotalHours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
        return includeMilliseconds ? time + "." + timeSpan.Milliseconds.ToString("D3") : time;
    }
}
