namespace MILATOR.Wordwall.Core.Templates
{
    using System;

    using MILATOR.Wordwall.Core.Behaviours.GameOver;
    using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
    using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
    using MILATOR.Wordwall.Core.Behaviours.Page;
    using MILATOR.Wordwall.Core.Behaviours.Response;
    using MILATOR.Wordwall.Core.Behaviours.Timer;
    using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
    using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
    using MILATOR.Wordwall.Core.ContentDatas;
    using MILATOR.Wordwall.Core.Games.Boolean;
    using MILATOR.Wordwall.Core.Templates.ContentEditors;
    using MILATOR.Wordwall.Core.Templates.Validity;
    using MILATOR.Wordwall.Localization;

    /// <summary>
    /// The brainstorm cards with category headings template.
    /// </summary>
    public class CategoryBrainstormTemplate : Template
    {
        #region Fields
        
        /// <summary>
        /// The maximum item count.
        /// </summary>
        private const int maxItemCount = 8;

        /// <summary>
        /// The entry mode.
        /// </summary>
        private const EntryModeEnum entryMode = EntryModeEnum.Text;
        
        #endregion
        
        #region Properties
        
        /// <summary>
        /// Gets the template ID.
        /// </summary>
        public override int TemplateId
        {
            // The template identifier is a fixed number; changing it would stop existing content
            // from matching this template.
            get
            {
                return CategoryBrainstorm;
            }
        }

        /// <summary>
        /// Gets the content data type.
        /// </summary>
        protected override Type ContentDataType
        {
            get
            {
                return typeof(SingleData);
            }
        }
        
        /// <summary>
        /// Gets the type of the content editor.
        /// </summary>
        public override Type ContentEditorType
        {
            get
            {
                return typeof(ISingleEditor);
            }
        }
        
        /// <summary>
        /// Gets the status of the validity.
        /// </summary>
        public override ValidityEnum ValidityStatus
        {
            get
            {
                // Content is valid only with between two and eight categories, inclusive; fewer
                // than two leaves nothing to sort between.
                return this.GetItemRangeValidityStatus(2, maxItemCount);
            }
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// Configures the content editor.
        /// </summary>
        /// <param name='editor'>
        /// Content editor.
        /// </param>
        public override void ConfigureContentEditor(IContentEditor editor)
        {
            // The cast throws if a different editor type is passed; ContentEditorType promises an
            // ISingleEditor.
            var singleEditor = (ISingleEditor)editor;
            
            // General settings of the Single Editor
            singleEditor.ContentData = this.ContentData;
            // The editor is given the content's own item list, so edits made in the editor land in
            // this template's data.
            singleEditor.Items = this.ContentData.Items;
            
            // Editor specific settings
            singleEditor.EntryMode = entryMode;
            // Sharing the constant keeps the editor's limit equal to the upper bound checked by
            // ValidityStatus.
            singleEditor.MaxItemCount = maxItemCount;
            singleEditor.Title = Resources.ContentCategoryBrainstormCategories;
            singleEditor.IndexType = default(Toolbox.TextAndNumber.IndexEnum);
            singleEditor.AddItemLabel = Resources.ContentAddCategory;
            // Categories are text only, so the image bank is switched off to match the text entry
            // mode.
            singleEditor.ImageBank = ImageBankEnum.DontUse;
        }
        
        /// <summary>
        /// Makes the entry modes compatible with the content data.
        /// This function is contracted to return true if any changes are made.
        /// </summary>
        /// <returns>
        /// The true is returned if any changes are made.
        /// </returns>
        public override bool MakeEntryModesCompatibleWithData()
        {
            // Reconciles existing content with text entry and no secondary mode; returns true only
            // when the data was changed.
            return EntryModeHelper.MakeCompatibleWith(entryMode, EntryModeEnum.None, this.ContentData);
        }
        
        #endregion
    }
}
