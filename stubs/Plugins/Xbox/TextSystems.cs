// Stand-in for the Xbox One plugin's TextSystems presence records (the types that the game's
// presence callback reads).
using System.Collections.Generic;

namespace TextSystems
{
    public class PresenceTitleRecord
    {
        public string Presence;
    }

    public class PresenceRecord
    {
        public List<PresenceTitleRecord> PresenceTitleRecords = new List<PresenceTitleRecord>();
    }
}
