// Stand-in for BepInEx, the plug-in loader: the base class and the attributes it reads.
using System;

namespace BepInEx;

public class BaseUnityPlugin
{
}

[AttributeUsage(AttributeTargets.Class)]
public class BepInPlugin(string guid, string name, string version) : Attribute
{
    public string GUID = guid;
    public string Name = name;
    public string Version = version;
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class BepInDependency(string guid, BepInDependency.DependencyFlags flags) : Attribute
{
    /// <summary>
    /// BepInEx also defines SoftDependency; only HardDependency exists here.
    /// </summary>
    public enum DependencyFlags { HardDependency }

    public string DependencyGUID = guid;
    public DependencyFlags Flags = flags;
}
