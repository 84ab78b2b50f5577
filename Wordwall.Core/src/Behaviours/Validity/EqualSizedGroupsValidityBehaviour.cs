/*
 * A validity rule requiring all content groups to hold the same number of items, with a localized
 * error message for when they don't.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.Validity;

namespace MILATOR.Wordwall.Core.Behaviours.Validity
{
    class EqualSizedGroupsValidityBehaviour : SilentBehaviour, IValidityBehaviour
    {
        public bool IsValid
        {
            get
            {
                // No content, or fewer than two groups, counts as valid.
                if (Game.ContentData == null || Game.ContentData.Items.Count < 2)
                {
                    return true;
                }

                // Every group is compared with the first: sizes 3, 3, 2 fail.
                int count = Game.ContentData.Items[0].Items.Count;
                foreach (var item in Game.ContentData.Items)
                {
                    if (item.Items.Count != count)
                    {
                        return false;
                    }
                }

                return true;
            }
        }


        public string Error
        {
            get { return Resources.GameCombinationRequireEqualGroups; }
        }
    }
}
