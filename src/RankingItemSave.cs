/*
 * Plain data object with one ranking entry's nnid, position and score as strings.
 */
using UnityEngine;

public class RankingItemSave
{
    public string nnid;
    public string position;
    public string score;
}
