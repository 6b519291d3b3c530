// Stand-in for the Xbox One plugin's Friends namespace: this console is offline, so a friends list
// refresh fails and a user's friends list is empty.
using Users;

namespace Friends
{
    public enum SocialGroupType
    {
        People,
    }

    public class FriendsList
    {
        User[] friends = new User[0];

        public int Length
        {
            get { return friends.Length; }
        }

        public User this[int index]
        {
            get { return friends[index]; }
        }
    }

    public static class FriendsManager
    {
        public static bool RefreshFriendsListForUser(int userId, SocialGroupType type)
        {
            return false;
        }

        public static FriendsList GetFriendsListForUser(int userId, SocialGroupType type)
        {
            return new FriendsList();
        }
    }
}
