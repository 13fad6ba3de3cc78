// Stand-in for MonoMod HookGen's On.* events: each hooked game method runs through its event, with its own body as orig.
namespace On;

public static class RainWorld
{
    public delegate void orig_OnModsInit(global::RainWorld self);
    public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
    public static event hook_OnModsInit OnModsInit;

    /// <summary>
    /// With several handlers the multicast event calls each one with this bare body as orig,
    /// whereas HookGen chains them so each orig leads to the next handler; with none, the body runs
    /// directly, as in HookGen.
    /// </summary>
    internal static void Run(orig_OnModsInit body, global::RainWorld self) => (OnModsInit ?? ((orig, s) => orig(s)))(body, self);
}

public static class HUD
{
    public static class Map
    {
        public static class CycleLabel
        {
            public delegate void orig_UpdateCycleText(global::HUD.Map.CycleLabel self);
            public delegate void hook_UpdateCycleText(orig_UpdateCycleText orig, global::HUD.Map.CycleLabel self);
            public static event hook_UpdateCycleText UpdateCycleText;

            internal static void Run(orig_UpdateCycleText body, global::HUD.Map.CycleLabel self) => (UpdateCycleText ?? ((orig, s) => orig(s)))(body, self);
        }
    }

    public static class TextPrompt
    {
        public delegate void orig_Update(global::HUD.TextPrompt self);
        public delegate void hook_Update(orig_Update orig, global::HUD.TextPrompt self);
        public static event hook_Update Update;

        internal static void Run(orig_Update body, global::HUD.TextPrompt self) => (Update ?? ((orig, s) => orig(s)))(body, self);
    }

    public static class SubregionTracker
    {
        public delegate void orig_Update(global::HUD.SubregionTracker self);
        public delegate void hook_Update(orig_Update orig, global::HUD.SubregionTracker self);
        public static event hook_Update Update;

        internal static void Run(orig_Update body, global::HUD.SubregionTracker self) => (Update ?? ((orig, s) => orig(s)))(body, self);
    }
}

public static class Menu
{
    public static class SlugcatSelectMenu
    {
        public static class SlugcatPageContinue
        {
            public delegate void orig_ctor(global::Menu.SlugcatSelectMenu.SlugcatPageContinue self, global::Menu.Menu menu, global::Menu.MenuObject owner, int pageIndex, global::SlugcatStats.Name slugcatNumber);
            public delegate void hook_ctor(orig_ctor orig, global::Menu.SlugcatSelectMenu.SlugcatPageContinue self, global::Menu.Menu menu, global::Menu.MenuObject owner, int pageIndex, global::SlugcatStats.Name slugcatNumber);
            public static event hook_ctor ctor;

            internal static void Run(orig_ctor body, global::Menu.SlugcatSelectMenu.SlugcatPageContinue self, global::Menu.Menu menu, global::Menu.MenuObject owner, int pageIndex, global::SlugcatStats.Name slugcatNumber) => (ctor ?? ((orig, s, m, o, p, n) => orig(s, m, o, p, n)))(body, self, menu, owner, pageIndex, slugcatNumber);
        }
    }
}
