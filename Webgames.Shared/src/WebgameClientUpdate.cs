
/*
 * Bundles arrays of each update type defined above, along with an integer array named Deaths and a
 * Kill flag, into a single object.
 */
namespace MILATOR.Webgames.Shared
{
    public class WebgameClientUpdate
    {
        public WebgameInfo[] WebgameInfos { get; set; }
        public NameModeUpdate[] NameModes { get; set; }
        public PageUpdate[] Pages { get; set; }
        public StatusUpdate[] Statuses { get; set; }
        public ObjectStatusUpdate[] ObjectStatuses { get; set; }
        public ReviewUpdate[] ReviewUpdates { get; set; }
        public int[] Deaths { get; set; }
        public bool Kill { get; set; }
    }
}
