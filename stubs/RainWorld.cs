// Stand-in for Rain World's own types outside a namespace: only the members the plug-in uses.
using System;
using System.Collections.Generic;

public class ExtEnum(string value)
{
    public readonly string value = value;

    public static bool operator ==(ExtEnum a, ExtEnum b) => a?.value == b?.value;
    public static bool operator !=(ExtEnum a, ExtEnum b) => !(a == b);
    public override bool Equals(object obj) => obj is ExtEnum other && other.value == value;
    public override int GetHashCode() => value.GetHashCode();
}

public class Configurable<T>
{
    public T Value;
}

public class RainWorld
{
    public InGameTranslator inGameTranslator;
    public Options options;
    public ProcessManager processManager;
    public bool ExpeditionMode;
    public bool modsInitialized;

    public void OnModsInit() => On.RainWorld.Run(self => self.modsInitialized = true, this);
}

public class InGameTranslator
{
    /// <summary>
    /// register is ignored; in the game, true adds the value to the enum's registered entries.
    /// </summary>
    public class LanguageID(string value, bool register) : ExtEnum(value);

    public LanguageID currentLanguage;

    /// <summary>
    /// Returns the text unchanged; the game's translator looks it up for the current language.
    /// </summary>
    public string Translate(string s) => s;
}

public class Options
{
    public class ControlSetup
    {
        public enum Preset { None, Keyboard, Gamepad }

        public bool gamePad;
        public bool[] buttons = new bool[12];

        /// <summary>
        /// Reads a settable array rather than live input, as CheckPauseButton below also does.
        /// </summary>
        public bool GetButton(int button) => buttons[button];
        public Preset GetActivePreset() => gamePad ? Preset.Gamepad : Preset.Keyboard;
    }

    public ControlSetup[] controls;
    public bool validation;
}

public static class RWInput
{
    public static bool[] pauseButtons = new bool[4];

    public static bool CheckPauseButton(int playerNumber) => pauseButtons[playerNumber];
}

public static class ModManager
{
    public static bool MMF, MSC, CoopAvailable, Expedition;
}

public enum SoundID { HUD_Game_Over_Prompt }

public class ProcessManager
{
    public class MenuSetup
    {
        public enum StoryGameInitCondition { Load, Dev }

        public StoryGameInitCondition startGameCondition;
    }

    public RainWorld rainWorld;
    public MenuSetup menuSetup = new();
    public object currentMainLoop;
}

public class RainWorldGame
{
    public ProcessManager manager;
    public GameSession session;
    public List<AbstractCreature> AlivePlayers = new();
    public object pauseMenu;
    public bool wentToDeathScreen;

    public StoryGameSession GetStorySession => session as StoryGameSession;
    public bool IsStorySession => session is StoryGameSession;

    /// <summary>
    /// Only sets a flag; the game switches to the death screen process.
    /// </summary>
    public void GoToDeathScreen() => wentToDeathScreen = true;
}

public class GameSession
{
}

public class StoryGameSession : GameSession
{
    public SaveState saveState;

    public bool RedIsOutOfCycles => saveState.saveStateNumber == SlugcatStats.Name.Red && RedsIllness.RedsCycles(saveState.redExtraCycles) - saveState.cycleNumber <= 0;
}

public class SaveState
{
    public class DeathPersistentSaveData
    {
        public int karma;
    }

    public SlugcatStats.Name saveStateNumber;
    public int cycleNumber;
    public bool redExtraCycles;
    public DeathPersistentSaveData deathPersistentSaveData = new();
}

public class SlugcatStats
{
    public class Name(string value) : ExtEnum(value)
    {
        public static readonly Name Red = new("Red");
    }
}

public static class RedsIllness
{
    public static int RedsCycles(bool extraCycles) => extraCycles ? 24 : 19;
}

public interface IOwnerOfHUD
{
    bool RevealMap { get; }
}

public class Player : IOwnerOfHUD
{
    public AbstractCreature abstractCreature;
    public Room room;
    public bool dead;

    public bool RevealMap { get; set; }
}

public class AbstractCreature
{
    public World world;
}

public class Grasp
{
    public bool discontinued;
}

public class World
{
    public RainWorldGame game;
    public Region region;
    public bool singleRoomWorld;
}

public class Room
{
    public RainWorldGame game;
    public World world;
    public AbstractRoom abstractRoom;
}

public class AbstractRoom
{
    public string subregionName;
}

public class Region
{
    static readonly Dictionary<string, string> fullNames = new()
    {
        ["SU"] = "Outskirts", ["HI"] = "Industrial Complex", ["DS"] = "Drainage System", ["GW"] = "Garbage Wastes",
        ["SH"] = "Shaded Citadel", ["SL"] = "Shoreline", ["CC"] = "Chimney Canopy", ["SI"] = "Sky Islands",
        ["LF"] = "Farm Arrays", ["SB"] = "Subterranean", ["UW"] = "The Exterior", ["SS"] = "Five Pebbles",
    };

    public string name;
    public List<string> subRegions = new();
    public List<string> altSubRegions = new();

    /// <summary>
    /// slugcat is ignored and names come from a fixed table; the game reads them from region data
    /// files.
    /// </summary>
    public static string GetRegionFullName(string acronym, SlugcatStats.Name slugcat) => fullNames.TryGetValue(acronym, out string fullName) ? fullName : "";
}

public static class SpeedRunTimer
{
    public class CampaignTimeTracker
    {
        public double TotalFreeTime;
        public double TotalFixedTime;

        public TimeSpan TotalFreeTimeSpan => TimeSpan.FromSeconds(TotalFreeTime);

        public void LoadOldTimings(int gameTimeAlive, int gameTimeDead) => TotalFreeTime = TotalFixedTime = gameTimeAlive + gameTimeDead;
    }

    public static Dictionary<SlugcatStats.Name, CampaignTimeTracker> trackers = new();

    public static CampaignTimeTracker GetCampaignTimeTracker(SlugcatStats.Name slugcat) => trackers.TryGetValue(slugcat, out CampaignTimeTracker tracker) ? tracker : null;
}

public class FLabel
{
    public string text = "";
}
