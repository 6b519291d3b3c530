using System;
using UnityEngine;

// Unlocks the game's achievements (on the object tagged "AchievementManager"). An achievement
// once unlocked stays unlocked: it is saved with the game's other data.
public class AchievementManager : MonoBehaviour
{
    public AchievementDatabase database = new AchievementDatabase();

    public void UnlockAchievement(DirectorUp.Achievement achievement)
    {
        string key = DirectorUp._achievementCollection + "_Achievement_" + (int)achievement;
        if (SaveManager.GetInt(key, 0) == 1)
        {
            return;
        }

        SaveManager.SetInt(key, 1);
        SaveManager.Save();
        Debug.Log("AchievementManager: achievement " + (int)achievement + " unlocked");
    }
}

// The achievements of the game, indexed by AchievementID.
[Serializable]
public class AchievementDatabase
{
    public AchievementData[] achievements = new AchievementData[0];
}

[Serializable]
public class AchievementData
{
    // The target of the achievement: e.g. the best time to beat, in seconds.
    public float value;
}
