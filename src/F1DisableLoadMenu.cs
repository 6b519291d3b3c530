/*
 * Enables or disables a load button and fills its label from the championship progress stored on
 * GameMaster. Progress exists when the circuit index is above 0 or the season is above 1. Without
 * progress, the button is shown disabled, its collider is switched off so it takes no clicks, and
 * the label shows a localized no-data message. With progress, the label shows the localized grand
 * prix name and the season number. Two-player mode reads the separate fields ending in 1, and both
 * Start and OnEnable recompute the state.
 */
using System;
using UnityEngine;

public class F1DisableLoadMenu : MonoBehaviour
{
    /// <summary>
    /// Only ever set to true inside InfoTextToLabel, so callers reset it to false before each call
    /// to avoid keeping a stale result.
    /// </summary>
    private bool HasToLoad;

    public UILabel label;

    private GameManager gameManager;

    private GameMaster gameMaster;

    private void Start()
    {
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;
        HasToLoad = false;
        InfoTextToLabel();
    }

    /// <summary>
    /// On the first activation Unity calls OnEnable before Start, so the singletons may still be
    /// null here and are fetched if missing.
    /// </summary>
    private void OnEnable()
    {
        if (gameManager == null)
        {
            gameManager = GameManager.Instance;
        }
        if (gameMaster == null)
        {
            gameMaster = GameMaster.Instance;
        }
        HasToLoad = false;
        InfoTextToLabel();
        if (!HasToLoad)
        {
            base.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
            GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            base.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            GetComponent<BoxCollider>().enabled = true;
        }
    }

    private void InfoTextToLabel()
    {
        if (gameMaster.TwoPlayers)
        {
            // Circuit 0 in season 1 means nothing has been played yet, so it counts as no data;
            // circuit 3 in season 1, or circuit 0 in season 2, enables loading.
            if (gameMaster.raceCircuit1 > 0 || gameMaster.championshipSession1 > 1)
            {
                HasToLoad = true;
            }
            if (!HasToLoad)
            {
                base.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
                GetComponent<BoxCollider>().enabled = false;
                label.text = Localization.Localize("LABEL_CHAMPIONSHIP_NO_DATA");
            }
            else
            {
                base.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
                GetComponent<BoxCollider>().enabled = true;
                // Indices 0 to 9 each map to one grand prix; the English country name after the
                // space becomes the localization key on the next line.
                switch (gameMaster.raceCircuit1)
                {
                    case 0:
                        label.text = "GP: USA";
                        break;
                    case 1:
                        label.text = "GP: Canada";
                        break;
                    case 2:
                        label.text = "GP: Italy";
                        break;
                    case 3:
                        label.text = "GP: France";
                        break;
                    case 4:
                        label.text = "GP: UK";
                        break;
                    case 5:
                        label.text = "GP: Germany";
                        break;
                    case 6:
                        label.text = "GP: Spain";
                        break;
                    case 7:
                        label.text = "GP: Brasil";
                        break;
                    case 8:
                        label.text = "GP: China";
                        break;
                    case 9:
                        label.text = "GP: Japan";
                        break;
                }
                // Splitting on the space keeps the prefix and translates the country word, e.g.
                // "GP: Italy" becomes "GP:" + " " + Localization.instance.Get("Italy").
                label.text = label.text.Split(' ')[0] + " " + Localization.instance.Get(label.text.Split(' ')[1]);
                // Appends three spaces, the localized season word and the session number, giving
                // for example "GP: <localized Italy>   <localized Season>: 2".
                label.text = label.text + "   " + Localization.instance.Get("LABEL_SEASON") + ": " + gameMaster.championshipSession1;
            }
        }
        else
        {
            // The single-player branch applies the same no-data rule, using raceCircuit and
            // championshipSession instead of the player-1 fields.
            if (gameMaster.raceCircuit > 0 || gameMaster.championshipSession > 1)
            {
                HasToLoad = true;
            }
            if (!HasToLoad)
            {
                base.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
                GetComponent<BoxCollider>().enabled = false;
                label.text = Localization.Localize("LABEL_CHAMPIONSHIP_NO_DATA");
            }
            else
            {
                base.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
                GetComponent<BoxCollider>().enabled = true;
                switch (gameMaster.raceCircuit)
                {
                    case 0:
                        label.text = "GP: USA";
                        break;
                    case 1:
                        label.text = "GP: Canada";
                        break;
                    case 2:
                        label.text = "GP: Italy";
                        break;
                    case 3:
                        label.text = "GP: France";
                        break;
                    case 4:
                        label.text = "GP: UK";
                        break;
                    case 5:
                        label.text = "GP: Germany";
                        break;
                    case 6:
                        label.text = "GP: Spain";
                        break;
                    case 7:
                        label.text = "GP: Brasil";
                        break;
                    case 8:
                        label.text = "GP: China";
                        break;
                    case 9:
                        label.text = "GP: Japan";
                        break;
                }
                label.text = label.text.Split(' ')[0] + " " + Localization.instance.Get(label.text.Split(' ')[1]);
                label.text = label.text + "   " + Localization.instance.Get("LABEL_SEASON") + ": " + gameMaster.championshipSession;
            }
        }
    }
}
