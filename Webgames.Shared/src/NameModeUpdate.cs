/*
 * Carries a session's name mode number, its list of identities and a name version number.
 */
using System.Collections.Generic;

namespace MILATOR.Webgames.Shared
{
    public class NameModeUpdate
    {
        public int SessionId { get; set; }
        public int NameMode { get; set; }
        public List<Identity> NameList { get; set; }
        public int NameVersion { get; set; }
    }
}
