// The example host: does BepInEx's part (load the plug-in) and Rain World's part (build the screens) through the stand-in in stubs/.
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using HUD;
using HUD.Map;
using Menu;
using RWCustom;

// Only the linguinni GUID counts as already loaded, so a plug-in whose hard dependencies are all
// that GUID gets its OnEnable run; each printed line reports one plug-in type.
foreach (string line in Host.Load(typeof(ToaqWorld.ToaqWorld).Assembly, "teldarel.linguinni"))
{
    Console.WriteLine(line);
}

// Arguments are language, slugcat, cycle, shelter and subregion, in that order; fewer than five,
// or a cycle that is not an integer, throws here.
Scene scene = new(args[0], args[1], int.Parse(args[2]), args[3], args[4]);
Console.WriteLine("continue page: " + scene.ContinuePage().regionLabel.text);
scene.cycleLabel.UpdateCycleText();
Console.WriteLine($"map cycle label: {scene.cycleLabel.label.text} (red {scene.cycleLabel.red})");
// Frames drives only prompt.Update; the tests see the subregion prompt appear on the 82nd frame,
// so 100 frames leave room.
scene.Frames(100);
Console.WriteLine("subregion prompt: " + scene.prompt.label.text);
scene.prompt.pausedMode = scene.prompt.pausedWarningText = true;
scene.game.pauseMenu = new object();
scene.Frames(60);
Console.WriteLine("pause: " + scene.prompt.label.text);
scene.prompt.gameOverMode = true;
scene.Frames(60);
Console.WriteLine("game over: " + scene.prompt.label.text);
// Button 5 of player 0's only control setup is pressed after the game-over frames, and the output
// shows whether one more prompt update reached GoToDeathScreen.
scene.rainWorld.options.controls[0].buttons[5] = true;
scene.Frames(1);
Console.WriteLine("button press went to the death screen: " + scene.game.wentToDeathScreen);

public static class Host
{
    /// <summary>
    /// Returns one line per type carrying BepInPlugin and skips types without it; called with no
    /// GUIDs, every hard dependency counts as missing.
    /// </summary>
    public static string[] Load(Assembly assembly, params string[] loadedGuids) => assembly.GetTypes().Where(type => type.IsDefined(typeof(BepInPlugin))).Select(type => LoadPlugin(type, loadedGuids)).ToArray();

    static string LoadPlugin(Type type, string[] loadedGuids)
    {
        BepInPlugin plugin = type.GetCustomAttribute<BepInPlugin>();
        string[] missing = type.GetCustomAttributes<BepInDependency>().Where(dependency => dependency.Flags == BepInDependency.DependencyFlags.HardDependency && !loadedGuids.Contains(dependency.DependencyGUID)).Select(dependency => dependency.DependencyGUID).ToArray();
        if (missing.Length > 0)
        {
            return $"not loaded {plugin.GUID}: missing {string.Join(", ", missing)}";
        }

        // Needs a public parameterless constructor and a single public OnEnable with no
        // parameters; without that method GetMethod yields null and Invoke throws, and an
        // exception inside OnEnable arrives wrapped in TargetInvocationException.
        type.GetMethod("OnEnable").Invoke(Activator.CreateInstance(type), null);
        return $"loaded {plugin.GUID} {plugin.Name} {plugin.Version}";
    }
}

public class Scene
{
    public RainWorld rainWorld;
    public SlugcatStats.Name name;
    public SlugcatSelectMenu menu;
    public RainWorldGame game;
    public Region region;
    public CycleLabel cycleLabel;
    public TextPrompt prompt;

    public Scene(string language, string slugcat, int cycle, string shelter, string subregion)
    {
        // ModManager flags are static, so each new Scene resets them; a change to MMF lasts for
        // every later read until the next Scene or an explicit reset.
        ModManager.MMF = true;
        ModManager.MSC = ModManager.CoopAvailable = ModManager.Expedition = false;
        rainWorld = new RainWorld { inGameTranslator = new InGameTranslator { currentLanguage = new(language, false) }, options = new Options { controls = [new Options.ControlSetup()] }, processManager = new ProcessManager() };
        rainWorld.processManager.rainWorld = Custom.rainWorld = rainWorld;
        // Runs through the OnModsInit hook event, so a handler subscribed in a plug-in's OnEnable
        // takes part only if Host.Load came first.
        rainWorld.OnModsInit();

        name = new SlugcatStats.Name(slugcat);
        // Trackers are a static dictionary keyed by slugcat name and overwritten by each Scene;
        // 4321.5 s is 1 h 12 min 1.5 s, which the continue page shows as 01:12:01.
        SpeedRunTimer.trackers[name] = new SpeedRunTimer.CampaignTimeTracker { TotalFreeTime = 4321.5, TotalFixedTime = 4321.5 };
        menu = new SlugcatSelectMenu { manager = rainWorld.processManager };
        menu.saveGameData[name] = new SlugcatSelectMenu.SaveGameData { shelterName = shelter, cycle = cycle };

        game = new RainWorldGame { manager = rainWorld.processManager, session = new StoryGameSession { saveState = new SaveState { saveStateNumber = name, cycleNumber = cycle } } };
        rainWorld.processManager.currentMainLoop = game;
        rainWorld.processManager.menuSetup.startGameCondition = ProcessManager.MenuSetup.StoryGameInitCondition.Load;
        // The region acronym is the shelter's first two characters: SU_S01 gives SU, whose full
        // name is Outskirts; a one-character shelter gives itself, and an unknown acronym gets an
        // empty full name.
        string acronym = shelter[..Math.Min(2, shelter.Length)];
        region = new Region { name = acronym, subRegions = { Region.GetRegionFullName(acronym, name), subregion } };
        World world = new() { game = game, region = region };
        Player player = new() { abstractCreature = new AbstractCreature { world = world }, room = new Room { game = game, world = world, abstractRoom = new AbstractRoom { subregionName = subregion } } };

        HUD.HUD hud = new() { rainWorld = rainWorld, owner = player, foodMeter = new FoodMeter() };
        cycleLabel = new CycleLabel { owner = new Map { hud = hud } };
        prompt = new TextPrompt { hud = hud, defaultMapControls = new bool[1] };
        prompt.subregionTracker = new SubregionTracker { textPrompt = prompt };
    }

    /// <summary>
    /// Builds a new page on every call, so the constructor hook reruns and sees the current save
    /// data, tracker and flags.
    /// </summary>
    public SlugcatSelectMenu.SlugcatPageContinue ContinuePage() => new(menu, null, 0, name);

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            prompt.Update();
        }
    }
}
