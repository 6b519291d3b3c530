/*
 * Creates the users manager, logs every user that already has paired controllers at startup, and
 * then logs each later pairing change reported by the manager's OnControllerPairingChanged event.
 * The subscription is made right after UsersManager.Create(0), so the startup loop is what reports
 * pairings that existed before the handler was attached. Update rebuilds the full
 * user-to-controller list each frame and writes it to a separate window.
 */
using System.Text;
using UnityEngine;
using UnityPlugin;
using Users;

public class OnControllerPairingChangedSample : MonoBehaviour
{
    void Start()
    {
        // Create our users manager
        UsersManager.Create(0);
        UsersManager.OnControllerPairingChanged += OnControllerPairingChanged;

        // Show which users are paired at the start of the game and which controllers they are using
        foreach (User user in UsersManager.Users)
        {
            // Users with no paired controllers are left out of the startup log, while Update lists
            // every user.
            if (user.pairedControllerIds.Count>0)
            {
                string line = "Pairing found at startup:[" + user.Id + "]  " + user.OnlineID + ": ";
                foreach (ulong controllerId in user.pairedControllerIds)
                {
                    // Each id gets a trailing separator, so controllers 5 and 7 give a line ending
                    // in "5, 7, ".
                    line += controllerId + ", ";
                }
                OnScreenLog.Add(line);
            }
        }

        // Basic setup text
        StringBuilder builder = new StringBuilder();
        builder.Append("OnControllerPairingChanged Example\n");
        builder.Append("--------------------------------\n\n");
        builder.Append("This demo demonstrates how to track which user is using which controller using\n");
        builder.Append("the User.pairedControllerIds property and the OnControllerPairingChanged event.\n");

        gameObject.GetComponent<DisplayWindow>().SetFromText(builder.ToString());
    }

    void OnControllerPairingChanged(string controllerType, ulong controllerId, User previousUser, User user)
    {
        // Either side of the change may be null, and it is shown as "<null>" so the log line can
        // still be built.
        string previousUserOnlineId = (previousUser != null) ? previousUser.OnlineID : "<null>";
        string currentUserOnlineId = (user != null) ? user.OnlineID : "<null>";
        OnScreenLog.Add("OnControllerPairingChanged: " + controllerType + ":" + controllerId + " - " + previousUserOnlineId + "  ->  " + currentUserOnlineId);
    }

    // Update is called once per frame
    void Update()
    {
        // The text is rebuilt from empty every frame, so it always reflects the manager's current
        // pairings.
        string text = "";
        foreach (User user in UsersManager.Users)
        {
            text += "[" + user.Id + "]  " + user.OnlineID + " :  ";
            foreach (ulong controllerId in user.pairedControllerIds)
            {
                text += controllerId + ", ";
            }
            text += "\n";
        }
        // The scene must contain an object named "UserList" with a DisplayWindow, because it is
        // looked up by name on every frame.
        GameObject.Find("UserList").GetComponent<DisplayWindow>().SetFromText(text);
    }
}
