// Stand-in for Rain World's MoreSlugcats.MMF settings: the speedrun timer option.
namespace MoreSlugcats;

public static class MMF
{
    public static Configurable<bool> cfgSpeedrunTimer = new();
}
