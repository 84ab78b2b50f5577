/*
 * Holds one participant's identifier strings and name parts, in the shape NameHelper writes and
 * reads in its name list format.
 */
using System;

namespace MILATOR.Webgames.Shared
{
    public class Identity
    {
        public string Guid { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        public string UniqueId { get; set; }
    }
}
