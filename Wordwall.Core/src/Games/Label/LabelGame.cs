/*
 * Base for label games: adds label zoom and sets the pin flag.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Games.Label
{
    internal abstract class LabelGame : WordwallGame
    {
        /// <summary>
        /// Copied from HasAllXY only inside InitializeBehaviours, so a subclass must call the base
        /// method before it reads this flag.
        /// </summary>
        protected bool hasPins;

        protected override void InitializeBehaviours()
        {
            hasPins = ((SingleWithImageData) ContentData).HasAllXY;
            AddBehaviour(new LabelZoomBehaviour());
        }
    }
}
