/*
 * Fetches the current user's People friends list through FriendsManager and turns it into an array
 * of display names, with the local player's XboxName appended last. LoadFriends only requests a
 * refresh. OnFriendsListRefreshComplete then records the user id and group type, and SaveData
 * reads the cached list for them.
 */
using Friends;
using UnityEngine;
using UnityPlugin;

public class FriendsLeaderboard : MonoBehaviour
{
    private string[] _friendNames;
    
    private int uid;
    private SocialGroupType type;
    
    void Start()
    {
    }

    public void ResetFriends()
    {
        _friendNames = null;
        uid = -1;

        OnScreenLog.Add("FriendsLeaderboard: friends data reset");
    }
    
    private bool firstTime = true;
    void Update()
    {
        if (firstTime == true)
        {
            firstTime = false;
            return;
        }
    }

    public void LoadFriends()
    {
        int size = System.Enum.GetValues(typeof(SocialGroupType)).Length;
        string groupName = System.Enum.GetName(typeof(SocialGroupType), SocialGroupType.People);

        OnScreenLog.Add("FriendsLeaderboard: requesting refresh of the [" + groupName +
                        "] list for this user [" + GameMaster.Instance.currentUser + "]\n");
        
        // Only a false return is reported here; the list itself is read later by SaveData.
        if (!FriendsManager.RefreshFriendsListForUser(GameMaster.Instance.currentUser, SocialGroupType.People))
        {
            OnScreenLog.Add("FriendsLeaderboard: refresh failed when trying to get social list for user\n");
        }
    }
    
    public void OnFriendsListRefreshComplete(int uid, SocialGroupType type, FriendsList list)
    {
        
        SetUserId(uid);
        SetSocialGroupType(type);
        
        // SaveData looks the list up by the stored uid and type, so both setters must run before
        // it.
        SaveData();
    }
    
    public void SaveData()
    {
        FriendsList friends = FriendsManager.GetFriendsListForUser(uid, type);

        // One extra slot holds the local player: 3 friends give a length-4 array, with indices 0
        // to 2 for friends and 3 for the player.
        _friendNames = new string[friends.Length + 1];
        for (int i = 0; i < _friendNames.Length - 1; i++)
        {
            _friendNames[i] = friends[i].GameDisplayName;
        }

        _friendNames[_friendNames.Length - 1] = GameMaster.Instance.XboxName;
        

        OnScreenLog.Add("FriendsLeaderboard: current player: " + _friendNames[_friendNames.Length - 1] + " set up at last position of list");
    }

    public void SetUserId(int id)
    {
        uid = id;
    }

    public void SetSocialGroupType(SocialGroupType t)
    {
        type = t;
    }
}
