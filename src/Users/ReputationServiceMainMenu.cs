/*
 * Demo menu that checks console setup, then offers two buttons that query or submit reputation
 * data for the signed-in user. Update repeats its setup check every frame while firstTime is true.
 * firstTime stays true while sign-in, SCID or TitleId messages remain, and HandleMenu shows no
 * buttons until it clears. The two async callbacks log their outcome to OnScreenLog, and the
 * history callback also replaces the window text. In debug builds, plugin PERF and ERROR messages
 * are forwarded to Unity's error log.
 */
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityPlugin;
using System;

namespace Users
{
    public class ReputationServiceMainMenu : MonoBehaviour, IMenu
    {
        /// <summary>
        /// Header text that Update places above any setup messages.
        /// </summary>
        string defaultDisplayString = "ReputationService Example\n"
                                      + "--------------------------------\n\n"
                                      + "This demo attempts to demonstrate some of the methods associated with the reputation service\n";

        /// <summary>
        /// Gates both the setup check in Update and the buttons in HandleMenu; it is cleared only
        /// once no blocking message is left.
        /// </summary>
        bool firstTime = true;
        /// <summary>
        /// Keeps RequestSignIn to a single call, even though the check runs again every frame until
        /// someone signs in.
        /// </summary>
        bool signInRequested = false;
        SignOutDeferral deferral;
        /// <summary>
        /// Stays null until Update finds a signed-in user; both buttons are passed whether it is
        /// set.
        /// </summary>
        User CurrentUser;
        
        public void DisplayText(string text)
        {
            // Needs a DisplayWindow on the same GameObject, and each call replaces the whole shown
            // text.
            gameObject.GetComponent<DisplayWindow>().SetFromText(text);
        }

        void PluginLogManager_OnLog(UnityPluginLog.LogChannels channel, string message)
        {
            if (Debug.isDebugBuild)
            {
                // Messages on any other channel are dropped.
                if ((channel == UnityPluginLog.LogChannels.PERF) || (channel == UnityPluginLog.LogChannels.ERROR))
                {
                    Debug.LogError(message);
                }
            }
        }

        // Use this for initialization
        void Start()
        {
            OnScreenLog.Add("ReputationService Example Starting Up\n");

            if (Debug.isDebugBuild)
            {
                UnityPluginLog.PluginLogManager.Create("");
                // The handler is subscribed only in debug builds, so it never runs in release
                // builds.
                UnityPluginLog.PluginLogManager.OnLog += PluginLogManager_OnLog;
            }

            // Start runs before the first Update, so the manager exists before Update queries
            // IsSomeoneSignedIn.
            UsersManager.Create(0);
        }

        void Update()
        {
            if (firstTime)
            {
                string errorMsg = "";
                if (!UsersManager.IsSomeoneSignedIn)
                {
                    errorMsg = "\n\nNOTE: Someone must be signed in to use this demo, please sign someone in!";
                    if (!signInRequested)
                    {
                        UsersManager.RequestSignIn();
                        signInRequested = true;
                    }
                }
                else
                {
                    // Takes the first entry of the signed-in users list.
                    CurrentUser = UsersManager.Users[0];

                }

                if (ConsoleUtils.ConsoleUtilsManager.PrimaryServiceConfigId() == "")
                {
                    errorMsg += "\n\n ** ERROR you must have your SCID set to something valid to use the privacy APIs, we would suggest: 00000000-0000-0000-0000-000000000000 on UTDK.0" +
                               "\n    >> Current is: " + ConsoleUtils.ConsoleUtilsManager.PrimaryServiceConfigId();
                }

                if (ConsoleUtils.ConsoleUtilsManager.TitleIdHex() == "")
                {
                    errorMsg += "\n\n ** ERROR you must have your TitleId set to something valid on this sandbox to use the privacy APIs, we would suggest: 00000000 on UTDK.0" + 
                               "\n    >> Current is: " + ConsoleUtils.ConsoleUtilsManager.TitleIdHex();
                }

                // This is computed before the sandbox check, so a sandbox mismatch only warns. For
                // example, with a user signed in, SCID and TitleId set and another sandbox,
                // blocking is false: the warning is shown once and the buttons then appear.
                bool blocking = !String.IsNullOrEmpty(errorMsg);
                if( (ConsoleUtils.ConsoleUtilsManager.SandboxId() != "XDKS.1")  &&  (ConsoleUtils.ConsoleUtilsManager.SandboxId() != "UTDK.0"))
                {
                    errorMsg += "\n\n ** WARNING you must have your SandboxId set to a valid sandbox for the TID and SCID provided to use the Privacy APIs, we would suggest UTDK.0" +
                               "\n    >> Current is: " + ConsoleUtils.ConsoleUtilsManager.SandboxId() ;
                }

                DisplayText(defaultDisplayString + errorMsg);
                // While blocking is true, the whole check runs again next frame, which refreshes
                // the text and sign-in state until every error is resolved.
                firstTime = blocking;
            }
        }

