// J22: the track generator. Its editor is not in src: the scene "TrackGenerator" (--scene
// TrackGenerator) is a track as that editor leaves it. While the scene is built (the editor's
// edit mode, before play) EditTrack makes the editor's calls on a small piece set: a new track,
// four pieces, an obstacle; it saves the track as text and loads it back, and logs both. When
// the scene plays, TrackGenerator.Awake adds the finish piece and moves "_FinishPoint".
using System.Globalization;
using RacingGameKit;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static void TrackGeneratorScene()
        {
            Add<WayPointManager>("_WayPoints");
            Obj("_FinishPoint");
            TrackGenerator tg = Add<TrackGenerator>("TrackGenerator");
            tg.pieceSet = SmallPieceSet();
            tg.obstacleData = ScriptableObject.CreateInstance<ObstacleData>();
            tg.obstacleData.prefab = new[] { Host.Prefab("Rock") };
            Obj("Mesh", tg.obstacleData.prefab[0]);
            tg.nextSignalTriggerPrefab = Host.Prefab("NextSignalTrigger");
            Add<NextSignalTrigger>(tg.nextSignalTriggerPrefab);
            Add<BoxCollider>(tg.nextSignalTriggerPrefab).isTrigger = true;
            tg.trafficConePrefab = Host.Prefab("Cone");
            foreach (string kind in new[] { "inside", "transition", "iniend" })
            {
                TerrainSettings settings = ScriptableObject.CreateInstance<TerrainSettings>();
                settings.name = "Curve_" + kind;
                foreach (string terrain in new[] { "road", "grass", "snow", "sand", "glass" })
                    Set(tg, terrain + "_" + kind, new[] { settings });
            }
            EditTrack(tg);
        }

        // The editor's part: the buttons a designer presses, then Save and Load.
        static void EditTrack(TrackGenerator tg)
        {
            tg.NewTrack();
            Lay(tg, TrackGenerator.BUTTON_ANGLE._0_, TrackGenerator.SIZE.MEDIUM);
            Lay(tg, TrackGenerator.BUTTON_ANGLE.L90, TrackGenerator.SIZE.SHORT);
            Lay(tg, TrackGenerator.BUTTON_ANGLE._0_, TrackGenerator.SIZE.SHORT);
            tg.objectType = TrackGenerator.OBJECT_TYPE.OBSTACLE;
            tg.PonerObjeto();
            tg.objectPosition = new Vector3(-5f, 0f, 0f);
            tg.PonerObjeto();
            tg.objectType = TrackGenerator.OBJECT_TYPE.NONE;
            Lay(tg, TrackGenerator.BUTTON_ANGLE.R45, TrackGenerator.SIZE.SHORT);
            string saved = tg.TrackDataToString();
            Debug.Log("TrackGenerator: saved " + tg.trackName + "\n" + saved);
            tg.StringToTrackData(saved, false);
            string rebuilt = "TrackGenerator: loaded " + tg.piecesList.Count + " pieces, " + tg.numWaypoints + " waypoints, " + tg.longitud.ToString("F1", CultureInfo.InvariantCulture) + " m";
            foreach (GameObject piece in tg.listaPiezas)
            {
                Transform obstacle = piece.transform.Find("obstacle");
                Transform exit = piece.transform.Find("salida");
                rebuilt += "\n" + piece.name + ": " + piece.transform.Find("entrada").position + " to " + exit.position + ", heading " + exit.eulerAngles.y.ToString("F0", CultureInfo.InvariantCulture)
                    + (obstacle != null ? ", obstacle at " + obstacle.position : "");
            }
            Debug.Log(rebuilt);
        }

        static void Lay(TrackGenerator tg, TrackGenerator.BUTTON_ANGLE angle, TrackGenerator.SIZE size)
        {
            tg.UpdateButtonActions(angle);
            tg.size = size;
            tg.PonerPieza();
        }

        // Start and finish, straights (short, medium) and short left curves (30 to 180 degrees):
        // sections with their terrain, fences, waypoints, and the entry and exit points.
        static PieceSet SmallPieceSet()
        {
            PieceSet set = ScriptableObject.CreateInstance<PieceSet>();
            set.PieceSetName = "Small";
            set.Material = new Material[5];
            set.MaterialSide = new Material[5];
            for (int i = 0; i < 5; i++)
            {
                set.Material[i] = new Material();
                set.Material[i].name = set.MaterialNames[i];
                set.MaterialSide[i] = new Material();
                set.MaterialSide[i].name = set.MaterialNames[i] + "_Side";
            }
            set.StartPiece = Piece("Start", 20f, 0f);
            set.FinishPiece = Piece("Finish", 20f, 0f);
            set.Straight = new[] { Piece("Straight_Short", 20f, 0f), Piece("Straight_Medium", 40f, 0f) };
            float[] angles = { 30f, 45f, 60f, 75f, 90f, 180f };
            set.ShortLeft = new GameObject[angles.Length];
            for (int i = 0; i < angles.Length; i++)
                set.ShortLeft[i] = Piece("Short_L" + angles[i], 20f, angles[i]);
            return set;
        }

        // A piece along +z (length) or turning left by angle on a circle of that radius.
        static GameObject Piece(string name, float size, float angle)
        {
            GameObject piece = Host.Prefab(name);
            int parts = angle > 0f ? 2 : 1;
            for (int i = 0; i < parts; i++)
            {
                GameObject part = Obj(angle > 0f ? "curve" + (i + 1) : "straight", piece);
                foreach (string side in new[] { "section_left", "section_center", "section_right" })
                {
                    GameObject section = Obj(side, part);
                    Add<MeshRenderer>(section);
                    Add<ChangeTerrain>(section);
                }
                Obj("fence_left", part);
                Obj("fence_right", part);
            }
            Obj("entrada", piece);
            for (int i = 1; i <= 2; i++)
                At(Obj("waypoint" + i, piece), size, angle, i / 3f);
            At(Obj("salida", piece), size, angle, 1f);
            return piece;
        }

        static void At(GameObject point, float size, float angle, float along)
        {
            float a = angle * along * Mathf.Deg2Rad;
            point.transform.localPosition = angle > 0f
                ? new Vector3(size * ((float)System.Math.Cos(a) - 1f), 0f, size * (float)System.Math.Sin(a))
                : new Vector3(0f, 0f, size * along);
            point.transform.localRotation = Quaternion.Euler(0f, -angle * along, 0f);
        }
    }
}
