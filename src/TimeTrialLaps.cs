/*
 * Records each finished lap of a time trial and shows how it compares with a reference time.
 * SetLapTime is called once per lap. It writes the time into the next slot of GameMaster's
 * timeTrialActual, takes a reference from either the best lap so far in this run or a stored
 * per-lap time, and stores the signed difference in timeTrialDifference. One slot index drives the
 * lap label, the comparison label and the GameMaster arrays, so each must be at least as long as
 * the number of laps. Outside TimeTrial mode the object switches itself off at start.
 */
using UnityEngine;

public class TimeTrialLaps : MonoBehaviour
{
    /// <summary>
    /// Index of the next lap to record; it only grows, by one per accepted lap.
    /// </summary>
    private int usedSlots;

    /// <summary>
    /// Signed difference to the reference, where negative means faster. It is not reset between
    /// laps, so a lap with no reference keeps the previous lap's value.
    /// </summary>
    private float auxDifference;

    /// <summary>
    /// Reference time used in the last comparison; it stays zero until one is found, and the
    /// comparison label is only shown once it is non-zero.
    /// </summary>
    private float previous;

    private GameMaster gameMaster;

    private GameManager gameManager;

    public UILabel[] labels;

    public UILabel[] bestLabels;

    private bool showLabels;

    public float delayTime;

    public Color32 bestColor;

    public Color32 worseColor;

    /// <summary>
    /// Fastest lap of this run so far, used as the reference for RALLY and NASCAR when
    /// DirectorUp._useBestLapTimeComparation is false.
    /// </summary>
    private float auxBestTime;

    private void Start()
    {
        gameMaster = GameMaster.Instance;
        gameManager = GameManager.Instance;
        usedSlots = 0;
        auxDifference = 0f;
        previous = 0f;
        // Forces full opacity so that colours set with zero alpha in the inspector still show.
        bestColor.a = byte.MaxValue;
        worseColor.a = byte.MaxValue;
        // Only the first lap label is checked, and bestLabels is indexed under the same flag
        // without a check of its own.
        showLabels = labels != null && labels.Length != 0 && labels[0] != null;
        if (gameManager.GameplayMode != GameMode.TimeTrial)
        {
            base.gameObject.SetActive(value: false);
        }
    }

