/*
 * Component with only an empty explicit parameterless constructor.
 */
using UnityEngine;

public class LoadingRanking : MonoBehaviour
{
    public LoadingRanking()
    {

    }
}
