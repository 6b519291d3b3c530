/*
 * Holds the three labels that make up one displayed ranking entry.
 */
using UnityEngine;

public class RankingItem : MonoBehaviour
{
    public UILabel nnid, position, score;
}
