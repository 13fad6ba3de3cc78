// Stand-in for UnityEngine: the math helpers the plug-in calls.
using System;

namespace UnityEngine;

public static class Mathf
{
    public static float Min(float a, float b) => Math.Min(a, b);
    public static float Max(float a, float b) => Math.Max(a, b);
}
