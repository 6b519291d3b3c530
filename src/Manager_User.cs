using System;
using UnityEngine;
using Steamworks;

// The player's user: the names shown for the player (the platform nick name, else the PC user
// name), the save folder of the running game and the score to send to the rankings.
public class Manager_User : MonoBehaviour
{
    public string titleDirName = "";

    public static string _titleDirName = "";
    public static string _currentUserNickName = "";
    public static string _pcUserName = "";

    private static int currentUserScore;

    void Awake()
    {
        UpdateTitleDirName();
        UpdateUserInfo();
    }

    public void UpdateTitleDirName()
    {
        _titleDirName = titleDirName;
    }

    public void UpdateUserInfo()
    {
        _pcUserName = Environment.UserName;
        _currentUserNickName = SteamManager.Initialized ? SteamFriends.GetPersonaName() : "";
    }

    public static void SetCurrentUserScore(int score)
    {
        currentUserScore = score;
    }

    public static int GetCurrentUserScore()
    {
        return currentUserScore;
    }
}
