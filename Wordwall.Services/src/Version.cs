/*
 * Data-only record pairing a version id with the full version string; inside this namespace,
 * Version means this class rather than System.Version.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class Version
    {
        public int VersionId { get; set; }
        public string FullVersion { get; set; }
    }
}
