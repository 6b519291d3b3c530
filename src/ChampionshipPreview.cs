/*
 * When enabled, fills the track labels with each track's localized name and lap count and sets the
 * cup title. For rally or NASCAR games it can also copy the AI cars' leaderboard names into
 * GameManager.
 */
using UnityEngine;

public class ChampionshipPreview : MonoBehaviour
{
    public CupManager cup;
    public UILabel cupName;
    public UILabel[] trackList;

    private void OnEnable()
    {
        for (int i = 0; i < trackList.Length; i++)
        {
            // Labels past the end of the shorter of trackNames and laps keep whatever text they
            // had.
            if (i < trackList.Length && i < cup.trackNames.Length && i < cup.laps.Length)
            {
                trackList[i].text = Localization.instance.Get(cup.trackNames[i]) + "\n" + cup.laps[i].ToString() + " " + Localization.instance.Get("LABEL_LAPS");
            }
        }

        if (cupName != null)
        {
            cupName.text = cup.cupName;
        }

        if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR)
        {
            if (DirectorUp._aiNamesFromCarController)
            {
                for (int i = 0; i < cup.aiCarPrefabs.Length; i++)
                {
                    // The offset leaves aiNames[0] untouched, so aiNames needs at least
                    // aiCarPrefabs.Length + 1 entries.
                    GameManager.Instance.aiNames[i + 1] = cup.aiCarPrefabs[i].GetComponent<CarController>().leaderboardName;
                    // Always the first AI name. Repeating it on each pass gives the same value.
                    GameManager.Instance.realP2Name = GameManager.Instance.aiNames[1];
                }
            }
        }
    }
}
