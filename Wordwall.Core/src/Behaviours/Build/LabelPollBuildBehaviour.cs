/*
 * Prefixes each sorted label with a poll letter, a closing parenthesis and a non-breaking space,
 * and replaces its text with the tag-stripped version.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class LabelPollBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        #region IBuildBehaviour Members
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            int count = 0;
            foreach (LabelData label in Game.ViewModel.Labels)
            {
                // A label that doesn't implement IIsUnsortedObjectData counts as sorted. Unsorted
                // labels keep their text and don't use up a letter, so the letter index stays
                // consecutive.
                bool isUnsorted = false;
                IIsUnsortedObjectData isUnsortedObject = label as IIsUnsortedObjectData;
                if (isUnsortedObject != null)
                {
                    isUnsorted = isUnsortedObject.IsUnsorted;
                }
                if (!isUnsorted)
                {
                    label.Text = ResponseHelper.GetPollLetter(count, 0) + ")" + '\u00A0' + label.Text.StripTags();
                    count++;
                }
            }
        }
        #endregion
    }
}
