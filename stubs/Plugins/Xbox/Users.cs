// Stand-in for the Xbox One plugin's Users namespace: a console on which nobody is signed in
// until the player signs a user in or out from the console's home (SignIn/SignOut, the host's
// part), which raises the plugin's events. The controller a user signs in with is paired with
// that user (taken from whoever had it); a user who signs out loses their controllers. A sign-in
// request (the account picker) ends at once: with the user who signed in last, or with nobody
// (user id -1: the picker is dismissed). The privacy and reputation services answer with the
// offline error and empty lists.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityAOT;
using UnityPlugin;

namespace Users
{
    public enum AccountPickerOptions
    {
        DisplaySignInPageOnAppLaunch,
    }

    public class User
    {
        public int Id { get; set; }
        public string OnlineID;
        public string UID;
        public string ApplicationDisplayName;
        public string GameDisplayName;
        public string SponsorId;
        public string OnlineHash;
        public bool IsSignedIn;
        public bool IsGuest;
        public bool HasSponsor;
        public uint GamerScore;
        public int Reputation;
        public int AgeGroup;
        public List<ulong> pairedControllerIds = new List<ulong>();
    }

    public static class UsersManager
    {
        static List<User> users = new List<User>();
        static List<User> accounts = new List<User>();

        // Windows.Foundation.AsyncStatus.Completed
        const int Completed = 1;

        public static event Action<int, bool> OnUsersChanged;
        public static event Action<int> OnUserSignIn;
        public static event Action<int> OnUserSignOut;
        public static event Action<int, IntPtr> OnSignOutStarted;
        public static event Action<int> OnDisplayInfoChanged;
        public static event Action OnAppCurrentUserChanged;
        public static event Action<string, ulong, User, User> OnControllerPairingChanged;
        public static event Action<int, int> OnSignInComplete;

        public static List<User> Users
        {
            get { return users; }
        }

        public static bool IsSomeoneSignedIn
        {
            get { return users.Exists(u => u.IsSignedIn); }
        }

        public static void Create(int flags)
        {
        }

        public static User FindUserById(int id)
        {
            return users.Find(u => u.Id == id);
        }

        public static User GetAppCurrentUser()
        {
            return users.Find(u => u.IsSignedIn);
        }

        public static void RequestSignIn()
        {
            RequestSignIn(AccountPickerOptions.DisplaySignInPageOnAppLaunch, ulong.MaxValue);
        }

        public static void RequestSignIn(AccountPickerOptions options, ulong controllerId)
        {
            User user = users.Count > 0 ? users[users.Count - 1] : null;
            if (OnSignInComplete != null)
                OnSignInComplete(Completed, user != null ? user.Id : -1);
        }

        // ---- the console's home, where the player signs a user in or out (not the plugin's API)

        const string Gamepad = "Windows.Xbox.Input.Gamepad";

        public static void SignIn(string onlineId, ulong controllerId)
        {
            User user = accounts.Find(u => u.OnlineID == onlineId);
            if (user == null)
            {
                user = new User();
                user.Id = accounts.Count + 1;
                user.OnlineID = onlineId;
                user.GameDisplayName = onlineId;
                user.UID = user.Id.ToString();
                accounts.Add(user);
            }
            if (user.IsSignedIn)
            {
                Pair(controllerId, user);
                return;
            }
            user.IsSignedIn = true;
            users.Add(user);
            if (OnUsersChanged != null)
                OnUsersChanged(user.Id, true);
            if (OnUserSignIn != null)
                OnUserSignIn(user.Id);
            if (OnAppCurrentUserChanged != null)
                OnAppCurrentUserChanged();
            Pair(controllerId, user);
        }

        public static void SignOut(string onlineId)
        {
            User user = users.Find(u => u.OnlineID == onlineId);
            if (user == null)
                return;
            if (OnSignOutStarted != null)
                OnSignOutStarted(user.Id, IntPtr.Zero);
            user.IsSignedIn = false;
            users.Remove(user);
            foreach (ulong controllerId in user.pairedControllerIds.ToArray())
                Pair(controllerId, null);
            if (OnUserSignOut != null)
                OnUserSignOut(user.Id);
            if (OnUsersChanged != null)
                OnUsersChanged(user.Id, false);
            if (OnAppCurrentUserChanged != null)
                OnAppCurrentUserChanged();
        }

