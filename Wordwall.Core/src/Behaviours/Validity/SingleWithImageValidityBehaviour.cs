/*
 * Decides validity from whether the single-with-image content has any text, as judged by
 * EntryModeHelper. ValidIfHasItems needs text, and any other setting needs none. Missing content
 * counts as valid.
 */
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Validity
{
    internal class SingleWithImageValidityBehaviour : SilentBehaviour, IValidityBehaviour
    {
        private ItemsValidityEnum itemsValidity;
        private string error;

        public SingleWithImageValidityBehaviour(ItemsValidityEnum itemsValidity, string error)
        {
            this.itemsValidity = itemsValidity;
            this.error = error;
        }

        public bool IsValid
        {
            get { 
                if (Game.ContentData == null)
                    return true;

                var isTextPresent = EntryModeHelper.IsTextPresent(((SingleWithImageData)Game.ContentData).SingleItems);

                return (itemsValidity == ItemsValidityEnum.ValidIfHasItems) ? isTextPresent : !isTextPresent;
            }
        }

        /// <summary>
        /// Returns the same fixed message whether or not the check passes.
        /// </summary>
        public string Error { get { return error; } }
    }
}
