// The race: each game's track scenes and the race settings of its DirectorUp.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        // Every track scene the code loads by name: the cups' tracks (offroad tracks also as
        // "_night" and "_Atardece", which GameManager.NextScene picks at random) and the training
        // tracks (also with the suffixes). A track is built for the game that is running.
        static void RegisterTracks()
        {
            List<string> names = new List<string> { "Track_Training", "Track_Rush_00_Training" };
            foreach (string training in names.ToArray())
            {
                names.Add(training + "_night");
                names.Add(training + "_Atardece");
            }
            foreach (Game g in Games)
            {
                foreach (CupInfo cup in Cups(g))
                {
                    foreach (string track in cup.Tracks)
                    {
                        names.Add(track);
                        if (g.Type == GameType.OR && track.Contains("rack"))
                        {
                            names.Add(track + "_night");
                            names.Add(track + "_Atardece");
                        }
                    }
                }
            }
            foreach (string name in new HashSet<string>(names))
            {
                string scene = name;
                Host.AddScene(scene, () => TrackScene(scene));
            }
        }

        // The race settings of each game's DirectorUp: the camera rigs, the human cars of rally and
        // NASCAR, the HUD and results colours and textures.
        static void RaceSettings(Game g, DirectorUp du)
        {
            du.useCameraFromScene = g.Type == GameType.OR;
            du.cameraRigNamePrefix = "Camerarig_" + g.Key;
            du.cameraRigPrefab1Player = CameraRigPrefab(du.cameraRigNamePrefix + "_1Player", 1);
            du.cameraRigPrefab2Players = CameraRigPrefab(du.cameraRigNamePrefix + "_2Players", 2);
            du.cameraRigPrefab3Players = CameraRigPrefab(du.cameraRigNamePrefix + "_3Players", 3);
            du.cameraRigPrefab4Players = CameraRigPrefab(du.cameraRigNamePrefix + "_4Players", 4);
            du.canPauseOnPresentationCamera = true;
            du.numbers321 = "Num_";
            du.numbersGO = "GO";
            du.positionTexture = new Texture[MaxRacers];
            for (int i = 0; i < MaxRacers; i++)
                du.positionTexture[i] = Texture("position" + (i + 1));
            du.IAColor = new[] { Color.black, Color.blue, Color.red, Color.green, Color.yellow, Color.magenta, Color.cyan, Color.gray };
            du.newRecordClips = Clips("new_record", 2);
            du.automaticTractionTexture = Texture("automatic");
            du.manualTractionTexture = Texture("manual");
            if (g.Type == GameType.RALLY)
            {
                du.humanCarPrefabs = new[]
                {
                    Car("Rally1", true, CarType.Rally1), Car("Rally2", true, CarType.Rally2), Car("Rally3", true, CarType.Rally3),
                    Car("Corsa", true, CarType.Corsa), Car("Renault", true, CarType.Renault), Car("BMW", true, CarType.BMW),
                    Car("Sport", true, CarType.Sport),
                };
            }
            else if (g.Type == GameType.NASCAR)
            {
                du.humanCarPrefabs = new GameObject[7];
                for (int i = 0; i < 7; i++)
                {
                    du.humanCarPrefabs[i] = Car("Nascar" + (i + 1), true, CarType.Nascar1 + i);
                    du.humanCarPrefabs[i].GetComponent<CarController>().idCarSelectorOrder = i;
                }
            }
            else if (g.Type == GameType.F1)
            {
                du.humanCarPrefabs = new[] { Car("F1", true, CarType.Black), Car("F1_2", true, CarType.Blue) };
            }
            else
            {
                du.humanCarPrefabs = new GameObject[0];
            }
        }
    }
}
