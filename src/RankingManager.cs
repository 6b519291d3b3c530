using UnityEngine;

/// <remarks> NOT WORKING AT THE MOMENT</remarks>
public class RankingManager : MonoBehaviour
{
}