        static void Pair(ulong controllerId, User user)
        {
            User previous = accounts.Find(u => u.pairedControllerIds.Contains(controllerId));
            if (previous == user)
                return;
            if (previous != null)
                previous.pairedControllerIds.Remove(controllerId);
            if (user != null)
                user.pairedControllerIds.Add(controllerId);
            if (OnControllerPairingChanged != null)
                OnControllerPairingChanged(Gamepad, controllerId, previous, user);
        }
    }

    public class SignOutDeferral
    {
        public SignOutDeferral(IntPtr deferral)
        {
        }

        public void Complete()
        {
        }
    }

    public static class PermissionIdConstants
    {
        public const string PlayMultiplayer = "PlayMultiplayer";
    }

    public class PermissionDenyReason
    {
        public string Reason;
        public string RestrictedSetting;
    }

    public class PermissionCheckResult
    {
        public string PermissionRequested;
        public bool IsAllowed;
        public List<PermissionDenyReason> DenyReasons = new List<PermissionDenyReason>();
    }

    public class MuteList : IEnumerable<string>
    {
        List<string> xuids = new List<string>();

        public IEnumerator<string> GetEnumerator()
        {
            return xuids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class AvoidList : IEnumerable<string>
    {
        List<string> xuids = new List<string>();

        public IEnumerator<string> GetEnumerator()
        {
            return xuids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class PrivacyService
    {
        public static GetObjectAsyncOp<MuteList> GetMuteListAsync(int userId, GetObjectAsyncOp<MuteList>.GetObjectAsyncCallback callback)
        {
            return GetObjectAsyncOp<MuteList>.Finish(false, XboxLive.Offline, new MuteList(), callback);
        }

        public static GetObjectAsyncOp<AvoidList> GetAvoidListAsync(int userId, GetObjectAsyncOp<AvoidList>.GetObjectAsyncCallback callback)
        {
            return GetObjectAsyncOp<AvoidList>.Finish(false, XboxLive.Offline, new AvoidList(), callback);
        }

        public static GetObjectAsyncOp<PermissionCheckResult> CheckPermissionWithTargetUserAsync(int userId, string permissionId, string targetXboxUserId, GetObjectAsyncOp<PermissionCheckResult>.GetObjectAsyncCallback callback)
        {
            PermissionCheckResult result = new PermissionCheckResult();
            result.PermissionRequested = permissionId;
            return GetObjectAsyncOp<PermissionCheckResult>.Finish(false, XboxLive.Offline, result, callback);
        }
    }

    public class Reputation
    {
        public string XboxUserId;
        public DateTime DateCreated;
        public int OverallReputation;
        public int FairplayReputation;
        public int UserGeneratedContentReputation;
        public int CommunicationsReputation;
    }

    public class ReputationList : IEnumerable<Reputation>
    {
        List<Reputation> reputations = new List<Reputation>();

        public IEnumerator<Reputation> GetEnumerator()
        {
            return reputations.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class ReputationService
    {
        public static GetObjectAsyncOp<ReputationList> GetReputationHistoryAsync(int userId, GetObjectAsyncOp<ReputationList>.GetObjectAsyncCallback callback)
        {
            return GetObjectAsyncOp<ReputationList>.Finish(false, XboxLive.Offline, new ReputationList(), callback);
        }

        public static ActionAsyncOp SubmitReputationFeedbackAsync(int userId, string targetXboxUserId, ReputationFeedbackType feedbackType, string sessionName, string reasonMessage, string evidenceResourceId, ActionAsyncOp.ActionAsyncCallback callback)
        {
            return ActionAsyncOp.Finish(AsyncStatus.Error, false, XboxLive.Offline, callback);
        }
    }
}
