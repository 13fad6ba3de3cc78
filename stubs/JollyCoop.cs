// Stand-in for Rain World's JollyCoop log.
using System;

namespace JollyCoop;

public static class JollyCustom
{
    public static void Log(string logText) => Console.WriteLine(logText);
}
