/*
 * Runs a users demo menu on top of the users manager. Start creates the manager and hooks its user
 * events, each of which only writes a line to the on-screen log. The first Update shows the intro
 * text with setup warnings, and later calls complete any pending sign-out deferral. HandleMenu
 * lists one button per user plus three privacy requests, and picking a user stores it in
 * CurrentUser. The privacy callbacks format their results and pass them to DisplayUser, which
 * shows that user's details followed by the extra text.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

namespace Users
{
    public class UsersMainMenu : MonoBehaviour, IMenu
    {
        /// <summary>
        /// The intro text is shown on the first Update and again when the user list becomes empty.
        /// </summary>
        string defaultDisplayString = ""
                                      + "Users Example\n"
                                      + "--------------------------------\n\n"
                                      + "This demo attempts to demonstrate some of the functionality of the Native Users plugin.\n"
                                      + "Select and back follow the normal button conventions when navigating the menus.\n"
                                      + "Most of the functionality in this demo will require you to manipulate your user list"
                                      + " through the system HUD.";

        /// <summary>
        /// This starts true so nothing is rewritten before any user has been listed. HandleMenu
        /// clears it while user buttons are shown, so it can restore the intro text once, not on
        /// every call, after the list empties.
        /// </summary>
        bool haveUpdated = true;
        /// <summary>
        /// This flag makes the setup checks in Update run only on the first frame.
        /// </summary>
        bool firstTime = true;
        /// <summary>
        /// The first Update clears this when the service config id or title id is empty, and while
        /// it is false the three privacy buttons are disabled.
        /// </summary>
        bool allowPrivacy = true;
        /// <summary>
        /// The sign-out-started handler sets this, and the next Update completes it and clears it.
        /// </summary>
        SignOutDeferral deferral;
        /// <summary>
        /// This stays null until a user button is pressed, and DisplayUser and the privacy requests
        /// read it.
        /// </summary>
        User CurrentUser;

        public void DisplayText(string text)
        {
            gameObject.GetComponent<DisplayWindow>().SetFromText(text);
        }

        void PluginLogManager_OnLog(UnityPluginLog.LogChannels channel, string message)
        {
            // Only PERF and ERROR messages in debug builds reach the Unity error log, and the rest
            // are dropped.
            if (Debug.isDebugBuild)
            {
                if ((channel == UnityPluginLog.LogChannels.PERF) || (channel == UnityPluginLog.LogChannels.ERROR))
                {
                    Debug.LogError(message);
                }
            }
        }

        // Use this for initialization
        void Start()
        {
            OnScreenLog.Add("Users Example Starting Up\n");

            // The plugin log manager is created and subscribed only in debug builds, which matches
            // the check inside the handler.
            if (Debug.isDebugBuild)
            {
                UnityPluginLog.PluginLogManager.Create("");
                UnityPluginLog.PluginLogManager.OnLog += PluginLogManager_OnLog;
            }

            // The manager is created before any of its events are hooked up.
            UsersManager.Create(0);
            UsersManager.OnUsersChanged                           += OnUsersChanged;
            UsersManager.OnUserSignIn                             += OnUserSignIn;
            UsersManager.OnUserSignOut                            += OnUserSignOut;
            UsersManager.OnSignOutStarted                         += OnUserSignOutStarted;
            UsersManager.OnDisplayInfoChanged                     += OnUserDisplayInfoChange;
            UsersManager.OnAppCurrentUserChanged                  += OnAppCurrentUserChange;
        }

        void OnUsersChanged(int id, bool wasAdded)
        {
            OnScreenLog.Add("> Users List Changed [" + id + "] [" + (wasAdded?"Added": "Removed") + "]\n");
        }

        void OnUserSignIn(int id)
        {
            OnScreenLog.Add("> User Signed In: [" + id + "]\n");
        }

        void OnUserSignOut(int id)
        {
            OnScreenLog.Add("> User Signed Out: [" + id + "]\n");
        }

        void OnUserSignOutStarted(int id, IntPtr deferred)
        {
            OnScreenLog.Add("> User Signed Out Started: [" + id + "]\n");

            // If the user doesn't block sign out,
            // he must create a deferral for the things he needs to do before closing
            deferral = new SignOutDeferral(deferred);
        }

        void OnUserDisplayInfoChange(int id)
        {
            OnScreenLog.Add("> User Display Info Changed: [" + id + "]\n");
        }

        void OnAppCurrentUserChange()
        {
            // The user is read back from the manager rather than taken from the event, and a null
            // user is shown as "no App Current User".
            User currentUser = UsersManager.GetAppCurrentUser();
            string displayValue = "no App Current User";
            if (currentUser != null)
            {
                displayValue = currentUser.Id + ": " + currentUser.OnlineID;
            }
            OnScreenLog.Add("> App Current User Changed: [" + displayValue + "]\n");
        }

        // Update is called once per frame
        void Update()
        {
            if (firstTime)
            {
                string errorMsg = "";
                // If nobody is signed in, a note is added and a sign-in request is made.
                if (!UsersManager.IsSomeoneSignedIn)
                {
                    errorMsg = "\n\nNOTE: Someone must be signed in to use this demo, please sign someone in!";
                    UsersManager.RequestSignIn();
                }

                // An empty service config id or title id adds an error and disables the privacy
                // buttons, and the current value is echoed after it.
                if (ConsoleUtils.ConsoleUtilsManager.PrimaryServiceConfigId() == "")
                {
                    errorMsg += "\n\n ** ERROR you must have your SCID set to something valid to use the privacy APIs, we would suggest: 00000000-0000-0000-0000-000000000000 on UTDK.0" +
                               "\n    >> Current is: " + ConsoleUtils.ConsoleUtilsManager.PrimaryServiceConfigId();
                    allowPrivacy = false;
                }

                if (ConsoleUtils.ConsoleUtilsManager.TitleIdHex() == "")
                {
                    errorMsg += "\n\n ** ERROR you must have your TitleId set to something valid on this sandbox to use the privacy APIs, we would suggest: 00000000 on UTDK.0" +
                               "\n    >> Current is: " + ConsoleUtils.ConsoleUtilsManager.TitleIdHex();
                    allowPrivacy = false;
                }

                // A sandbox other than the two listed only adds a warning and does not change
                // allowPrivacy.
                if ((ConsoleUtils.ConsoleUtilsManager.SandboxId() != "XDKS.1") && (ConsoleUtils.ConsoleUtilsManager.SandboxId() != "UTDK.0"))
                {
                    errorMsg += "\n\n ** WARNING you must have your SandboxId set to a valid sandbox for the TID and SCID provided to use the Privacy APIs, we would suggest UTDK.0" +
                               "\n    >> Current is: " + ConsoleUtils.ConsoleUtilsManager.SandboxId();
                }

                DisplayText(defaultDisplayString + errorMsg);

                firstTime = false;
            }
           
            if (deferral != null)
            {
                OnScreenLog.Add("> Deferral release\n");
                // Complete is called once per deferral, because the field is cleared right after.
                deferral.Complete();
                deferral = null;
            }
        }

        void OnGUI()
        {

        }

        /// <summary>
        /// CurrentUser is used without a null check, so callers run only after a user is chosen.
        /// The button handler sets it first, and the privacy requests are started only when it is
        /// non-null.
        /// </summary>
        public void DisplayUser(string additionalText = "")
        {
            User user = CurrentUser;
            string fromGameServer = "";
            DisplayText("User: " + user.OnlineID
            + "\n-------------------------------------------"
            + "\nAppDispName:\t" + user.ApplicationDisplayName + "\t\t\t\t\t\t\tGameName:\t" + user.GameDisplayName
            + "\nUserId:\t\t\t" + user.UID + "\t\t\tId:    \t" + user.Id
            + "\nIsSignedIn:\t" + ((user.IsSignedIn) ? "True " : "False ") + "\t\t\t\t\t\t\t\t\t\tIsGuest:\t" + ((user.IsGuest) ? "True" : "False")
            + "\nGamerScore:\t[" + user.GamerScore.ToString() + "]\t\t\t\t\t\t\t\t\t\t\tReputation:\t[" + user.Reputation.ToString() + "]"
            + "\nAgeGroup:\t\t" + user.AgeGroup.ToString() + "\t\t\t\t\t\t\t\t\t\tHasSponsor:\t" + ((user.HasSponsor) ? "True [" : "False [") + user.SponsorId + "]"
            + "\nOnlineHash:\t" + user.OnlineHash
            + "\n" + fromGameServer
            + "\n" + additionalText);
        }

        public void OnMuteListAvailable(MuteList list, UnityAOT.GetObjectAsyncOp<MuteList> op)
        {
            // On failure the HRESULT is logged as eight hex digits (a Result of 5 prints
            // "00000005") and the display is left as it was.
            if (!op.Success)
            {
                OnScreenLog.Add("Mute list request failed: HRESULT 0x" + op.Result.ToString("X8"));
                return;
            }

            StringBuilder displayString = new StringBuilder();

            displayString.Append("MUTE LIST\n============\n");
            // Each entry goes on its own line under the heading, shown below the details of
            // whichever user is CurrentUser when the callback runs.
            foreach (string str in list)
            {
                displayString.Append(str);
                displayString.Append("\n");
            }

            DisplayUser(displayString.ToString());
        }

        public void OnAvoidListAvailable(AvoidList list, UnityAOT.GetObjectAsyncOp<AvoidList> op)
        {
            // This follows the same failure and formatting rules as the mute list callback.
            if (!op.Success)
            {
                OnScreenLog.Add("Avoid list request failed: HRESULT 0x" + op.Result.ToString("X8"));
                return;
            }

            StringBuilder displayString = new StringBuilder();

            displayString.Append("AVOID LIST\n============\n");
            foreach (string str in list)
            {
                displayString.Append(str);
                displayString.Append("\n");
            }

            DisplayUser(displayString.ToString());
        }

        private void OnPermissionCheckComplete(PermissionCheckResult result, UnityAOT.GetObjectAsyncOp<PermissionCheckResult> op)
        {
            if (!op.Success)
            {
                OnScreenLog.Add("Permission check failed: HRESULT 0x" + op.Result.ToString("X8"));
                return;
            }

            StringBuilder displayString = new StringBuilder();

            displayString.Append("PERMISSION CHECK\n"
                               + "=======================\n");

            displayString.Append("NAME:    " + result.PermissionRequested + "\n");

            displayString.Append("STATE:  " + (result.IsAllowed ? "Allowed\n" : "Denied\n"));

            // Deny reasons are listed only for a denied check, each as "reason : restricted
            // setting".
            if (!result.IsAllowed)
            {
                foreach (PermissionDenyReason reason in result.DenyReasons)
                {
                    displayString.Append("  > " + reason.Reason + " : " + reason.RestrictedSetting + "\n");
                }
            }

            DisplayUser(displayString.ToString());
        }

        public void HandleMenu(MenuLayout layout, Menu self)
        {
            if (UsersManager.Users.Count > 0)
            {
                // There is one button per user plus the three privacy buttons, so two users give
                // 5.
                int BUTTON_COUNT = UsersManager.Users.Count + 3;
                layout.Update(BUTTON_COUNT);

                foreach (var user in UsersManager.Users)
                {
                    // A true return makes that user current and shows their details straight away.
                    if (layout.AddButtonWithIndex(user.OnlineID,true))
                    {
                        CurrentUser = user;
                        DisplayUser();
                    }
                }

                // The second argument is true only when a user has been chosen and the setup
                // checks left allowPrivacy set.
                if (layout.AddButtonWithIndex("Get Mute List", (CurrentUser != null) && allowPrivacy))
                {
                    // The result comes back later through OnMuteListAvailable.
                    PrivacyService.GetMuteListAsync(CurrentUser.Id, new UnityAOT.GetObjectAsyncOp<MuteList>.GetObjectAsyncCallback(OnMuteListAvailable));
                }

                if (layout.AddButtonWithIndex("Get Avoid List", (CurrentUser != null) && allowPrivacy))
                {
                    PrivacyService.GetAvoidListAsync(CurrentUser.Id, new UnityAOT.GetObjectAsyncOp<AvoidList>.GetObjectAsyncCallback(OnAvoidListAvailable));
                }

                if (layout.AddButtonWithIndex("Check PlayMultiplayer Permission", (CurrentUser != null) && allowPrivacy))
                {
                    // The current user's PlayMultiplayer permission is checked with their own UID
                    // as the target user.
                    PrivacyService.CheckPermissionWithTargetUserAsync(CurrentUser.Id,
                                                                      PermissionIdConstants.PlayMultiplayer,
                                                                      CurrentUser.UID,
                                                                      new UnityAOT.GetObjectAsyncOp<PermissionCheckResult>.GetObjectAsyncCallback(OnPermissionCheckComplete));
                }

                // This records that user buttons were shown, so an empty list later brings back
                // the intro text.
                haveUpdated = false;
            }
            else
            {
                // With no users, the intro text is written only once until users appear again.
                if (!haveUpdated)
                {
                    haveUpdated = true;
                    DisplayText(defaultDisplayString);
                }
            }
        }
    }
}
