// Rankings (J18) and achievements (J19). The ranking screen of a main menu (tag "MenuRanking"),
// which Y opens from the time-trial and time-attack selects: Manager_Ranking sends the shown best
// time to the cup's Steam leaderboard and fills the boards "pnl_TOP", "pnl_FRIENDS" and "pnl_NEAR"
// (RankData rows), shows "Loading" (LoadingRanking) meanwhile and "pnl_ErrorRanking"
// (LoadRankingError) when Steam fails. The achievements: an AchievementManager (tag
// "AchievementManager") in the game's Managers, which DirectorUp looks up and the race end unlocks
// through the cups' achievement settings.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const int RankingRows = 6;

        // The ranking screen, one per main menu; it starts active so that the menu can find it by tag.
        static GameObject Ranking(MenuContext ctx)
        {
            GameObject screen;
            if (ctx.Screens.TryGetValue("Ranking", out screen))
                return screen;
            MenuBehaviour ranking = ctx.Screen("Ranking", "RANKING");
            screen = ranking.gameObject;
            screen.tag = "MenuRanking";
            foreach (string board in new[] { "TOP", "FRIENDS", "NEAR" })
            {
                GameObject panel = Obj("pnl_" + board, screen);
                Label("Title", panel, board);
                for (int i = 0; i < RankingRows; i++)
                {
                    RankData row = Add<RankData>("Row" + (i + 1), panel);
                    row.txt_position = Add<Text>("Position", row.gameObject);
                    row.txt_nickName = Add<Text>("Name", row.gameObject);
                    Add<Animation>(row.txt_nickName.gameObject);
                    row.txt_score = Add<Text>("Score", row.gameObject);
                }
            }
            GameObject loading = Obj("Loading", screen);
            Add<LoadingRanking>(loading);
            Label("Label", loading, "DOWNLOADING...");
            GameObject error = Obj("pnl_ErrorRanking", screen, false);
            LoadRankingError errorPanel = Add<LoadRankingError>(error);
            errorPanel.waitTempInit = 1f;
            Set(errorPanel, "errorMessage", Label("Message", error, "RANKING NOT AVAILABLE", false).gameObject);
            screen.SetActive(true);
            return screen;
        }

        // The game's achievements: the manager in the Managers, on for DirectorUp with the game's own
        // collection (the saves' name: RA_Rally_Achievement_1), and the targets of the achievements
        // won by time (AchievementManager.database, by achievement id).
        static void Achievements(Game g, GameObject managers)
        {
            DirectorUp du = managers.GetComponentInChildren<DirectorUp>(true);
            du.hasAchievements = true;
            foreach (Game game in Games)
            {
                if (game.Type == g.Type)
                    du.achievementCollection = game.Key;
            }
            GameObject go = Obj("AchievementManager", managers, "AchievementManager");
            AchievementManager manager = Add<AchievementManager>(go);
            manager.database.achievements = new AchievementData[4];
            for (int i = 0; i < manager.database.achievements.Length; i++)
                manager.database.achievements[i] = new AchievementData();
            manager.database.achievements[3].value = 60f;
        }

        // A cup's achievement on finishing a race: by time (finished within the target), by position
        // (at most that place; in a championship, the place at the cup's end), else any finish.
        static void Achievement(CupManager cup, int id, bool byTime = false, int byPosition = 0)
        {
            cup.achievementOnRaceFinish = true;
            cup.achievement = (AchievementID)id;
            cup.achievementByTime = byTime ? 1 : 0;
            cup.achievementByPosition = byPosition;
        }

        // The cup's second achievement on finishing a race, by position.
        static void SecondAchievement(CupManager cup, int id, int byPosition)
        {
            cup.achievementOnRaceFinish2 = true;
            cup.achievement2 = (AchievementID)id;
            cup.achievementByPosition2 = byPosition;
        }
    }
}
