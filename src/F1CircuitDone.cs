/*
 * Builds the cup's end-of-race results screen. Start reads the last race standings from
 * GameMaster, turns each into display text and a token award, and fills UILabels and UITextures.
 * The built-in table gives 4 tokens for places 1–5, 3 for 6–10, 2 for 11–15 and 1 for 16–20. When
 * the cup from DirectorUp sets useCustomWinTokens, its own per-position array replaces that table.
 * A newly unlocked track, read once from the cup's hadUnlock flag, selects secondMenu over
 * firstMenu, and two-player mode fills a second player's labels.
 */
using System;
using UnityEngine;

public class F1CircuitDone : MonoBehaviour
{
    /// <summary>
    /// Shown when no new track was unlocked; hidden whenever secondMenu is shown.
    /// </summary>
    public GameObject firstMenu;

    /// <summary>
    /// Shown instead of firstMenu when the cup reported an unlock; it carries the unlock message
    /// and the unlockObjects.
    /// </summary>
    public GameObject secondMenu;

    /// <summary>
    /// Indexed by circuit number: on the unlock menu only the entry at
    /// GameMaster.lastUnlockedCircuit is activated and every other entry is hidden.
    /// </summary>
    public GameObject[] unlockObjects;

    /// <summary>
    /// Indices 0 and 1 are players 1 and 2 on firstMenu; indices 2 and 3 are players 1 and 2 on
    /// secondMenu. Start reads all four, so at least four entries are expected.
    /// </summary>
    public UILabel[] positionLabel;

    /// <summary>
    /// Index 0 holds the token message on firstMenu and index 1 holds it on secondMenu.
    /// </summary>
    public UILabel[] textLabel;

    /// <summary>
    /// Slots are filled from DirectorUp._positionTexture at standing minus one, and each slot is
    /// only touched when it is non-null.
    /// </summary>
    [Tooltip("0-1p single, 1-1p multi, 2-2p multi")]
    public UITexture[] positionTexture;

    /// <summary>
    /// Player 1's (or the sole player's) display text: "1st" to "3rd", the bare number for places
    /// 4–20 (a "th" is appended when shown), "OUT" for an unfinished race, or empty when a finished
    /// standing lies outside 1–20.
    /// </summary>
    private string position = "";

    /// <summary>
    /// Player 2's display text, built the same way as position.
    /// </summary>
    private string position2 = "";

    /// <summary>
    /// Tokens reported for player 1. It stays 0 when a finished standing falls outside 1–20 and
    /// custom tokens are off.
    /// </summary>
    private int carPoints;

    /// <summary>
    /// True when the cup reported a newly unlocked track; it selects the secondMenu layout.
    /// </summary>
    private bool unlock;

    private int carPoints2;

    private GameManager gameManager;

    private GameMaster gameMaster;

