// Stand-in for Racing Game Kit's Racer_Detail: one entry of Race_Manager.RegisteredRacers, the
// racer's name (see Race_Manager), whether it finished and its race time when it did.
namespace RacingGameKit
{
    public class Racer_Detail
    {
        public string RacerName;
        public bool RacerFinished;
        public float RacerTotalTime;
    }
}