    public void SetLapTime(float time)
    {
        // Zero, negative and NaN times are ignored and do not use up a slot.
        if (!(time > 0f))
        {
            return;
        }
        if (showLabels)
        {
            labels[usedSlots].text = gameManager.FormatTime(time, ShowFraction: true, 3f);
        }
        gameMaster.timeTrialActual[usedSlots] = time;
        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
        {
            if (!DirectorUp._useBestLapTimeComparation)
            {
                // Example: lap 0 at 62.5 sets auxBestTime to 62.5 with no comparison. Lap 1 at
                // 61.0 sets previous to 62.5 and auxDifference to -1.5, then lowers auxBestTime to
                // 61.0, so the label shows "- " and 1.5 in bestColor.
                if (auxBestTime > 0f && usedSlots > 0)
                {
                    previous = auxBestTime;
                    auxDifference = time - auxBestTime;
                }
                // The first lap always seeds the best time, even though the comparison above
                // skipped it.
                if (usedSlots == 0 || auxBestTime > time)
                {
                    auxBestTime = time;
                }
            }
            else
            {
                // Track indices 0 to 8 pick timeTrial1 to timeTrial9, read at the current lap
                // slot; a stored value of zero or an index outside that range leaves previous and
                // auxDifference unchanged.
                switch (gameManager.Cup.numTrack)
                {
                    case 0:
                        if (gameMaster.timeTrial1[usedSlots] > 0f)
                        {
                            previous = gameMaster.timeTrial1[usedSlots];
                            auxDifference = time - gameMaster.timeTrial1[usedSlots];
                        }
                        break;
                    case 1:
                        if (gameMaster.timeTrial2[usedSlots] > 0f)
                        {
                            previous = gameMaster.timeTrial2[usedSlots];
                            auxDifference = time - gameMaster.timeTrial2[usedSlots];
                        }
                        break;
                    case 2:
                        if (gameMaster.timeTrial3[usedSlots] > 0f)
                        {
                            previous = gameMaster.timeTrial3[usedSlots];
                            auxDifference = time - gameMaster.timeTrial3[usedSlots];
                        }
                        break;
                    case 3:
                        if (gameMaster.timeTrial4[usedSlots] > 0f)
                        {
                            previous = gameMaster.timeTrial4[usedSlots];
                            auxDifference = time - gameMaster.timeTrial4[usedSlots];
                        }
                        break;
                    case 4:
                        if (gameMaster.timeTrial5[usedSlots] > 0f)
                        {
                            previous = gameMaster.timeTrial5[usedSlots];
                            auxDifference = time - gameMaster.timeTrial5[usedSlots];
                        }
                        break;
                    case 5:
                        if (gameMaster.timeTrial6[usedSlots] > 0f)
                        {
                            previous = gameMaster.timeTrial6[usedSlots];
                            auxDifference = time - gameMaster.timeTrial6[usedSlots];
                        }
                        break;
                    case 6:
                        if (gameMaster.timeTrial7[usedSlots] > 0f)
                        {
                            previous = gameMaster.timeTrial7[usedSlots];
                            auxDifference = time - gameMaster.timeTrial7[usedSlots];
                        }
                        break;
                    case 7:
                        if (gameMaster.timeTrial8[usedSlots] > 0f)
                        {
                            previous = gameMaster.timeTrial8[usedSlots];
                            auxDifference = time - gameMaster.timeTrial8[usedSlots];
                        }
                        break;
                    case 8:
                        if (gameMaster.timeTrial9[usedSlots] > 0f)
                        {
                            previous = gameMaster.timeTrial9[usedSlots];
                            auxDifference = time - gameMaster.timeTrial9[usedSlots];
                        }
                        break;
                }
            }
        }
        else
        {
            // For other game types the stored array is chosen by cup difficulty, with ten values
            // mapped to timeTrial1 to timeTrial10.
            switch (gameManager.Cup.difficulty)
            {
                case Difficulty.Easy:
                    if (gameMaster.timeTrial1[usedSlots] > 0f)
                    {
                        previous = gameMaster.timeTrial1[usedSlots];
                        auxDifference = time - gameMaster.timeTrial1[usedSlots];
                    }
                    break;
                case Difficulty.Normal:
                    if (gameMaster.timeTrial2[usedSlots] > 0f)
                    {
                        previous = gameMaster.timeTrial2[usedSlots];
                        auxDifference = time - gameMaster.timeTrial2[usedSlots];
                    }
                    break;
                case Difficulty.Hard:
                    if (gameMaster.timeTrial3[usedSlots] > 0f)
                    {
                        previous = gameMaster.timeTrial3[usedSlots];
                        auxDifference = time - gameMaster.timeTrial3[usedSlots];
                    }
                    break;
                case Difficulty.VeryHard:
                    if (gameMaster.timeTrial4[usedSlots] > 0f)
                    {
                        previous = gameMaster.timeTrial4[usedSlots];
                        auxDifference = time - gameMaster.timeTrial4[usedSlots];
                    }
                    break;
                case Difficulty.Speedy:
                    if (gameMaster.timeTrial5[usedSlots] > 0f)
                    {
                        previous = gameMaster.timeTrial5[usedSlots];
                        auxDifference = time - gameMaster.timeTrial5[usedSlots];
                    }
                    break;
                case Difficulty.Random:
                    if (gameMaster.timeTrial6[usedSlots] > 0f)
                    {
                        previous = gameMaster.timeTrial6[usedSlots];
                        auxDifference = time - gameMaster.timeTrial6[usedSlots];
                    }
                    break;
                case Difficulty.None:
                    if (gameMaster.timeTrial7[usedSlots] > 0f)
                    {
                        previous = gameMaster.timeTrial7[usedSlots];
                        auxDifference = time - gameMaster.timeTrial7[usedSlots];
                    }
                    break;
                case Difficulty.Other1:
                    if (gameMaster.timeTrial8[usedSlots] > 0f)
                    {
                        previous = gameMaster.timeTrial8[usedSlots];
                        auxDifference = time - gameMaster.timeTrial8[usedSlots];
                    }
                    break;
                case Difficulty.Other2:
                    if (gameMaster.timeTrial9[usedSlots] > 0f)
                    {
                        previous = gameMaster.timeTrial9[usedSlots];
                        auxDifference = time - gameMaster.timeTrial9[usedSlots];
                    }
                    break;
                case Difficulty.Other3:
                    if (gameMaster.timeTrial10[usedSlots] > 0f)
                    {
                        previous = gameMaster.timeTrial10[usedSlots];
                        auxDifference = time - gameMaster.timeTrial10[usedSlots];
                    }
                    break;
            }
        }
        // A difference of exactly zero changes neither the colour nor the text of the comparison
        // label.
        if (auxDifference > 0f && showLabels)
        {
            bestLabels[usedSlots].color = worseColor;
            bestLabels[usedSlots].text = "+ " + gameManager.FormatTime(Mathf.Abs(auxDifference), ShowFraction: true, 3f);
        }
        else if (auxDifference < 0f && showLabels)
        {
            bestLabels[usedSlots].color = bestColor;
            bestLabels[usedSlots].text = "- " + gameManager.FormatTime(Mathf.Abs(auxDifference), ShowFraction: true, 3f);
        }
        // Stored even when no label is shown, so the difference is kept when labels are disabled.
        gameMaster.timeTrialDifference[usedSlots] = auxDifference;
        if (previous != 0f && showLabels)
        {
            bestLabels[usedSlots].gameObject.SetActive(value: true);
        }
        Debug.Log("TimeTrialLaps: new time " + time + " set for lap " + usedSlots);
        // Advancing last means every write above used the slot of the lap just finished.
        usedSlots++;
    }

    /// <summary>
    /// Clears and hides the comparison label of the most recently recorded lap. It reads slot
    /// usedSlots - 1, so at least one lap must have been accepted beforehand.
    /// </summary>
    private void DisableBestLabel()
    {
        if (showLabels)
        {
            bestLabels[usedSlots - 1].color = Color.white;
            bestLabels[usedSlots - 1].text = "";
            bestLabels[usedSlots - 1].gameObject.SetActive(value: false);
        }
    }
}
