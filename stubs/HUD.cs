// Stand-in for Rain World's HUD: the HUD, its text prompt and subregion tracker, only the members the plug-in uses.
using System.Collections.Generic;

namespace HUD;

public class HUD
{
    public RainWorld rainWorld;
    public IOwnerOfHUD owner;
    public FoodMeter foodMeter;
    public List<SoundID> playedSounds = new();

    /// <summary>
    /// Only records the sound in playedSounds; nothing is played, unlike the game's HUD.
    /// </summary>
    public void PlaySound(SoundID soundID) => playedSounds.Add(soundID);
}

public class FoodMeter
{
    public float fade;
}

public class TextPrompt
{
    public enum InfoID { Nothing, Message, Paused, GameOver, CyclesTickUp }

    public class Message
    {
        public string text;
        public int wait;
        public int time;
        public bool hideHud;
        public bool darken;
        public bool fadeOut;
    }

    public class SymbolsMessage : Message
    {
    }

    public class Symbol
    {
        public void Update()
        {
        }
    }

    public HUD hud;
    public FLabel label = new();
    public SubregionTracker subregionTracker;
    public List<Message> messages = new();
    public List<Symbol> symbols = new();
    public string messageString;
    public string gameOverString;
    public InfoID currentlyShowing;
    public float show, lastShow, pauseModeHeight, lastPauseModeHeight, sin, lastSin, foodVisibleMode, lastFoodVisibleMode;
    public bool pausedMode, pausedWarningText, gameOverMode, playGameOverSound, lastAnyKey;
    public bool[] defaultMapControls;
    public int restartNotAllowed;
    public int cycleTick = -1;
    public Grasp dependentOnGrasp;
    public Options.ControlSetup.Preset lastControllerType;

    public void AddMessage(string text, int wait, int time, bool hideHud, bool darken)
    {
        messages.Add(new Message { text = text, wait = wait, time = time, hideHud = hideHud, darken = darken });
        if (messages.Count == 1)
        {
            InitNextMessage();
        }
    }

    public void InitNextMessage() => messageString = messages[0].text;

    public void UpdateGameOverString(Options.ControlSetup.Preset preset) => gameOverString = "Game Over - Press " + (preset == Options.ControlSetup.Preset.Keyboard ? "any key" : "any button") + " to continue";

    /// <summary>
    /// The orig body is empty, unlike the game's TextPrompt.Update, so any prompt change here comes
    /// from a hooked handler.
    /// </summary>
    public void Update() => On.HUD.TextPrompt.Run(self => { }, this);
}

public class SubregionTracker
{
    public TextPrompt textPrompt;
    public bool DEVBOOL;
    public bool showCycleNumber = true;
    public int lastShownRegion, lastRegion, counter;

    public void Update() => On.HUD.SubregionTracker.Run(self => { }, this);
}
