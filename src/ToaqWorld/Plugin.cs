/*
 * Replaces several menu and HUD text routines with copies that format cycle numbers as "Ko-"
 * followed by the number, but only while the current language is the one in ToaqID. OnEnable
 * subscribes five MonoMod On hooks. Each hook compares the active language with ToaqID and either
 * calls orig unchanged or runs its own version of the game logic. That version writes the same
 * fields the original would. The TextPrompt hook drives the SubregionTracker hook, because it
 * calls subregionTracker.Update from its message branch.
 */
using BepInEx;
using HUD;
using HUD.Map;
using Menu;
using MoreSlugcats;
using UnityEngine;
using RWCustom;

namespace ToaqWorld;

/// <summary>
/// Declared as a hard dependency, so BepInEx refuses to load this plugin unless that plugin is
/// present.
/// </summary>
[BepInDependency("teldarel.linguinni", BepInDependency.DependencyFlags.HardDependency)]
[BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
public class ToaqWorld : BaseUnityPlugin
{
    public const string PLUGIN_GUID = "teldarel.toaqworld";
    public const string PLUGIN_NAME = "Toaq World";
    public const string PLUGIN_VERSION = "0.0.1";
    /// <summary>
    /// Built with register: true so the ID joins the language ExtEnum's registered values. Every
    /// hook compares the current language against this single static instance.
    /// </summary>
    static InGameTranslator.LanguageID ToaqID = new InGameTranslator.LanguageID("Toaq", register: true);

    /// <summary>
    /// BepInEx calls this when the plugin is enabled. Each += wraps the game method, so the handler
    /// receives the original as orig and decides whether to call it.
    /// </summary>
    public void OnEnable()
    {
        On.RainWorld.OnModsInit += OnModsInit;
        On.HUD.Map.CycleLabel.UpdateCycleText += OnUpdateCycleText;
        On.HUD.TextPrompt.Update += OnTextPromptUpdate;
        On.Menu.SlugcatSelectMenu.SlugcatPageContinue.ctor += OnSlugcatPageContinueCtor;
        On.HUD.SubregionTracker.Update += OnSubregionTrackerUpdate;
    }

    /// <summary>
    /// Only forwards to the original and adds no behaviour.
    /// </summary>
    private void OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
    {
        orig(self);
    }

    /// <summary>
    /// The original constructor runs first and builds regionLabel. Under Toaq the label text is
    /// then rebuilt and overwritten.
    /// </summary>
    private void OnSlugcatPageContinueCtor(On.Menu.SlugcatSelectMenu.SlugcatPageContinue.orig_ctor orig, Menu.SlugcatSelectMenu.SlugcatPageContinue self, Menu.Menu menu, Menu.MenuObject owner, int pageIndex, SlugcatStats.Name slugcatNumber)
    {
        orig(self, menu, owner, pageIndex, slugcatNumber);
        if (menu.CurrLang == ToaqID)
        {
            // The first two characters of the shelter name are taken as the region key, so
            // "SU_S01" gives "SU". A null name makes the ?. comparison false, and a name shorter
            // than two characters also fails it, so text becomes "".
            string text = self.saveGameData.shelterName?.Length >= 2 ? Region.GetRegionFullName(self.saveGameData.shelterName.Substring(0, 2), slugcatNumber) : "";
            if (text.Length > 0)
            {
                text = menu.Translate(text);
                // For Red the number shown is remaining cycles, RedsCycles(extra) minus cycle. If
                // that returns 19 and cycle is 5, the label reads "Ko-14". Other slugcats show the
                // raw cycle count.
                text = text + " - " + menu.Translate("Cycle") + " Ko-" + ((slugcatNumber == SlugcatStats.Name.Red) ? RedsIllness.RedsCycles(self.saveGameData.redsExtraCycles) - self.saveGameData.cycle : self.saveGameData.cycle);

                SpeedRunTimer.CampaignTimeTracker campaignTimeTracker = SpeedRunTimer.GetCampaignTimeTracker(slugcatNumber);
                if (campaignTimeTracker != null)
                {
                    // If either stored total is zero, the tracker is seeded from the save's alive
                    // and dead game times before any time is read.
                    if (campaignTimeTracker.TotalFreeTime == 0.0 || campaignTimeTracker.TotalFixedTime == 0.0)
                    {
                        campaignTimeTracker.LoadOldTimings(self.saveGameData.gameTimeAlive, self.saveGameData.gameTimeDead);
                    }

                    if (ModManager.MMF)
                    {
                        // The time is appended only with MMF active. The second format argument is
                        // true when the speedrun timer option or the validation option is on.
                        text = text + " (" + RWCustom.Custom.GetIGTFormat(campaignTimeTracker.TotalFreeTimeSpan, MMF.cfgSpeedrunTimer.Value || menu.manager.rainWorld.options.validation) + ")";
                    }
                }
            }
            // Assigned even when text is empty, so a save without a usable shelter name shows a
            // blank region label.
            self.regionLabel.text = text;
        }
    }

    /// <summary>
    /// Under Toaq the original is skipped entirely, so this branch must set both red and label.text
    /// itself.
    /// </summary>
    private void OnUpdateCycleText(On.HUD.Map.CycleLabel.orig_UpdateCycleText orig, HUD.Map.CycleLabel self)
    {
        if (self.owner.hud.rainWorld.inGameTranslator.currentLanguage != ToaqID)
        {
            orig(self);
        }
        else
        {
            Player player = self.owner.hud.owner as Player;
            // The cycle count comes from the story session's save state, reached through the HUD
            // owner's world.
            int cycle = player.abstractCreature.world.game.GetStorySession.saveState.cycleNumber;
            if (player.abstractCreature.world.game.GetStorySession.saveState.saveStateNumber == SlugcatStats.Name.Red)
            {
                cycle = RedsIllness.RedsCycles(player.abstractCreature.world.game.GetStorySession.saveState.redExtraCycles) - cycle;
            }

            // A count of zero or below, which for Red means the countdown has run out, sets red to
            // 1. Any positive count resets it to -1.
            if (cycle <= 0)
            {
                self.red = 1;
            }
            else
            {
                self.red = -1;
            }

            self.label.text = self.owner.hud.rainWorld.inGameTranslator.Translate("Cycle") + " Ko-" + cycle;
        }
    }

    /// <summary>
    /// Under Toaq this replaces the tracker's whole update. The player's current subregion must
    /// stay the same for more than 80 consecutive updates before it is announced. An announcement
    /// happens at most once per change of lastShownRegion.
    /// </summary>
    private void OnSubregionTrackerUpdate(On.HUD.SubregionTracker.orig_Update orig, HUD.SubregionTracker self)
    {
        if (self.textPrompt.hud.rainWorld.inGameTranslator.currentLanguage != ToaqID)
        {
            orig(self);
        }
        else
        {
            Player player = self.textPrompt.hud.owner as Player;
            // Zero means no subregion. The loop starts at 1, so entry 0 of subRegions never
            // matches, and a null room or single-room world also leaves 0.
            int subregion = 0;
            if (player.room != null && !player.room.world.singleRoomWorld && player.room.world.region != null)
            {
                for (int i = 1; i < player.room.world.region.subRegions.Count; i++)
                {
                    if (player.room.abstractRoom.subregionName == player.room.world.region.subRegions[i])
                    {
                        subregion = i;
                        break;
                    }
                }
            }

            // On a Dev start, the first nonzero subregion seen is marked as already shown, so the
            // starting area is not announced. DEVBOOL keeps this to one time.
            if (!self.DEVBOOL && subregion != 0 && player.room.game.manager.menuSetup.startGameCondition == ProcessManager.MenuSetup.StoryGameInitCondition.Dev)
            {
                self.lastShownRegion = subregion;
                self.DEVBOOL = true;
            }

            // The counter grows only while the subregion is new, nonzero, unchanged since the
            // previous update (lastRegion is written at the end of every update) and no prompt is
            // visible. Any other update resets it to 0.
            if (subregion != self.lastShownRegion && player.room != null && subregion != 0 && self.lastRegion == subregion && self.textPrompt.show == 0f)
            {
                self.counter++;
                if (self.counter > 80)
                {
                    // The message is suppressed only when the subregion is 1, something was
                    // already shown, and the region is SS, or DM with MSC enabled. The Count check
                    // guards the index read below.
                    if ((subregion > 1 || self.lastShownRegion == 0 || (player.room.world.region.name != "SS" && (!ModManager.MSC || player.room.world.region.name != "DM"))) && subregion < player.room.world.region.subRegions.Count)
                    {
                        // The cycle number is included only on a loaded story game while
                        // showCycleNumber is set. It is cleared below after the first
                        // announcement.
                        if (self.showCycleNumber && player.room.game.IsStorySession && player.room.game.manager.menuSetup.startGameCondition == ProcessManager.MenuSetup.StoryGameInitCondition.Load)
                        {
                            int cycle = player.room.game.GetStorySession.saveState.cycleNumber;
                            // Red counts down remaining cycles, except in Expedition mode where
                            // the plain cycle number is kept.
                            if (player.room.game.GetStorySession.saveState.saveStateNumber == SlugcatStats.Name.Red && !Custom.rainWorld.ExpeditionMode)
                            {
                                cycle = RedsIllness.RedsCycles(player.room.game.GetStorySession.saveState.redExtraCycles) - cycle;
                            }

                            string subregionName = player.room.world.region.subRegions[subregion];
                            // An alternative name replaces the default when the alt list reaches
                            // this index and holds a non-null entry there.
                            if (subregion < player.room.world.region.altSubRegions.Count && player.room.world.region.altSubRegions[subregion] != null)
                            {
                                subregionName = player.room.world.region.altSubRegions[subregion];
                            }

                            // Queued with wait 0 and time 160, keeping the HUD visible and
                            // darkening the screen.
                            self.textPrompt.AddMessage(self.textPrompt.hud.rainWorld.inGameTranslator.Translate("Cycle") + " Ko-" + cycle + " ~ " + self.textPrompt.hud.rainWorld.inGameTranslator.Translate(subregionName), 0, 160, hideHud: false, darken: true);
                        }
                        else
                        {
                            string subregionName = player.room.world.region.subRegions[subregion];
                            if (subregion < player.room.world.region.altSubRegions.Count && player.room.world.region.altSubRegions[subregion] != null)
                            {
                                subregionName = player.room.world.region.altSubRegions[subregion];
                            }

                            self.textPrompt.AddMessage(self.textPrompt.hud.rainWorld.inGameTranslator.Translate(subregionName), 0, 160, hideHud: false, darken: true);
                        }
                    }

                    // Runs even when the condition above suppressed the message, so a suppressed
                    // subregion is still treated as shown and is not retried.
                    self.showCycleNumber = false;
                    self.lastShownRegion = subregion;
                }
            }
            else
            {
                self.counter = 0;
            }

            self.lastRegion = subregion;
        }
    }

    /// <summary>
    /// Under Toaq this reproduces the whole prompt update. The steps run in order: store last
    /// values, ease pause height, advance sin, then pick one InfoID by priority. The priority is
    /// game over, cycle tick-up, paused, then queued messages. Finally show is faded toward that
    /// choice, and the label text is swapped only while fully hidden.
    /// </summary>
    private void OnTextPromptUpdate(On.HUD.TextPrompt.orig_Update orig, HUD.TextPrompt self)
    {
        if (self.hud.rainWorld.inGameTranslator.currentLanguage != ToaqID)
        {
            orig(self);
        }
        else
        {
            self.lastShow = self.show;
            self.lastPauseModeHeight = self.pauseModeHeight;
            // Eases toward 1 while paused or while the first message is a symbols message, and
            // toward 0 otherwise, using lerp factor 0.01 plus a fixed step of 1/30.
            self.pauseModeHeight = RWCustom.Custom.LerpAndTick(self.pauseModeHeight, (!self.pausedMode && (self.messages.Count <= 0 || !(self.messages[0] is HUD.TextPrompt.SymbolsMessage))) ? 0f : 1f, 0.01f, 1f / 30f);
            self.lastSin = self.sin;
            // sin advances only during game over or while the front message darkens the screen.
            if (self.gameOverMode || (self.messages.Count > 0 && self.messages[0].darken))
            {
                self.sin++;
            }

            self.lastFoodVisibleMode = self.foodVisibleMode;
            // Only the message branch can set this. Its value feeds the easing at the end.
            bool foodVisible = false;
            for (int i = 0; i < self.symbols.Count; i++)
            {
                self.symbols[i].Update();
            }

            HUD.TextPrompt.InfoID infoID = HUD.TextPrompt.InfoID.Nothing;
            if (self.gameOverMode)
            {
                infoID = HUD.TextPrompt.InfoID.GameOver;
                if (self.currentlyShowing == HUD.TextPrompt.InfoID.GameOver && self.playGameOverSound && self.restartNotAllowed < 20)
                {
                    self.hud.PlaySound(SoundID.HUD_Game_Over_Prompt);
                    self.playGameOverSound = false;
                }

                if (ModManager.CoopAvailable)
                {
                    // In co-op, game over is cancelled while any player is alive and the grasp is
                    // discontinued. The early return skips the rest of the update, including the
                    // show fade.
                    if (self.dependentOnGrasp != null && self.hud.owner is Player && (self.hud.owner as Player).abstractCreature.world.game.AlivePlayers.Count > 0 && self.dependentOnGrasp.discontinued)
                    {
                        JollyCoop.JollyCustom.Log("[Jolly] Gameover discontinued since there are players who can help");
                        self.gameOverMode = false;
                        return;
                    }
                }
                else if (self.dependentOnGrasp != null && self.hud.owner is Player && !(self.hud.owner as Player).dead && self.dependentOnGrasp.discontinued)
                {
                    self.gameOverMode = false;
                    return;
                }

                bool anyKey = false;
                // Scans every control setup. Keyboard setups with default map controls poll button
                // index 11; the others poll index 5 or the pause button.
                for (int j = 0; j < self.hud.rainWorld.options.controls.Length; j++)
                {
                    if (!self.hud.rainWorld.options.controls[j].gamePad && self.defaultMapControls[j])
                    {
                        anyKey = anyKey || self.hud.rainWorld.options.controls[j].GetButton(11);
                    }
                    else
                    {
                        anyKey = (anyKey || self.hud.rainWorld.options.controls[j].GetButton(5) || RWInput.CheckPauseButton(0));
                    }
                }

                // Input is ignored until restartNotAllowed reaches 0. After that, only a press
                // that was not held on the previous update opens the death screen, because
                // lastAnyKey is compared and then updated.
                if (self.restartNotAllowed > 0)
                {
                    self.restartNotAllowed--;
                }
                else
                {
                    if (anyKey && !self.lastAnyKey)
                    {
                        (self.hud.rainWorld.processManager.currentMainLoop as RainWorldGame).GoToDeathScreen();
                    }

                    self.lastAnyKey = anyKey;
                }
            }
            else if (self.cycleTick > -1)
            {
                // The tick-up needs a Player owner in a story session. Otherwise it is cancelled
                // by setting cycleTick to -1.
                if (!(self.hud.owner is Player) || !(self.hud.owner as Player).room.game.IsStorySession)
                {
                    self.cycleTick = -1;
                }
                else
                {
                    infoID = HUD.TextPrompt.InfoID.CyclesTickUp;
                    if (self.currentlyShowing == HUD.TextPrompt.InfoID.CyclesTickUp)
                    {
                        self.cycleTick++;
                        // The count starts at RedsCycles(false) minus cycleNumber and adds the gap
                        // between RedsCycles(true) and RedsCycles(false), interpolated as
                        // cycleTick runs from 60 to 120. With totals 19 and 24 and cycleNumber 18,
                        // it moves from 1 toward 6, truncated to int. It resets after tick 180.
                        int cycle = RedsIllness.RedsCycles(false) - (self.hud.owner as Player).room.game.GetStorySession.saveState.cycleNumber;
                        cycle += (int)RWCustom.Custom.LerpMap(self.cycleTick, 60f, 120f, 0f, RedsIllness.RedsCycles(true) - RedsIllness.RedsCycles(false));
                        self.label.text = self.hud.rainWorld.inGameTranslator.Translate("Cycle") + " " + cycle;
                        if (self.cycleTick > 180)
                        {
                            self.cycleTick = -1;
                        }
                    }
                }
            }
            else if (self.pausedMode)
            {
                // Paused stays selected while a pause menu exists or the main loop is not a game.
                // Otherwise pausedMode is cleared.
                if (!(self.hud.rainWorld.processManager.currentMainLoop is RainWorldGame) || (self.hud.rainWorld.processManager.currentMainLoop as RainWorldGame).pauseMenu != null)
                {
                    infoID = HUD.TextPrompt.InfoID.Paused;
                }
                else
                {
                    self.pausedMode = false;
                }
            }
            else
            {
                // The subregion tracker is updated only from this branch, so it does not run
                // during game over, tick-up or pause.
                if (self.subregionTracker != null)
                {
                    self.subregionTracker.Update();
                }

                // The front message is shown only after its wait has elapsed and while it is not
                // fading out.
                if (self.messages.Count > 0 && !self.messages[0].fadeOut && self.messages[0].wait <= 0)
                {
                    infoID = HUD.TextPrompt.InfoID.Message;
                }
                else
                {
                    infoID = HUD.TextPrompt.InfoID.Nothing;
                }

                if (self.messages.Count > 0)
                {
                    if (!self.messages[0].hideHud && self.hud.foodMeter != null && self.hud.foodMeter.fade > 0f)
                    {
                        foodVisible = true;
                    }

                    // A pending wait is cancelled as soon as another message is queued behind it.
                    if (self.messages[0].wait > 0)
                    {
                        self.messages[0].wait--;
                        if (self.messages.Count > 1)
                        {
                            self.messages[0].wait = 0;
                        }
                    }
                    else if (self.show == 1f)
                    {
                        // Time drops once per update at full visibility. A revealed map then
                        // subtracts 4 and clamps to 0–20, so 160 becomes 20 at once. A queued
                        // follower takes one more off.
                        self.messages[0].time--;
                        if (self.hud.owner.RevealMap)
                        {
                            self.messages[0].time = RWCustom.Custom.IntClamp(self.messages[0].time - 4, 0, 20);
                        }

                        if (self.messages.Count > 1)
                        {
                            self.messages[0].time--;
                        }

                        if (self.messages[0].time < 1)
                        {
                            self.messages[0].fadeOut = true;
                        }
                    }
                    else if (self.messages[0].fadeOut && self.show == 0f)
                    {
                        self.messages.RemoveAt(0);
                        if (self.messages.Count > 0)
                        {
                            self.InitNextMessage();
                        }
                    }
                }
            }

            // While game over is showing, a change of controller preset rebuilds the game-over
            // string and relabels the prompt.
            if (self.currentlyShowing == HUD.TextPrompt.InfoID.GameOver)
            {
                Options.ControlSetup.Preset preset = self.hud.rainWorld.options.controls[0].GetActivePreset();
                if (preset != self.lastControllerType)
                {
                    self.UpdateGameOverString(preset);
                    self.lastControllerType = preset;
                    self.label.text = self.hud.rainWorld.inGameTranslator.Translate(self.gameOverString);
                }
            }

            // A matching InfoID fades show in by 1/30 per update, about 30 updates to full.
            // Nothing forces it to 0. A mismatch fades it out, and currentlyShowing switches only
            // once show was 0 on both this and the previous update, so the text changes while
            // invisible.
            if (infoID == self.currentlyShowing)
            {
                if (self.currentlyShowing == HUD.TextPrompt.InfoID.Nothing)
                {
                    self.show = 0f;
                }
                else
                {
                    self.show = Mathf.Min(1f, self.show + 1f / 30f);
                }
            }
            else
            {
                self.show = Mathf.Max(0f, self.show - 1f / 30f);
                if (self.show == 0f && self.lastShow == 0f)
                {
                    self.currentlyShowing = infoID;
                    if (self.currentlyShowing == HUD.TextPrompt.InfoID.Message)
                    {
                        self.label.text = self.messageString;
                    }
                    else if (self.currentlyShowing == HUD.TextPrompt.InfoID.Paused)
                    {
                        if (self.pausedWarningText)
                        {
                            if ((self.hud.owner as Player).abstractCreature.world.game.IsStorySession && ((self.hud.owner as Player).abstractCreature.world.game.GetStorySession.RedIsOutOfCycles || (ModManager.Expedition && self.hud.rainWorld.ExpeditionMode && (self.hud.owner as Player).abstractCreature.world.game.GetStorySession.saveState.deathPersistentSaveData.karma == 0)))
                            {
                                self.label.text = self.hud.rainWorld.inGameTranslator.Translate("Paused - Warning! Quitting without saving in a shelter will permanently end your game");
                            }
                            else
                            {
                                self.label.text = self.hud.rainWorld.inGameTranslator.Translate("Paused - Warning! Quitting after 30 seconds into a cycle counts as a loss");
                            }
                        }
                        else
                        {
                            self.label.text = self.hud.rainWorld.inGameTranslator.Translate("Paused");
                        }
                    }
                    else if (self.currentlyShowing == HUD.TextPrompt.InfoID.GameOver)
                    {
                        self.label.text = self.hud.rainWorld.inGameTranslator.Translate(self.gameOverString);
                    }
                    else if (self.currentlyShowing != HUD.TextPrompt.InfoID.CyclesTickUp)
                    {
                        self.label.text = "";
                    }
                }
            }

            // Food meter visibility eases toward 1 while a non-hiding message shows with a visible
            // food meter, and toward 0 otherwise.
            self.foodVisibleMode = RWCustom.Custom.LerpAndTick(self.foodVisibleMode, foodVisible ? 1f : 0f, 0.05f, 0.05f);
        }
    }
}
