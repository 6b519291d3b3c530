// Stand-in for Racing Game Kit's Racer_Register, on each racer's car, with the racer's name: counts
// the points of the race's Waypoints that the car passes in order (CurrentDistancePointIndex) and
// the laps, a lap being done when the car passes the first point after all the others; the racer
// has finished after RaceLaps laps. Race_Manager gives it its RacerStanding. While Race_Manager's
// EnableCheckpointArrow is on, it turns CheckpointArrow towards the next point.
using UnityEngine;

namespace RacingGameKit
{
    public class Racer_Register : MonoBehaviour
    {
        public string RacerName;
        public bool IsPlayer;
        public bool IsRacerFinished;
        public bool IsWrongWay;
        public int RacerStanding;
        public int GamerCurrentLap = 1;
        public int CurrentDistancePointIndex;
        public GameObject CheckpointArrow;

        internal int gridIndex;
        internal int finishOrder;
        private Race_Manager raceManager;
        private Racer_Detail detail;

        internal void Register(Race_Manager manager, Racer_Detail racerDetail, int grid)
        {
            raceManager = manager;
            detail = racerDetail;
            gridIndex = grid;
            RacerStanding = grid + 1;
            GamerCurrentLap = 1;
            CurrentDistancePointIndex = 0;
        }

        // Called by a WayPointItem whose trigger the car entered.
        internal void PassPoint(Transform point)
        {
            if (raceManager == null || raceManager.Waypoints == null || point.parent != raceManager.Waypoints.transform)
            {
                return;
            }
            if (IsRacerFinished || !raceManager.IsRaceStarted || raceManager.IsRaceFinished)
            {
                return;
            }

            int count = point.parent.childCount;
            int index = point.GetSiblingIndex();
            if (index != (CurrentDistancePointIndex + 1) % count)
            {
                if (index == (CurrentDistancePointIndex + count - 1) % count)
                {
                    IsWrongWay = true;
                }
                return;
            }

            IsWrongWay = false;
            CurrentDistancePointIndex = index;
            if (index != 0)
            {
                return;
            }

            if (GamerCurrentLap < raceManager.RaceLaps)
            {
                GamerCurrentLap++;
            }
            else
            {
                IsRacerFinished = true;
                finishOrder = raceManager.RacerFinished();
                detail.RacerFinished = true;
                detail.RacerTotalTime = raceManager.TimeTotal;
            }
        }

        void Update()
        {
            if (CheckpointArrow == null || raceManager == null || !raceManager.EnableCheckpointArrow || raceManager.Waypoints == null)
            {
                return;
            }
            Transform points = raceManager.Waypoints.transform;
            if (points.childCount == 0)
            {
                return;
            }
            Vector3 direction = points.GetChild((CurrentDistancePointIndex + 1) % points.childCount).position - transform.position;
            direction.y = 0f;
            Vector3 forward = transform.forward;
            forward.y = 0f;
            float angle = Vector3.SignedAngle(forward, direction, Vector3.up);
            CheckpointArrow.transform.eulerAngles = new Vector3(CheckpointArrow.transform.eulerAngles.x, angle, 0f);
        }
    }
}
