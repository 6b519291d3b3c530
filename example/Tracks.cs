// The race: each game's track scenes and the race settings of its DirectorUp.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static void RegisterTracks()
        {
        }

        static void RaceSettings(Game g, DirectorUp du)
        {
        }
    }
}
