using System;
using System.Windows;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.View.Edit.Editors
{
    /// <summary>
    /// Editor for a list of quiz questions, each a question with up to six answers that can be
    /// ticked as correct (one QuestionBox per question).
    /// </summary>
    public partial class QuizEditor : IQuizEditor
    {
        public QuizEditor()
        {
        }

        #region properties
        public ObservableList<Item> Questions { private get; set; }
        public int MaxQuestionCount { private get; set; }
        #endregion

        #region public functions
        /// <summary>
        /// Throws unless ContentData is QuizData.
        /// </summary>
        public override void Initialize()
        {
            if (!(ContentData is QuizData))
            {
                throw new InvalidOperationException();
            }

            DataContext = this;
            InitializeComponent();

            // Questions hold text, equations and images; their answers are sub-items of the same
            // item.
            InitializeEditor(new ListEditor(ItemsList, Questions, EntryModeEnum.EquationOrTextAndImage));

            AddButton.Click += (sender, e) => AddItem();

            UpdateItemLimits();
        }

        public override void UpdateItemLimits()
        {
            AddButton.IsEnabled = CanAddItem(0);
        }
        #endregion

        #region editor functions
        protected override void UpdatePasteItemsButtons(bool clear)
        {
        }

        protected override bool CanAddItem(ListEditor listEditor)
        {
            return Questions.Count < MaxQuestionCount;
        }

        protected override void AddItem(ListEditor listEditor = null, bool select = true)
        {
            if (listEditor == null)
            {
                listEditor = listEditors[0];
            }

            if (!CanAddItem(listEditor))
            {
                return;
            }

            // have to do this first in case data is currently bad
            RetreiveData();

            ContentData.DoHistory();

            // QuizData.AddItem makes the question with its six answer slots.
            var item = ContentData.AddItem();
            SafeSetRenderer(item, true);

            if (select)
            {
                SetSelection(Questions, item);

                ItemsScroller.ScrollToBottom();

                DocumentManager.TheDocument.UpdateAchievements();
            }

            UpdateItemLimits();
        }

        #endregion
    }
}
