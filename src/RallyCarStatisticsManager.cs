/*
 * Keeps a car statistics panel in step with a car selector. Each frame it compares the selector's
 * scroll index with the index last shown. When they differ, it reloads the UI from the
 * carStatistics entry at that index: the localized name, bar slots per stat, and a gear texture.
 * carStatistics needs an entry for every index the selector can report.
 */
using UnityEngine;

public class RallyCarStatisticsManager : MonoBehaviour
{
    [Header("UI Object references")]
    [Space(2)]
    public UILabel labelCarName;
    /// <summary>
    /// Each GameObject is one bar segment, and a stat's point value decides how many segments are
    /// active.
    /// </summary>
    public GameObject[] maxSpeedSlots;
    public GameObject[] accelerationSlots;
    public GameObject[] dragSlots;
    public GameObject[] weightSlots;
    public GameObject[] tractionSlots;
    public GameObject buttonTractionBg;
    public UITexture maxEngineGearsTexture;

    [Space(5)]
    [Header("Textures references")]
    [Space(2)]
    public Texture2D maxGears4;
    public Texture2D maxGears5;
    public Texture2D maxGears6;

    [Space(5)]
    [Header("Car Statistics references")]
    [Space(2)]
    public CarSelector carSelector;
    /// <summary>
    /// Indexed directly by carSelector.currentScrollIndex.
    /// </summary>
    public RallyCarStatistics[] carStatistics;

    /// <summary>
    /// Starts at -1, so the first Update with a real scroll index sees a change and fills the
    /// panel.
    /// </summary>
    [Space(5)]
    int currentCarSelectedId = -1;

    // Use this for initialization
    void Start()
    {
        // Traction index 1 starts with slot 1 shown and slot 0 hidden.
        UpdateTraction(1);
    }

    // Update is called once per frame
    void Update()
    {
        // The panel is rebuilt only when the selection changes, not every frame.
        if (carSelector.currentScrollIndex != currentCarSelectedId)
        {
            currentCarSelectedId = carSelector.currentScrollIndex;
            UpdateStatisticsUI();
        }
    }

    void UpdateStatisticsUI()
    {
        if (labelCarName != null)
        {
            labelCarName.text = Localization.Localize(carStatistics[currentCarSelectedId].carName);
        }
        

        // Slot i is active when i is below the point value. With maxSpeedPoints 3 and ten slots,
        // slots 0–2 show and 3–9 hide.
        for (int i = 0; i < maxSpeedSlots.Length; i++)
        {
            if (i < carStatistics[currentCarSelectedId].maxSpeedPoints)
            {
                maxSpeedSlots[i].SetActive(true);
            }
            else
            {
                maxSpeedSlots[i].SetActive(false);
            }
        }

        for (int i = 0; i < accelerationSlots.Length; i++)
        {
            if (i < carStatistics[currentCarSelectedId].accelerationPoints)
            {
                accelerationSlots[i].SetActive(true);
            }
            else
            {
                accelerationSlots[i].SetActive(false);
            }
        }

        // The drag bar is driven by gridPoints.
        for (int i = 0; i < dragSlots.Length; i++)
        {
            if (i < carStatistics[currentCarSelectedId].gridPoints)
            {
                dragSlots[i].SetActive(true);
            }
            else
            {
                dragSlots[i].SetActive(false);
            }
        }

        for (int i = 0; i < weightSlots.Length; i++)
        {
            if (i < carStatistics[currentCarSelectedId].weightPoints)
            {
                weightSlots[i].SetActive(true);
            }
            else
            {
                weightSlots[i].SetActive(false);
            }
        }

        if(maxEngineGearsTexture != null)
        {
            // Only 4, 5 and 6 gears have textures. Any other count, or a null texture, leaves the
            // previous texture in place.
            switch (carStatistics[currentCarSelectedId].maxEngineGears)
            {
                case 4:
                    if (maxGears4 != null)
                        maxEngineGearsTexture.mainTexture = maxGears4;
                        break;

                case 5:
                    if (maxGears5 != null)
                        maxEngineGearsTexture.mainTexture = maxGears5;
                    break;

                case 6:
                    if (maxGears6 != null)
                        maxEngineGearsTexture.mainTexture = maxGears6;
                    break;
            }

        }

    }

    /// <summary>
    /// Index 1 shows slot 1 and hides slot 0. Any other value does the reverse, and at least two
    /// slots are required.
    /// </summary>
    public void UpdateTraction(int tractionIndex)
    {
        for (int i = 0; i < tractionSlots.Length; i++)
        {
            if (tractionIndex == 1)
            {
                tractionSlots[0].SetActive(false);
                tractionSlots[1].SetActive(true);
            }
            else
            {
                tractionSlots[0].SetActive(true);
                tractionSlots[1].SetActive(false);
            }
        }
    }
}
