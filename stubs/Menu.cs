// Stand-in for Rain World's menus: the slugcat select menu's continue page, only the members the plug-in uses.
using System.Collections.Generic;

namespace Menu;

public class MenuObject
{
}

public class Menu
{
    public ProcessManager manager;

    public InGameTranslator.LanguageID CurrLang => manager.rainWorld.inGameTranslator.currentLanguage;

    public string Translate(string s) => manager.rainWorld.inGameTranslator.Translate(s);
}

public class SlugcatSelectMenu : Menu
{
    public class SaveGameData
    {
        public string shelterName;
        public int cycle;
        public bool redsExtraCycles;
        public int gameTimeAlive, gameTimeDead;
    }

    public class SlugcatPageContinue : MenuObject
    {
        public SaveGameData saveGameData;
        public FLabel regionLabel;

        public SlugcatPageContinue(Menu menu, MenuObject owner, int pageIndex, SlugcatStats.Name slugcatNumber)
        {
            // The body only fetches the save data and a blank label; the game's constructor also
            // builds the page's visuals.
            On.Menu.SlugcatSelectMenu.SlugcatPageContinue.Run((self, m, o, p, name) =>
            {
                self.saveGameData = ((SlugcatSelectMenu)m).saveGameData[name];
                self.regionLabel = new FLabel();
            }, this, menu, owner, pageIndex, slugcatNumber);
        }
    }

    public Dictionary<SlugcatStats.Name, SaveGameData> saveGameData = new();
}
