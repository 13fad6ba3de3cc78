/*
 * Drives the plug-in through the example host's Scene and checks what the hooked game code shows:
 * loading, the continue page line, the map cycle label, the subregion prompt, and the text
 * prompt's messages, pause text, game over and cycle count-up, plus that English stays untouched.
 * The static constructor loads the plug-in once with its dependency present, so OnEnable has run
 * before any test. Tests run one at a time, which matters because Scene and the stubs share static
 * state: ModManager flags, Custom.rainWorld and SpeedRunTimer.trackers.
 */
using HUD;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ToaqWorld.Tests;

public class PluginTests
{
    static readonly string[] loaded;

    static PluginTests()
    {
        loaded = Host.Load(typeof(ToaqWorld).Assembly, "teldarel.linguinni");
    }

    static Scene Toaq(string slugcat = "Survivor", int cycle = 5) => new("Toaq", slugcat, cycle, "SU_S01", "Drainage");

    [Fact]
    public void LoadsOnlyBesideLinguinniAndPassesModsInitOn()
    {
        // With no GUIDs the hard dependency is missing, so OnEnable is not called a second time.
        Assert.Equal(["not loaded teldarel.toaqworld: missing teldarel.linguinni"], Host.Load(typeof(ToaqWorld).Assembly));
        Assert.Equal(["loaded teldarel.toaqworld Toaq World 0.0.1"], loaded);
        // True only if the plug-in's OnModsInit handler passes the call on to orig.
        Assert.True(Toaq().rainWorld.modsInitialized);
    }

    [Fact]
    public void OtherLanguagesAreLeftToTheGame()
    {
        // English leaves every output at the stub's defaults: empty texts, red 0 and a tracker
        // counter of 0.
        Scene scene = new("English", "Red", 19, "SU_S01", "Drainage");
        scene.cycleLabel.UpdateCycleText();
        scene.prompt.AddMessage("Hello", 0, 40, false, false);
        scene.Frames(100);
        Assert.Equal("", scene.ContinuePage().regionLabel.text);
        Assert.Equal(("", 0), (scene.cycleLabel.label.text, scene.cycleLabel.red));
        Assert.Equal("", scene.prompt.label.text);
        Assert.Equal(0, scene.prompt.subregionTracker.counter);
    }

    [Fact]
    public void ContinuePageShowsRegionCycleAndSpeedrunTime()
    {
        Assert.Equal("Outskirts - Cycle Ko-5 (01:12:01)", Toaq().ContinuePage().regionLabel.text);
        // Red at cycle 3 shows 19 - 3 = 16 cycles left; 4321.5 s shows as 01:12:01.
        Assert.Equal("Outskirts - Cycle Ko-16 (01:12:01)", Toaq("Red", 3).ContinuePage().regionLabel.text);
    }

    [Fact]
    public void ContinuePageSpeedrunTimeFollowsTrackerAndMmf()
    {
        Scene scene = Toaq();
        // With TotalFixedTime 0 the shown time is the save's 3000 + 600 = 3600 s, and validation
        // adds milliseconds: 01:00:00.000.
        SpeedRunTimer.trackers[scene.name].TotalFixedTime = 0;
        scene.menu.saveGameData[scene.name].gameTimeAlive = 3000;
        scene.menu.saveGameData[scene.name].gameTimeDead = 600;
        scene.rainWorld.options.validation = true;
        Assert.Equal("Outskirts - Cycle Ko-5 (01:00:00.000)", scene.ContinuePage().regionLabel.text);
        // MMF off or no tracker drops the time; MMF is static, so it is set back before the next
        // check.
        ModManager.MMF = false;
        Assert.Equal("Outskirts - Cycle Ko-5", scene.ContinuePage().regionLabel.text);
        ModManager.MMF = true;
        SpeedRunTimer.trackers.Remove(scene.name);
        Assert.Equal("Outskirts - Cycle Ko-5", scene.ContinuePage().regionLabel.text);
    }

    [Fact]
    public void ContinuePageOfUnknownRegionIsEmpty()
    {
        // The unknown acronym XX, a one-letter shelter and a null shelter name all give an empty
        // label without throwing.
        Assert.Equal("", new Scene("Toaq", "Survivor", 5, "XX_S01", "Drainage").ContinuePage().regionLabel.text);
        Scene scene = new("Toaq", "Survivor", 5, "S", "Drainage");
        Assert.Equal("", scene.ContinuePage().regionLabel.text);
        scene.menu.saveGameData[scene.name].shelterName = null;
        Assert.Equal("", scene.ContinuePage().regionLabel.text);
    }

    [Fact]
    public void MapCycleLabelShowsCycle()
    {
        Scene scene = Toaq();
        scene.cycleLabel.UpdateCycleText();
        Assert.Equal(("Cycle Ko-5", -1), (scene.cycleLabel.label.text, scene.cycleLabel.red));
    }

    [Fact]
    public void MapCycleLabelCountsDownTheHunterAndTurnsRedAtZero()
    {
        Scene scene = Toaq("Red", 3);
        scene.cycleLabel.UpdateCycleText();
        Assert.Equal(("Cycle Ko-16", -1), (scene.cycleLabel.label.text, scene.cycleLabel.red));
        scene.game.GetStorySession.saveState.cycleNumber = 19;
        scene.cycleLabel.UpdateCycleText();
        // At cycle 19 Red has 19 - 19 = 0 cycles left, so red turns from -1 to 1.
        Assert.Equal(("Cycle Ko-0", 1), (scene.cycleLabel.label.text, scene.cycleLabel.red));
    }

