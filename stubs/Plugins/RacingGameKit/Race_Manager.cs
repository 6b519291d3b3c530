// Stand-in for Racing Game Kit's Race_Manager (on "_RaceManager"): spawns and registers the racers
// of AIRacerPrefab, counts down from TimerCountdownFrom once StartRace() is called, runs the race
// time, ranks the racers by their progress each frame and finishes the race when every human racer
// has finished (at the end of the frame). Progress comes from the racers passing the points of
// Waypoints (see WayPointItem). A racer's name is its Racer_Register's RacerName, or its object's.
using System.Collections.Generic;
using UnityEngine;

namespace RacingGameKit
{
    public class Race_Manager : MonoBehaviour
    {
        public int TimerCountdownFrom = 3;
        public int RaceLaps = 1;
        public int RacePlayers;
        public GameObject[] AIRacerPrefab = new GameObject[0];
        public GameObject Waypoints;
        public bool EnableCheckpointArrow;
        public List<Racer_Detail> RegisteredRacers = new List<Racer_Detail>();

        public bool IsRaceReady { get; private set; }
        public bool IsRaceStarted { get; private set; }
        public bool IsRaceFinished { get; set; }
        public bool isCounting { get; private set; }
        public int CurrentCount { get; private set; }
        public float TimeTotal { get; private set; }

        private readonly List<Racer_Register> racers = new List<Racer_Register>();
        private float countdownLeft;
        private int finishedRacers;

        void Start()
        {
            for (int i = 0; i < RacePlayers && i < AIRacerPrefab.Length; i++)
            {
                if (AIRacerPrefab[i] == null)
                {
                    continue;
                }
                GameObject racer = Instantiate(AIRacerPrefab[i], transform.position - transform.forward * (5f * i), transform.rotation);
                Racer_Register register = racer.GetComponent<Racer_Register>();
                if (register == null)
                {
                    register = racer.AddComponent<Racer_Register>();
                }
                Racer_Detail detail = new Racer_Detail();
                detail.RacerName = string.IsNullOrEmpty(register.RacerName) ? racer.name : register.RacerName;
                register.Register(this, detail, racers.Count);
                racers.Add(register);
                RegisteredRacers.Add(detail);
            }
            IsRaceReady = true;
        }

        public void StartRace()
        {
            if (IsRaceStarted || isCounting)
            {
                return;
            }
            if (TimerCountdownFrom > 0)
            {
                countdownLeft = TimerCountdownFrom;
                CurrentCount = TimerCountdownFrom;
                isCounting = true;
            }
            else
            {
                IsRaceStarted = true;
            }
        }

        void Update()
        {
            if (isCounting)
            {
                countdownLeft -= Time.deltaTime;
                if (countdownLeft > 0f)
                {
                    CurrentCount = Mathf.CeilToInt(countdownLeft);
                }
                else if (CurrentCount > 0)
                {
                    CurrentCount = 0;
                }
                else
                {
                    isCounting = false;
                    IsRaceStarted = true;
                }
            }

            racers.RemoveAll(r => r == null);

            if (IsRaceStarted && !IsRaceFinished)
            {
                TimeTotal += Time.deltaTime;
            }

            List<Racer_Register> standing = new List<Racer_Register>(racers);
            standing.Sort(CompareProgress);
            for (int i = 0; i < standing.Count; i++)
            {
                standing[i].RacerStanding = i + 1;
            }
        }

        // After the racers' own updates of the frame, so that a human racer ends its race before
        // the others are stopped by the race end.
        void LateUpdate()
        {
            if (IsRaceStarted && !IsRaceFinished)
            {
                bool anyHuman = false;
                bool humansFinished = true;
                foreach (Racer_Register racer in racers)
                {
                    if (racer.IsPlayer)
                    {
                        anyHuman = true;
                        humansFinished &= racer.IsRacerFinished;
                    }
                }
                if (anyHuman && humansFinished)
                {
                    IsRaceFinished = true;
                }
            }
        }

        internal int RacerFinished()
        {
            finishedRacers++;
            return finishedRacers;
        }

        // Finished racers first in finishing order, then by lap and point passed, then grid order.
        static int CompareProgress(Racer_Register a, Racer_Register b)
        {
            if (a.IsRacerFinished != b.IsRacerFinished)
            {
                return a.IsRacerFinished ? -1 : 1;
            }
            if (a.IsRacerFinished)
            {
                return a.finishOrder.CompareTo(b.finishOrder);
            }
            if (a.GamerCurrentLap != b.GamerCurrentLap)
            {
                return b.GamerCurrentLap.CompareTo(a.GamerCurrentLap);
            }
            if (a.CurrentDistancePointIndex != b.CurrentDistancePointIndex)
            {
                return b.CurrentDistancePointIndex.CompareTo(a.CurrentDistancePointIndex);
            }
            return a.gridIndex.CompareTo(b.gridIndex);
        }
    }
}
