/*
 * On scene start, writes each player's final race position with an ordinal suffix and sets the
 * label's bottom gradient colour by place. Places 1, 2 and 3 each get their own colour, and every
 * other place shares one. In two-player mode, the second label is activated and filled from
 * finalPosition2 with "Player N:" prefixes. In single-player mode, the text starts with a
 * localized "your position" banner. Both modes then set forceReloadGame on GameMaster.
 */
using UnityEngine;

public class F1LoseMenuLabel : MonoBehaviour
{
    public UILabel position1;

    public UILabel position2;

    private GameMaster gameMaster;

    private void Start()
    {
        gameMaster = GameMaster.Instance;
        if (gameMaster.TwoPlayers)
        {
            // Only the two-player branch activates position2, and the single-player branch leaves
            // its active state as it was.
            position2.gameObject.SetActive(true);
            int num;
            switch (num = gameMaster.finalPosition)
            {
                case 1:
                    position1.text = "Player 1: 1st";
                    position1.gradientBottom = new Color32(246, 209, 4, byte.MaxValue);
                    break;
                case 2:
                    position1.text = "Player 1: 2nd";
                    position1.gradientBottom = Color.gray;
                    break;
                case 3:
                    position1.text = "Player 1: 3rd";
                    position1.gradientBottom = new Color32(199, 119, 34, byte.MaxValue);
                    break;
                default:
                    // Any place other than 1 to 3 takes the number itself plus "th", so position 5
                    // gives "Player 1: 5th".
                    position1.text = "Player 1: " + num + "th";
                    position1.gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
                    break;
            }
            switch (num = gameMaster.finalPosition2)
            {
                case 1:
                    position2.text = "Player 2: 1st";
                    position2.gradientBottom = new Color32(246, 209, 4, byte.MaxValue);
                    break;
                case 2:
                    position2.text = "Player 2: 2nd";
                    position2.gradientBottom = Color.gray;
                    break;
                case 3:
                    position2.text = "Player 2: 3rd";
                    position2.gradientBottom = new Color32(199, 119, 34, byte.MaxValue);
                    break;
                default:
                    position2.text = "Player 2: " + num + "th";
                    position2.gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
                    break;
            }
        }
        else
        {
            int num;
            switch (num = gameMaster.finalPosition)
            {
                case 1:
                    // Only the prefix is localized here; the ordinal suffixes stay in English.
                    position1.text = Localization.instance.Get("BANNER_YOURPOSITION") + ": 1st";
                    position1.gradientBottom = new Color32(246, 209, 4, byte.MaxValue);
                    break;
                case 2:
                    position1.text = Localization.instance.Get("BANNER_YOURPOSITION") + ": 2nd";
                    position1.gradientBottom = Color.gray;
                    break;
                case 3:
                    position1.text = Localization.instance.Get("BANNER_YOURPOSITION") + ": 3rd";
                    position1.gradientBottom = new Color32(199, 119, 34, byte.MaxValue);
                    break;
                default:
                    position1.text = Localization.instance.Get("BANNER_YOURPOSITION") + ": " + num + "th";
                    position1.gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
                    break;
            }
        }
        // Runs after the labels are filled and in both modes, so GameMaster is flagged whenever
        // this screen starts.
        gameMaster.forceReloadGame = true;
    }
}
