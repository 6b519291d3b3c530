// The console code paths, which the PC build does not take: the Xbox One build's F1 main menu and
// the Xbox One plugin's samples (against the Xbox stand-in), and the Wii U online ranking,
// matchmaking, NetZ and data store (against the Wii U library stand-in). Start them with --scene
// XboxOne_F1Intro, XboxOneUsers, XboxOnePairing, WiiURanking, WiiUMatchMake, WiiUNetZ or WiiUDataStore.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XboxOne;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        // F1 as the Xbox One build has it: its intro, then its main menu.
        static readonly Game XboxF1 = new Game("XboxOne_F1", GameType.F1, "XboxOne_F1MainScene", "F1_", 16);

        static void RegisterConsoles()
        {
            Host.AddScene(XboxF1.Intro, () => IntroScene(XboxF1));
            Host.AddScene(XboxF1.MainMenu, XboxOneScene);
            Host.AddScene("XboxOneUsers", XboxUsersScene);
            Host.AddScene("XboxOnePairing", XboxPairingScene);
            Host.AddScene("WiiURanking", WiiURankingScene);
            Host.AddScene("WiiUMatchMake", WiiUMatchMakeScene);
            Host.AddScene("WiiUNetZ", WiiUNetZScene);
            Host.AddScene("WiiUDataStore", WiiUDataStoreScene);
            // The title's ids on the console: those the samples suggest for the development sandbox
            ConsoleUtils.ConsoleUtilsManager.ServiceConfigId = "00000000-0000-0000-0000-000000000000";
            ConsoleUtils.ConsoleUtilsManager.TitleId = "00000000";
            ConsoleUtils.ConsoleUtilsManager.Sandbox = "UTDK.0";
        }

        // F1's main menu as the Xbox One build has it: the title asks for a user each time it shows
        // (XboxPressStart's canWork), the mode select leads to the change-user screen, and the time
        // trial's ranking is the Xbox One one.
        static void XboxOneScene()
        {
            MainMenuScene(XboxF1);
            GameObject title = Host.Find("Main Screen");
            Set(title.GetComponent<XboxPressStart>(), "canWork", true);
            MenuBehaviour modes = Host.Find("Main ModeSelect").GetComponent<MenuBehaviour>();

            MenuContext ctx = new MenuContext();
            ctx.Game = XboxF1;
            ctx.Manager = Host.Find("MenuManager").GetComponent<MenuManager>();
            ctx.ModeSelect = modes.gameObject;
            MenuBehaviour change = ctx.Screen("Main ChangeUser", null, modes.gameObject);
            XboxChangeUser user = Add<XboxChangeUser>(change.gameObject);
            user.labelText = Label("Who", change.gameObject).gameObject;
            user.notSaveText = Label("NotSaved", change.gameObject, "PROGRESS WILL NOT BE SAVED").gameObject;
            user.mainScreen = title;

            List<UIButton> buttons = new List<UIButton>(modes._buttonMenu);
            List<GameObject> next = new List<GameObject>(modes._nextMenu);
            buttons.Insert(buttons.Count - 1, Button("btn ChangeUser", modes.gameObject, "CHANGE USER"));
            next.Insert(next.Count - 1, change.gameObject);
            modes._buttonMenu = buttons.ToArray();
            modes._nextMenu = next.ToArray();

            XboxRanking(ctx, Host.Find("TimeTrial RaceSelect").GetComponent<MenuBehaviour>());
            Add<XboxOneSystem>("XboxOneSystem");
        }

        // The Xbox One ranking in place of the PC one: "Time Trial Ranking" (Leaderboard hands it the
        // boards by that name), which the race select's ranking key opens and the menu finds by its
        // tag. LeaderboardLogic shows "Loading" until the boards come; RankingMenu shows the board of
        // the hovered tab (Up/Down), eight rows each.
        static void XboxRanking(MenuContext ctx, MenuBehaviour select)
        {
            Object.DestroyImmediate(Host.Find("Ranking"));
            MenuBehaviour mb = ctx.Screen("Time Trial Ranking", null, select.gameObject);
            GameObject screen = mb.gameObject;
            screen.tag = "MenuRanking";
            mb.useInputs = false;
            RankingMenu menu = Add<RankingMenu>(screen);
            LeaderboardLogic logic = Add<LeaderboardLogic>(screen);
            menu.cupTitle = Label("Cup", screen);
            string[] tabs = { "GLOBAL", "FRIENDS", "YOUR POSITION" };
            List<RankingItem>[] boards = { menu.globalRanking = new List<RankingItem>(), menu.friendsRanking = new List<RankingItem>(), menu.yourPosition = new List<RankingItem>() };
            menu.buttons = new UIButton[tabs.Length];
            logic.listObjects = new GameObject[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                menu.buttons[i] = Button("Tab" + i, screen, tabs[i]);
                logic.listObjects[i] = Obj("List" + i, screen);
                for (int r = 0; r < 8; r++)
                {
                    RankingItem item = Add<RankingItem>("Row" + (r + 1), logic.listObjects[i]);
                    item.position = Label("Position", item.gameObject);
                    item.nnid = Label("Name", item.gameObject);
                    item.score = Label("Score", item.gameObject);
                    boards[i].Add(item);
                }
            }
            menu.buttons[0].GetComponent<UIKeyNavigation>().startsSelected = true;
            mb._buttonMenu = menu.buttons;
            mb._nextMenu = new[] { select.gameObject };
            logic.loadingObject = Label("Loading", screen, "LOADING...", false).gameObject;
            Obj("pnl_ErrorRanking", screen, false);
            select._nextMenu[select._nextMenu.Length - 1] = screen;
            screen.SetActive(true);
        }

        // The plugin's Users and ReputationService samples, each in its window with the samples' menu.
        static void XboxUsersScene()
        {
            GameObject users = Obj("Users Example");
            Add<DisplayWindow>(users);
            Add<Users.UsersMainMenu>(users);
            Add<SampleMenu>(users);
            GameObject reputation = Obj("ReputationService Example");
            Add<DisplayWindow>(reputation);
            Add<Users.ReputationServiceMainMenu>(reputation);
            Add<SampleMenu>(reputation);
        }

        // The plugin's controller-pairing sample: its window with the sample's text, and the
        // "UserList" window that it fills each frame with the signed-in users and their controllers.
        static void XboxPairingScene()
        {
            GameObject sample = Obj("OnControllerPairingChanged Example");
            Add<DisplayWindow>(sample);
            Add<OnControllerPairingChangedSample>(sample);
            Add<DisplayWindow>("UserList");
        }

        // A WUNA_Ranking as the game's ranking would have it; Z uploads a score, X downloads the ranking.
        static void WiiURankingScene()
        {
            WUNA_Ranking ranking = Add<WUNA_Ranking>("WUNA_Ranking");
            ranking.m_UpCategory = "1";
            ranking.m_GetCategory = "1";
            Add<WiiURankingRequests>(ranking.gameObject).score = 83500;
        }

        // The other Wii U online modules, each with the requests the game would make of it.
        static void WiiUMatchMakeScene()
        {
            Add<WiiUMatchMakeRequests>(Add<WUNA_MatchMake>("WUNA_MatchMake").gameObject);
        }

        static void WiiUNetZScene()
        {
            Add<WiiUNetZRequests>(Add<WUNA_NetZ>("WUNA_NetZ").gameObject);
        }

        // The data store's two halves on one object: Z posts the data, X searches for data.
        static void WiiUDataStoreScene()
        {
            GameObject dataStore = Obj("WUNC_DataStore");
            Add<WUNC_DataStore_Upload>(dataStore);
            Add<WUNC_DataStore_Download>(dataStore);
            Add<WiiUDataStoreRequests>(dataStore).data = "00:08:700";
        }
    }

    // The console's system, for the host's commands: users sign in and out from the home, the guide
    // opens and closes. Returns false for a command that is not one of these.
    public static class Consoles
    {
        static bool guideOpen;

        public static bool Run(string[] w)
        {
            switch (w[0])
            {
                case "signin":
                    Users.UsersManager.SignIn(w[1], w.Length > 2 ? ulong.Parse(w[2]) : 1);
                    break;
                case "signout":
                    Users.UsersManager.SignOut(w[1]);
                    break;
                case "guide":
                    guideOpen = !guideOpen;
                    XboxOnePLM.RaiseResourceAvailabilityChanged(guideOpen);
                    break;
                default:
                    return false;
            }
            Host.Step(1);
            return true;
        }
    }

    // The Xbox One system in the scene: a pad that is connected or lost (the host's "pads" command)
    // is reported to the game.
    public class XboxOneSystem : MonoBehaviour
    {
        int pads;

        void Update()
        {
            int now = Input.GetJoystickNames().Length;
            for (int i = pads + 1; i <= now; i++)
                XboxOneInput.RaiseGamepadStateChange((uint)i, true);
            for (int i = now + 1; i <= pads; i++)
                XboxOneInput.RaiseGamepadStateChange((uint)i, false);
            pads = now;
        }
    }

    // The plugin samples' menu: lays the sample's buttons out each frame through IMenu.HandleMenu;
    // Up and Down move the focus, Return or Z presses the focused button.
    public class SampleMenu : MonoBehaviour
    {
        readonly Menu menu = new Menu();
        int focus;
        int count;

        public string text { get; private set; } = "";

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.DownArrow))
                focus++;
            if (Input.GetKeyDown(KeyCode.UpArrow))
                focus--;
            focus = Mathf.Clamp(focus, 0, Mathf.Max(count - 1, 0));
            MenuLayout layout = new MenuLayout(focus, Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Z));
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                if (b is IMenu)
                    ((IMenu)b).HandleMenu(layout, menu);
            }
            count = layout.Buttons.Count;
            text = count > 0 ? "buttons: " + string.Join(" | ", layout.Buttons) : "";
        }
    }

    // What the game's ranking asks of the Wii U ranking: Z uploads the score, X downloads the
    // ranking of the same category; the callbacks print what comes back.
    public class WiiURankingRequests : MonoBehaviour
    {
        public uint score;

        void Update()
        {
            WUNA_Ranking ranking = GetComponent<WUNA_Ranking>();
            if (Input.GetKeyDown(KeyCode.Z))
            {
                WUNA_Ranking.UPLOADRANK_ARG upload = new WUNA_Ranking.UPLOADRANK_ARG();
                ranking.GetScoreParam(ref upload.param);
                upload.param.score = score;
                upload.callback = (ret, netErrCode, returnCode) =>
                    Debug.Log("[WiiU] upload of " + score + ": " + ret + ", network error " + netErrCode + ", return code 0x" + returnCode.ToString("x"));
                ranking.UploadAsync(upload);
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                WUNA_Ranking.GETRANK_ARG get = new WUNA_Ranking.GETRANK_ARG();
                ranking.GetOrderParam(ref get.param);
                get.callback = (ret, result, netErrCode, returnCode) =>
                    Debug.Log("[WiiU] ranking: " + ret + ", " + result.rankDataCount + " rows, network error " + netErrCode + ", return code 0x" + returnCode.ToString("x"));
                ranking.GetRankAsync(get);
            }
        }
    }

    // What the game's online race asks of the Wii U matchmaking: Z joins a session that fits, or
    // opens one (auto match); the callback prints what comes back.
    public class WiiUMatchMakeRequests : MonoBehaviour
    {
        void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Z))
                return;
            WUNA_MatchMake matchMake = GetComponent<WUNA_MatchMake>();
            WUNA_MatchMake.AUTOMATCH_ARG match = new WUNA_MatchMake.AUTOMATCH_ARG();
            matchMake.GetAutoMatchParam(ref match.param, ref match.searchParam);
            match.strMsg = "";
            match.callback = (ret, result, sessionKey, netErrCode, returnCode) =>
                Debug.Log("[WiiU] auto match: " + ret + ", gathering " + result.gatheringId + ", network error " + netErrCode + ", return code 0x" + returnCode.ToString("x"));
            matchMake.AutoMatchAsync(match);
        }
    }

    // What the game's online race asks of NetZ once a session is found: Z starts the NAT session
    // between the consoles; the callback prints what comes back.
    public class WiiUNetZRequests : MonoBehaviour
    {
        void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Z))
                return;
            WUNA_NetZ.NATSTART_ARG start = new WUNA_NetZ.NATSTART_ARG();
            start.callback = (ret, netErrCode, returnCode) =>
                Debug.Log("[WiiU] NAT session: " + ret + ", network error " + netErrCode + ", return code 0x" + returnCode.ToString("x"));
            GetComponent<WUNA_NetZ>().StartNATSession(start);
        }
    }

    // What the game asks of the Wii U data store: Z posts the data, X searches for posted data;
    // the callbacks print what comes back.
    public class WiiUDataStoreRequests : MonoBehaviour
    {
        public string data;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Z))
            {
                WUNC_DataStore_Upload upload = GetComponent<WUNC_DataStore_Upload>();
                WUNC_DataStore_Upload.POSTDATA_ARG post = new WUNC_DataStore_Upload.POSTDATA_ARG();
                upload.GetPostParam(ref post.param);
                post.dataArray = System.Text.Encoding.UTF8.GetBytes(data);
                int size = post.dataArray.Length;
                post.callback = (ret, dataId, netErrCode, returnCode) =>
                    Debug.Log("[WiiU] post of " + size + " bytes: " + ret + ", data id " + dataId + ", network error " + netErrCode + ", return code 0x" + returnCode.ToString("x"));
                upload.PostDataAsync(post);
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                WUNC_DataStore_Download download = GetComponent<WUNC_DataStore_Download>();
                WUNC_DataStore_Download.SEARCHDATA_ARG search = new WUNC_DataStore_Download.SEARCHDATA_ARG();
                download.GetSearchParam(ref search.param);
                search.callback = (ret, result, netErrCode, returnCode) =>
                    Debug.Log("[WiiU] search: " + ret + ", " + result.resultCount + " results, network error " + netErrCode + ", return code 0x" + returnCode.ToString("x"));
                download.SearchDataAsync(search);
            }
        }
    }
}
