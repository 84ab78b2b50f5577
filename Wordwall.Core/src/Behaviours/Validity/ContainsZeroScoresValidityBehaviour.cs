/*
 * Requires that at least lowerLimitPercent of the content items score zero. An item counts as zero
 * only when its Text1 equals exactly "<i>0</i>". An empty item list is valid.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Validity
{
    internal class ContainsZeroScoresValidityBehaviour : SilentBehaviour, IValidityBehaviour
    {
        private readonly int lowerLimitPercent;
        public ContainsZeroScoresValidityBehaviour(int lowerLimitPercent)
        {
            this.lowerLimitPercent = lowerLimitPercent;
        }

        public bool IsValid
        {
            get
            {
                if (((List<Item>)Game.ContentData.Items).Count == 0)
                    return true;

                var zeroPointsItemCount = 0;
                foreach (var item in (List<Item>)Game.ContentData.Items)
                    if (item.Text1 == "<i>0</i>")
                        zeroPointsItemCount++;

                // Integer division rounds down: 2 zero items out of 7 give 28, which fails a limit
                // of 30.
                var percentage = zeroPointsItemCount * 100 / ((List<Item>)Game.ContentData.Items).Count;
                if (percentage < lowerLimitPercent)
                {
                    // Error is set on failure and cleared on success.
                    Error = string.Format(Resources.GameConveyorNeedSomeZeros, lowerLimitPercent);
                    return false;
                }
                Error = null;
                return true;
            }
        }
        public string Error { get; private set; }
    }
}
