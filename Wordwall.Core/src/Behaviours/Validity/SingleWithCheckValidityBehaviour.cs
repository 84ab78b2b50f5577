using System;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Validity
{
    /// <summary>
    /// This behaviour is used for games which can be 'checked', as well as played.
    /// It needs to know whether or not the answers should be valid when the game is
    /// 'checked', or when it is being played.
    /// 
    /// For example, Missing Letters needs the answers to be provided before checking, and
    /// blank before playing
    /// </summary>
    class SingleWithCheckValidityBehaviour : SilentBehaviour, IValidityBehaviour
    {
        #region fields

        private bool validIfChecked;
        private string error;

        #endregion

        public SingleWithCheckValidityBehaviour(CheckValidityEnum validIfChecked, String error)
        {
            this.validIfChecked = (validIfChecked == CheckValidityEnum.ValidIfChecked);
            this.error = error;
        }

        #region IValidityBehaviour Members

        public bool IsValid
        {
            get
            {
                // With no content loaded the game counts as valid.
                if (Game.ContentData == null)
                {
                    return true;
                }
                // The cast throws if ContentData is not a SingleWithCheckData.
                SingleWithCheckData check = (SingleWithCheckData)Game.ContentData;
                // When validIfChecked is false, content is valid only while unchecked, so it is
                // always one state or the other.
                if (!validIfChecked)
                {
                    return (!check.IsChecked);
                }
                return (check.IsChecked);
            }
        }

        public string Error
        {
            get { return error; }
        }

        #endregion
    }
}