        void OnGUI()
        {

        }

        /// <summary>
        /// Callback for GetReputationHistoryAsync. It overwrites the setup text with one block per
        /// entry in reputationList.
        /// </summary>
        public void OnReputationHistoryAvailable(ReputationList reputationList, UnityAOT.GetObjectAsyncOp<ReputationList> op)
        {
            if (!op.Success)
            {
                OnScreenLog.Add("ERROR: Failed to query users reputation history: 0x" + op.Result.ToString("X"));
            }
            else
            {
                OnScreenLog.Add("Reputation history returned Ok");
            }

            StringBuilder displayString = new StringBuilder();

            displayString.AppendFormat("\n\nReputation Report\n-------------------------------------\n");
            foreach (Reputation rep in reputationList)
            {
                displayString.AppendFormat("User:            {0} on {1}\n", rep.XboxUserId, rep.DateCreated);
                displayString.AppendFormat("Overall:        {0}\n", rep.OverallReputation);
                displayString.AppendFormat("Fair Play:     {0}\n", rep.FairplayReputation);
                displayString.AppendFormat("UGC:            {0}\n", rep.UserGeneratedContentReputation);
                displayString.AppendFormat("Communication: {0}\n\n", rep.CommunicationsReputation);
            }

            DisplayText(displayString.ToString());
        }

        /// <summary>
        /// Callback for SubmitReputationFeedbackAsync. The op.Success check and the status check
        /// are independent, and the second logs success for any status other than Error.
        /// </summary>
        public void OnReptuationSubmissionComplete(UnityPlugin.AsyncStatus status, UnityAOT.ActionAsyncOp op)
        {
            if (!op.Success)
            {
                OnScreenLog.Add("ERROR: Reputation submission failed: 0x" + op.Result.ToString("X"));
            }

            if (status == UnityPlugin.AsyncStatus.Error)
            { 
                OnScreenLog.Add("ERROR: Reputation submission had an unknown error");
            }
            else
            {
                OnScreenLog.Add("Reputation service reported successful submission.");
            }
        }

        public void HandleMenu(MenuLayout layout, Menu self)
        {
            if (firstTime)
            {
                //  Need to wait for the title to pop onto the screen
            }
            else
            {
                const int BUTTON_COUNT = 2;
                // Declares the number of buttons before they are added, so it must match the two
                // AddButtonWithIndex calls below.
                layout.Update(BUTTON_COUNT);

                if (layout.AddButtonWithIndex("Get Reputation History", (CurrentUser != null)))
                {
                    ReputationService.GetReputationHistoryAsync(CurrentUser.Id,
                                    new UnityAOT.GetObjectAsyncOp<ReputationList>.GetObjectAsyncCallback(OnReputationHistoryAvailable));
                }
                if (layout.AddButtonWithIndex("Report User", (CurrentUser != null)))
                {
                    // Sends a fixed CHEATING_EXPLOITING report with hard-coded text. Both the Id
                    // and the UID come from CurrentUser.
                    ReputationService.SubmitReputationFeedbackAsync(CurrentUser.Id,
                                    CurrentUser.UID,
                                    UnityPlugin.ReputationFeedbackType.CHEATING_EXPLOITING,
                                    "Example Game",
                                    "Testing", 
                                    "They said a bad word that I shall not repeat",
                                    new UnityAOT.ActionAsyncOp.ActionAsyncCallback(OnReptuationSubmissionComplete));
                }
            }
        }
    }
}
