// Stand-in for Rain World's HUD map: its cycle label, only the members the plug-in uses.
namespace HUD.Map;

public class Map
{
    public HUD hud;
}

public class CycleLabel
{
    public Map owner;
    public FLabel label = new();
    public int red;

    /// <summary>
    /// Empty body here; the game's method sets the label text.
    /// </summary>
    public void UpdateCycleText() => On.HUD.Map.CycleLabel.Run(self => { }, this);
}
