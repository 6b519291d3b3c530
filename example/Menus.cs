// The main menu scene of each game: the managers, the title screen ("Main Screen"), the mode
// select and the screens of each mode under the MenuManager.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    // What a screen builder gets: the game, the MenuManager and the screens built so far.
    public class MenuContext
    {
        /// <summary>
        /// Read by the mode builders through Game.Type to choose their buttons, screens and tracks.
        /// </summary>
        public Game Game;
        /// <summary>
        /// Must be set before the first Screen call, since every screen is parented under this
        /// manager's object.
        /// </summary>
        public MenuManager Manager;
        /// <summary>
        /// Set by MainMenuScene before ModeButtons runs, so each mode's screens can use it as their
        /// Cancel target.
        /// </summary>
        public GameObject ModeSelect;
        /// <summary>
        /// Keyed by object name; a second screen of the same name replaces the earlier entry here,
        /// though both objects stay in the hierarchy.
        /// </summary>
        public readonly Dictionary<string, GameObject> Screens = new Dictionary<string, GameObject>();

        // A screen: a child of the MenuManager with a MenuBehaviour, inactive until shown.
        public MenuBehaviour Screen(string name, string title = null, GameObject last = null)
        {
            GameObject go = Obj(name, Manager.gameObject, false);
            MenuBehaviour mb = Add<MenuBehaviour>(go);
            // Stores the screen that Cancel returns to; null for the title screen.
            mb._lastMenu = last;
            // Both arrays start empty rather than null; Buttons, or the caller directly, replaces
            // them later.
            mb._buttonMenu = new UIButton[0];
            mb._nextMenu = new GameObject[0];
            if (title != null)
                Label("Title", go, title);
            Screens[name] = go;
            return mb;
        }

        // Buttons of a screen, each leading to a screen; the first starts selected.
        public UIButton[] Buttons(MenuBehaviour mb, params (string name, string text, GameObject next)[] buttons)
        {
            // Parallel arrays: pressing button i opens next[i]. A null next, like QUIT's, is
            // stored as null.
            UIButton[] list = new UIButton[buttons.Length];
            GameObject[] next = new GameObject[buttons.Length];
            for (int i = 0; i < buttons.Length; i++)
            {
                list[i] = Button(buttons[i].name, mb.gameObject, buttons[i].text);
                next[i] = buttons[i].next;
            }
            // Needs at least one button, because list[0] throws IndexOutOfRangeException on an
            // empty array.
            list[0].GetComponent<UIKeyNavigation>().startsSelected = true;
            // These replace the empty arrays set by Screen.
            mb._buttonMenu = list;
            mb._nextMenu = next;
            return list;
        }
    }

    public static partial class Scenes
    {
        static void MainMenuScene(Game g)
        {
            // The managers come first, before the menu's own objects.
            Managers(g);
            Add<XboxPlayerPrefInitializeAsync>("XboxPlayerPrefInitializeAsync");
            Add<UIRoot>("UI Root");

            MenuContext ctx = new MenuContext();
            ctx.Game = g;
            // Root of the menu. It holds the music, the MenuManager and its sounds, and ctx.Screen
            // parents every screen under it.
            GameObject root = Obj("MenuManager");
            AudioSource music = Add<AudioSource>(root);
            music.clip = Clip("menu_music", 120f);
            music.loop = true;
            ctx.Manager = Add<MenuManager>(root);
            MenuManager mm = ctx.Manager;
            mm.fade = Fade("Fade", root);
            mm.confirmSound = Clip("confirm");
            mm.cursorSound = Clip("cursor");
            mm.lockedSound = Clip("locked");
            mm.readySound = Clips("ready", 2);
            mm.letsGoSound = Clips("letsgo", 2, 0.5f);
            mm.rockNracing = Clips("rocknracing", 2);
            mm.initial_bgmMainAudioSourceVolume = 1f;
            mm.rankingMenuLabel = Label("RankingMenuLabel", root);

            // No title label is given, and no Cancel target, because this is the first screen.
            MenuBehaviour title = ctx.Screen("Main Screen");
            title.useInputs = false;
            title.useInputsMoveButtons = false;
            XboxPressStart press = Add<XboxPressStart>(title.gameObject);
            press.firstIndex = Label("PressStart", title.gameObject, "PRESS START").gameObject;
            press.secondIndex = Label("Loading", title.gameObject, "LOADING...").gameObject;
            // The only screen activated here; the rest stay inactive until shown.
            title.gameObject.SetActive(true);
            // Marks the title screen as the manager's initial screen.
            mm.initialScreen = title.gameObject;

            MenuBehaviour modes = ctx.Screen("Main ModeSelect", "MODE SELECT", title.gameObject);
            // Must come before the ModeButtons loop, because Multiplayer adds ResetGarages to this
            // object and the mode screens take it as their Cancel target.
            ctx.ModeSelect = modes.gameObject;
            // Sets the title screen's single next menu to the mode select.
            title._nextMenu = new[] { modes.gameObject };
            List<(string, string, GameObject)> buttons = new List<(string, string, GameObject)>();
            // ModeButtons is an iterator, so each mode's screens are built only here, in yield
            // order. For RALLY the list is WORLD RALLY CUP, CHAMPIONSHIP, TIME TRIAL, MULTIPLAYER,
            // TRAINING, OPTIONS, then QUIT: 7 buttons. F1 and OR have 6.
            foreach ((string name, string text, GameObject next) b in ModeButtons(ctx))
                buttons.Add(b);
            // QUIT is always the last button and has no next screen.
            buttons.Add(("btn7 Quit", "QUIT", null));
            ctx.Buttons(modes, buttons.ToArray());
            // Runs after all the screens and buttons exist.
            MenuScenery(ctx);
        }
    }
}