    /// <summary>
    /// Works in order: read the unlock flag, compute text and tokens per player, mark unfinished
    /// players OUT, clear the finish flags, reset label colours, then fill one of four layouts (one
    /// or two players, each with or without an unlock). The unlock layouts return early and never
    /// reach the position-texture code.
    /// </summary>
    private void Start()
    {
        unlock = false;
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;
        // During training the unlock is neither shown nor cleared, so a pending unlock waits for a
        // non-training results screen.
        if (!GameMaster.Instance.isTraining1 && !GameMaster.Instance.isTraining)
        {
            unlock = gameManager.Cup.hadUnlock;
            if (unlock)
            {
                // Clearing the flag makes the unlock announcement one-shot, so the next results
                // screen won't repeat it.
                gameManager.Cup.hadUnlock = false;
                global::UnityEngine.Debug.Log("CupManager: unlocked new track");
            }
        }
        // Two-player mode reads previousStanding1 and previousStanding2; single player reads
        // previousStanding.
        if (gameMaster.TwoPlayers)
        {
            if (gameMaster.finishedRace)
            {
                // Example: standing 2 gives "2nd" and 4 tokens; standing 7 gives "7" and 3 tokens;
                // standing 14 gives "14" and 2 tokens.
                switch (gameMaster.previousStanding1)
                {
                    case 1:
                        position = "1st";
                        carPoints = 4;
                        break;
                    case 2:
                        position = "2nd";
                        carPoints = 4;
                        break;
                    case 3:
                        position = "3rd";
                        carPoints = 4;
                        break;
                    case 4:
                        // The reset loop after the OUT handling sets every label's gradient again,
                        // so the colours seen on screen come from the layout blocks further down.
                        positionLabel[2].gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
                        position = gameMaster.previousStanding1.ToString() ?? "";
                        carPoints = 4;
                        break;
                    case 5:
                        positionLabel[2].gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
                        position = gameMaster.previousStanding1.ToString() ?? "";
                        carPoints = 4;
                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        positionLabel[2].gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
                        position = gameMaster.previousStanding1.ToString() ?? "";
                        carPoints = 3;
                        break;
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                        positionLabel[2].gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
                        position = gameMaster.previousStanding1.ToString() ?? "";
                        carPoints = 2;
                        break;
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                    case 20:
                        positionLabel[2].gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
                        position = gameMaster.previousStanding1.ToString() ?? "";
                        carPoints = 1;
                        break;
                }
                
                // Custom tokens replace the table value. The array is indexed by standing minus
                // one, so standing 3 reads element 2, and a standing past the array's end gets
                // defaultWinTokens.
                if (DirectorUp._cup.useCustomWinTokens)
                {
                    if (gameMaster.previousStanding1 - 1 < DirectorUp._cup.TokensWinByPosition.Length)
                    {
                        carPoints = DirectorUp._cup.TokensWinByPosition[gameMaster.previousStanding1 - 1];
                    }
                    else
                    {
                        carPoints = DirectorUp._cup.defaultWinTokens;
                    }
                }
            }
            // Player 2 uses the same table and custom-token override as player 1 but leaves the
            // label colours alone.
            if (gameMaster.finishedRace2)
            {
                switch (gameMaster.previousStanding2)
                {
                    case 1:
                        position2 = "1st";
                        carPoints2 = 4;
                        break;
                    case 2:
                        position2 = "2nd";
                        carPoints2 = 4;
                        break;
                    case 3:
                        position2 = "3rd";
                        carPoints2 = 4;
                        break;
                    case 4:
                        position2 = gameMaster.previousStanding2.ToString() ?? "";
                        carPoints2 = 4;
                        break;
                    case 5:
                        position2 = gameMaster.previousStanding2.ToString() ?? "";
                        carPoints2 = 4;
                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        position2 = gameMaster.previousStanding2.ToString() ?? "";
                        carPoints2 = 3;
                        break;
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                        position2 = gameMaster.previousStanding2.ToString() ?? "";
                        carPoints2 = 2;
                        break;
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                    case 20:
                        position2 = gameMaster.previousStanding2.ToString() ?? "";
                        carPoints2 = 1;
                        break;
                }
                if (DirectorUp._cup.useCustomWinTokens)
                {
                    if (gameMaster.previousStanding2 - 1 < DirectorUp._cup.TokensWinByPosition.Length)
                    {
                        carPoints2 = DirectorUp._cup.TokensWinByPosition[gameMaster.previousStanding2 - 1];
                    }
                    else
                    {
                        carPoints2 = DirectorUp._cup.defaultWinTokens;
                    }
                }
            }
        }
        else if (gameMaster.finishedRace)
        {
            // Single player: the same table, keyed on previousStanding.
            switch (gameMaster.previousStanding)
            {
                case 1:
                    position = "1st";
                    carPoints = 4;
                    break;
                case 2:
                    position = "2nd";
                    carPoints = 4;
                    break;
                case 3:
                    position = "3rd";
                    carPoints = 4;
                    break;
                case 4:
                    position = gameMaster.previousStanding.ToString() ?? "";
                    carPoints = 4;
                    break;
                case 5:
                    position = gameMaster.previousStanding.ToString() ?? "";
                    carPoints = 4;
                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                    position = gameMaster.previousStanding.ToString() ?? "";
                    carPoints = 3;
                    break;
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    position = gameMaster.previousStanding.ToString() ?? "";
                    carPoints = 2;
                    break;
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                    position = gameMaster.previousStanding.ToString() ?? "";
                    carPoints = 1;
                    break;
            }
            // Same custom-token override as in two-player mode, e.g. standing 1 reads
            // TokensWinByPosition[0].
            if (DirectorUp._cup.useCustomWinTokens)
            {
                if (gameMaster.previousStanding - 1 < DirectorUp._cup.TokensWinByPosition.Length)
                {
                    carPoints = DirectorUp._cup.TokensWinByPosition[gameMaster.previousStanding - 1];
                }
                else
                {
                    carPoints = DirectorUp._cup.defaultWinTokens;
                }
            }
        }
        // Runs in both modes. A player who didn't finish is shown as "OUT" and gets
        // defaultWinTokens when custom tokens are on, or 1 otherwise.
        if (!gameMaster.finishedRace)
        {
            positionLabel[0].gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
            positionLabel[2].gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
            position = "OUT";
            carPoints = (DirectorUp._cup.useCustomWinTokens ? DirectorUp._cup.defaultWinTokens : 1);
        }
        // In single-player mode this can still set position2 and carPoints2, but the single-player
        // layouts never display them.
        if (!gameMaster.finishedRace2)
        {
            positionLabel[1].gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
            positionLabel[3].gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
            position2 = "OUT";
            carPoints2 = (DirectorUp._cup.useCustomWinTokens ? DirectorUp._cup.defaultWinTokens : 1);
        }
        // Resetting both flags consumes the race result, so a later showing of this screen starts
        // from unfinished unless the flags are set again.
        gameMaster.finishedRace = false;
        gameMaster.finishedRace2 = false;
        // Every position label starts from the same dark gradient; only standings 1, 2 and 3 get
        // their own colour below.
        for (int j = 0; j < positionLabel.Length; j++)
        {
            positionLabel[j].gradientBottom = new Color32(19, 38, 89, byte.MaxValue);
        }
        if (gameMaster.TwoPlayers)
        {
            // Two-player unlock layout: labels 2 and 3 on secondMenu, with the message on
            // textLabel[1].
            if (unlock)
            {
                secondMenu.SetActive(true);
                firstMenu.SetActive(false);
                // Standings below 4 also include values such as -1. Those skip the colour branches
                // and print position unchanged, e.g. "OUT".
                if (gameMaster.previousStanding1 < 4)
                {
                    if (gameMaster.previousStanding1 == 1)
                    {
                        positionLabel[2].gradientBottom = new Color32(246, 209, 4, byte.MaxValue);
                    }
                    else if (gameMaster.previousStanding1 == 2)
                    {
                        positionLabel[2].gradientBottom = Color.gray;
                    }
                    else if (gameMaster.previousStanding1 == 3)
                    {
                        positionLabel[2].gradientBottom = new Color32(199, 119, 34, byte.MaxValue);
                    }
                    positionLabel[2].text = Localization.Localize("LABEL_PLAYER_1_POSITION") + ": " + position;
                }
                else if (position == "OUT")
                {
                    positionLabel[2].text = Localization.Localize("LABEL_PLAYER_1_POSITION") + ": OUT";
                }
                else
                {
                    // Example: standing 12 gives position "12", displayed as ": 12th".
                    positionLabel[2].text = Localization.Localize("LABEL_PLAYER_1_POSITION") + ": " + position + "th";
                }
                if (gameMaster.previousStanding2 < 4)
                {
                    if (gameMaster.previousStanding2 == 1)
                    {
                        positionLabel[3].gradientBottom = new Color32(246, 209, 4, byte.MaxValue);
                    }
                    else if (gameMaster.previousStanding2 == 2)
                    {
                        positionLabel[3].gradientBottom = Color.gray;
                    }
                    else if (gameMaster.previousStanding2 == 3)
                    {
                        positionLabel[3].gradientBottom = new Color32(199, 119, 34, byte.MaxValue);
                    }
                    positionLabel[3].text = Localization.Localize("LABEL_PLAYER_2_POSITION") + ": " + position2;
                }
                else if (position2 == "OUT")
                {
                    positionLabel[3].text = Localization.Localize("LABEL_PLAYER_2_POSITION") + ": OUT";
                }
                else
                {
                    positionLabel[3].text = Localization.Localize("LABEL_PLAYER_2_POSITION") + ": " + position2 + "th";
                }
                // The token sentence appears when at least one player's standing is not -1. In
                // both branches an OUT player's tokens are forced to 1, replacing the custom
                // default set earlier.
                if (gameMaster.previousStanding1 != -1 || gameMaster.previousStanding2 != -1)
                {
                    if (position == "OUT")
                    {
                        carPoints = 1;
                    }
                    if (position2 == "OUT")
                    {
                        carPoints2 = 1;
                    }
                    // trackNames is indexed by lastUnlockedCircuit, the same index that picks the
                    // visible unlockObjects entry.
                    textLabel[1].text = "You unlocked " + gameManager.Cup.trackNames[gameMaster.lastUnlockedCircuit] + " track.\nPlayer 1 won " + carPoints.ToString() + " tokens and Player 2 won " + carPoints2.ToString() + " tokens";
                }
                else
                {
                    if (position == "OUT")
                    {
                        carPoints = 1;
                    }
                    if (position2 == "OUT")
                    {
                        carPoints2 = 1;
                    }
                    textLabel[1].text = "You unlocked " + gameManager.Cup.trackNames[gameMaster.lastUnlockedCircuit] + " track \n but didn't win any token";
                }
                // Only the entry whose index equals lastUnlockedCircuit is activated, and all
                // others are hidden.
                for (int k = 0; k < unlockObjects.Length; k++)
                {
                    if (k == gameMaster.lastUnlockedCircuit)
                    {
                        unlockObjects[k].SetActive(true);
                    }
                    else
                    {
                        unlockObjects[k].SetActive(false);
                    }
                }
                // Returning here skips the firstMenu layout and the position textures.
                return;
            }
            // Two-player layout without an unlock: labels 0 and 1 on firstMenu. Here "OUT" goes on
            // its own line after the prefix.
            firstMenu.SetActive(true);
            secondMenu.SetActive(false);
            if (gameMaster.previousStanding1 < 4)
            {
                if (gameMaster.previousStanding1 == 1)
                {
                    positionLabel[0].gradientBottom = new Color32(246, 209, 4, byte.MaxValue);
                }
                else if (gameMaster.previousStanding1 == 2)
                {
                    positionLabel[0].gradientBottom = Color.gray;
                }
                else if (gameMaster.previousStanding1 == 3)
                {
                    positionLabel[0].gradientBottom = new Color32(199, 119, 34, byte.MaxValue);
                }
                positionLabel[0].text = Localization.Localize("LABEL_PLAYER_1_POSITION") + ": " + position;
            }
            else if (position == "OUT")
            {
                positionLabel[0].text = Localization.Localize("LABEL_PLAYER_1_POSITION") + ":\nOUT";
            }
            else
            {
                positionLabel[0].text = Localization.Localize("LABEL_PLAYER_1_POSITION") + ": " + position + "th";
            }
            if (gameMaster.previousStanding2 < 4)
            {
                if (gameMaster.previousStanding2 == 1)
                {
                    positionLabel[1].gradientBottom = new Color32(246, 209, 4, byte.MaxValue);
                }
                else if (gameMaster.previousStanding2 == 2)
                {
                    positionLabel[1].gradientBottom = Color.gray;
                }
                else if (gameMaster.previousStanding2 == 3)
                {
                    positionLabel[1].gradientBottom = new Color32(199, 119, 34, byte.MaxValue);
                }
                positionLabel[1].text = Localization.Localize("LABEL_PLAYER_2_POSITION") + ": " + position2;
            }
            else if (position2 == "OUT")
            {
                positionLabel[1].text = Localization.Localize("LABEL_PLAYER_2_POSITION") + ":\nOUT";
            }
            else
            {
                positionLabel[1].text = Localization.Localize("LABEL_PLAYER_2_POSITION") + ": " + position2 + "th";
            }
            // Same rule as the unlock branch: an OUT player is credited 1 token when the token
            // sentence is shown.
            if (gameMaster.previousStanding1 != -1 || gameMaster.previousStanding2 != -1)
            {
                if (position == "OUT")
                {
                    carPoints = 1;
                }
                if (position2 == "OUT")
                {
                    carPoints2 = 1;
                }
                // The localized template's [TOKENS1] and [TOKENS2] placeholders are replaced with
                // each player's token count.
                textLabel[0].text = Localization.Localize("LABEL_CHAMPIONSHIP_WIN_TOKENS_2P").Replace("[TOKENS1]", carPoints + "").Replace("[TOKENS2]", carPoints2 + "");
            }
            else
            {
                textLabel[0].text = "You didn't win any token";
            }
            // Needs texture slots 1 and 2, the two-player slots in the tooltip. When both exist,
            // each label keeps only its localized prefix and the placing is shown as an image
            // instead.
            if (positionTexture.Length > 2 && positionTexture[1] != null && positionTexture[2] != null)
            {
                // Moves label 0 to x = -300 and keeps its y and z.
                positionLabel[0].transform.localPosition = new Vector3(-300f, positionLabel[0].transform.localPosition.y, positionLabel[0].transform.localPosition.z);
                positionLabel[0].fontSize = 50;
                positionLabel[0].text = Localization.Localize("LABEL_PLAYER_1_POSITION");
                if (position != "OUT")
                {
                    // Standing 1 loads element 0 of DirectorUp._positionTexture. An OUT player's
                    // slot keeps whatever texture it already had.
                    positionTexture[1].mainTexture = DirectorUp._positionTexture[gameMaster.previousStanding1 - 1];
                }
                positionLabel[0].fontSize = 50;
                positionLabel[1].text = Localization.Localize("LABEL_PLAYER_2_POSITION");
                if (position2 != "OUT")
                {
                    positionTexture[2].mainTexture = DirectorUp._positionTexture[gameMaster.previousStanding2 - 1];
                }
                // Both textures are sized 350×175 and shown, including for OUT players.
                positionTexture[1].SetDimensions(350, 175);
                positionTexture[2].SetDimensions(350, 175);
                positionTexture[1].gameObject.SetActive(true);
                positionTexture[2].gameObject.SetActive(true);
            }
        }
        else
        {
            // Single player: the player-2 labels on both menus are emptied so nothing from the
            // two-player layout shows.
            positionLabel[1].text = "";
            positionLabel[3].text = "";
            // Single-player unlock layout: label 2 on secondMenu shows the prefix, then a line
            // break, then the position.
            if (unlock)
            {
                secondMenu.SetActive(true);
                firstMenu.SetActive(false);
                if (gameMaster.previousStanding < 4)
                {
                    if (gameMaster.previousStanding == 1)
                    {
                        positionLabel[2].gradientBottom = new Color32(246, 209, 4, byte.MaxValue);
                    }
                    else if (gameMaster.previousStanding == 2)
                    {
                        positionLabel[2].gradientBottom = Color.gray;
                    }
                    else if (gameMaster.previousStanding == 3)
                    {
                        positionLabel[2].gradientBottom = new Color32(199, 119, 34, byte.MaxValue);
                    }
                    positionLabel[2].text = Localization.Localize("BANNER_YOURPOSITION") + " \n" + position;
                }
                else if (position == "OUT")
                {
                    positionLabel[2].text = Localization.Localize("BANNER_YOURPOSITION") + " \n" + position;
                }
                else
                {
                    positionLabel[2].text = Localization.Localize("BANNER_YOURPOSITION") + " \n" + position + "th";
                }
                // Unlike two-player mode, an OUT single player keeps the tokens assigned when OUT
                // was set: defaultWinTokens with custom tokens, or 1 otherwise.
                if (gameMaster.previousStanding != -1)
                {
                    textLabel[1].text = "You unlocked " + gameManager.Cup.trackNames[gameMaster.lastUnlockedCircuit] + " track \nand won " + carPoints.ToString() + " tokens";
                }
                else
                {
                    textLabel[1].text = "You unlocked " + gameManager.Cup.trackNames[gameMaster.lastUnlockedCircuit] + " track \n but didn't win any token";
                }
                // Same one-active-entry rule as the two-player unlock layout.
                for (int l = 0; l < unlockObjects.Length; l++)
                {
                    if (l == gameMaster.lastUnlockedCircuit)
                    {
                        unlockObjects[l].SetActive(true);
                    }
                    else
                    {
                        unlockObjects[l].SetActive(false);
                    }
                }
                // Returning here skips the firstMenu layout and the position texture.
                return;
            }
            // Single-player layout without an unlock, on firstMenu label 0 and textLabel[0].
            firstMenu.SetActive(true);
            secondMenu.SetActive(false);
            if (gameMaster.previousStanding < 4)
            {
                if (gameMaster.previousStanding == 1)
                {
                    positionLabel[0].gradientBottom = new Color32(246, 209, 4, byte.MaxValue);
                }
                else if (gameMaster.previousStanding == 2)
                {
                    positionLabel[0].gradientBottom = Color.gray;
                }
                else if (gameMaster.previousStanding == 3)
                {
                    positionLabel[0].gradientBottom = new Color32(199, 119, 34, byte.MaxValue);
                }
                // For places 1–3 the position is appended straight after the prefix, without the "
                // \n" separator used by the other branches.
                positionLabel[0].text = Localization.Localize("BANNER_YOURPOSITION") + position;
            }
            else if (position == "OUT")
            {
                positionLabel[0].text = Localization.Localize("BANNER_YOURPOSITION") + " \n" + position;
            }
            else
            {
                positionLabel[0].text = Localization.Localize("BANNER_YOURPOSITION") + " \n" + position + "th";
            }
            if (gameMaster.previousStanding != -1)
            {
                // The localized template's [TOKENS] placeholder is replaced with carPoints.
                textLabel[0].text = Localization.Localize("LABEL_CHAMPIONSHIP_WIN_TOKENS").Replace("[TOKENS]", carPoints.ToString() ?? "");
            }
            else
            {
                textLabel[0].text = "You didn't win any token";
            }
            // Uses texture slot 0, the single-player slot in the tooltip, when it exists.
            if (positionTexture.Length != 0 && positionTexture[0] != null)
            {
                // Only a finished placing centres the label at x = 0, trims it to the prefix and
                // loads the texture for standing minus one. An OUT label keeps its "OUT" text and
                // position.
                if (position != "OUT")
                {
                    positionLabel[0].transform.localPosition =  new Vector3(0f, positionLabel[0].transform.localPosition.y, positionLabel[0].transform.localPosition.z);
                    positionLabel[0].text = Localization.Localize("BANNER_YOURPOSITION");
                    positionTexture[0].mainTexture = DirectorUp._positionTexture[gameMaster.previousStanding - 1];
                }
                // The texture object is activated whether or not the player finished.
                positionTexture[0].gameObject.SetActive(true);
            }
        }
    }
}