    [Fact]
    public void SubregionPromptShowsCycleAndSubregionAfter80Frames()
    {
        Scene scene = Toaq();
        // After 81 frames nothing is queued; the 82nd frame shows the cycle and subregion.
        scene.Frames(81);
        Assert.Empty(scene.prompt.messages);
        scene.Frames(1);
        Assert.Equal("Cycle Ko-5 ~ Drainage", scene.prompt.label.text);
    }

    [Fact]
    public void SubregionPromptCountsDownTheHunterOutsideExpeditions()
    {
        Scene scene = Toaq("Red", 3);
        scene.Frames(83);
        Assert.Equal("Cycle Ko-16 ~ Drainage", scene.prompt.label.text);
        scene = Toaq("Red", 3);
        // In expedition mode the raw cycle 3 is shown rather than 16 left.
        scene.rainWorld.ExpeditionMode = true;
        scene.Frames(83);
        Assert.Equal("Cycle Ko-3 ~ Drainage", scene.prompt.label.text);
    }

    [Fact]
    public void SubregionPromptWithoutCycleNumberAndWithAlternativeName()
    {
        Scene scene = Toaq();
        scene.prompt.subregionTracker.showCycleNumber = false;
        // Index 1 of altSubRegions matches Drainage at subRegions[1], so Sewers replaces it; with
        // showCycleNumber false no cycle part is added.
        scene.region.altSubRegions.AddRange([null, "Sewers"]);
        scene.Frames(83);
        Assert.Equal("Sewers", scene.prompt.label.text);
        scene = Toaq();
        // A Dev start condition gives no subregion prompt at all.
        scene.rainWorld.processManager.menuSetup.startGameCondition = ProcessManager.MenuSetup.StoryGameInitCondition.Dev;
        scene.Frames(83);
        Assert.Empty(scene.prompt.messages);
    }

    static Scene Prompt(string slugcat = "Survivor", int cycle = 5)
    {
        Scene scene = Toaq(slugcat, cycle);
        // With no tracker, subregion prompts cannot mix with the messages under test.
        scene.prompt.subregionTracker = null;
        return scene;
    }

    [Fact]
    public void TextPromptWaitsShowsFadesAndGoesToTheNextMessage()
    {
        Scene scene = Prompt();
        scene.prompt.hud.foodMeter.fade = 1;
        scene.prompt.AddMessage("Hello", 20, 40, false, false);
        // Wait 20 keeps the label empty through frame 20; Hello appears on frame 21, and with the
        // food meter's fade at 1, foodVisibleMode rises above 0.
        scene.Frames(20);
        Assert.Equal("", scene.prompt.label.text);
        scene.Frames(1);
        Assert.Equal("Hello", scene.prompt.label.text);
        Assert.True(scene.prompt.foodVisibleMode > 0);
        scene.prompt.AddMessage("Bye", 0, 40, true, false);
        // Hello still shows 80 frames later and Bye two frames after that; Bye was added with
        // hideHud true, and 20 frames on foodVisibleMode is 0.
        scene.Frames(80);
        Assert.Equal("Hello", scene.prompt.label.text);
        scene.Frames(2);
        Assert.Equal("Bye", scene.prompt.label.text);
        scene.Frames(20);
        Assert.Equal(0, scene.prompt.foodVisibleMode);
    }

    [Fact]
    public void TextPromptPauseTextAndWarnings()
    {
        // Red at cycle 5 gets the loss warning; at 19 it is out of cycles and gets the
        // permanent-end warning.
        foreach ((int cycle, bool warning, string text) in new[]
        {
            (5, false, "Paused"),
            (5, true, "Paused - Warning! Quitting after 30 seconds into a cycle counts as a loss"),
            (19, true, "Paused - Warning! Quitting without saving in a shelter will permanently end your game"),
        })
        {
            Scene scene = Prompt("Red", cycle);
            scene.prompt.pausedMode = true;
            scene.prompt.pausedWarningText = warning;
            scene.game.pauseMenu = new object();
            scene.Frames(1);
            Assert.Equal(text, scene.prompt.label.text);
        }
    }

    [Fact]
    public void TextPromptGameOverGoesToDeathScreenOnANewPressAfterTheDelay()
    {
        Scene scene = Prompt();
        scene.prompt.gameOverMode = scene.prompt.playGameOverSound = true;
        // With restartNotAllowed at 30, the first 10 frames play no sound; by frame 30 the text
        // and one sound appear; frame 31 goes to the death screen with button 5 held throughout,
        // and there is no second trip once the flag is cleared.
        scene.prompt.restartNotAllowed = 30;
        scene.rainWorld.options.controls[0].buttons[5] = true;
        scene.Frames(10);
        Assert.Empty(scene.prompt.hud.playedSounds);
        scene.Frames(20);
        Assert.Equal("Game Over - Press any key to continue", scene.prompt.label.text);
        Assert.Equal([SoundID.HUD_Game_Over_Prompt], scene.prompt.hud.playedSounds);
        Assert.False(scene.game.wentToDeathScreen);
        scene.Frames(1);
        Assert.True(scene.game.wentToDeathScreen);
        scene.game.wentToDeathScreen = false;
        scene.Frames(1);
        Assert.False(scene.game.wentToDeathScreen);
    }

    [Fact]
    public void TextPromptCountsTheHuntersCyclesUp()
    {
        Scene scene = Prompt("Red", 5);
        // Red at cycle 5 has 14 cycles left; from cycleTick 0 the label reads Cycle 14 after 2
        // frames and Cycle 19 after 121, and cycleTick is back to -1 after 182.
        scene.prompt.cycleTick = 0;
        scene.Frames(2);
        Assert.Equal("Cycle 14", scene.prompt.label.text);
        scene.Frames(119);
        Assert.Equal("Cycle 19", scene.prompt.label.text);
        scene.Frames(61);
        Assert.Equal(-1, scene.prompt.cycleTick);
    }
}
