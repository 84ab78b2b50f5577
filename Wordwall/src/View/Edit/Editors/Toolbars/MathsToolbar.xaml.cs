using System;
using System.Globalization;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.ContentToolbars;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.View.Edit.Editors.Toolbars
{
    /// <summary>
    /// Toolbar of a maths list (question as an equation, answer as a number): each button fills
    /// the list with a set of sums of one kind, with operands from 2 to 12.
    /// </summary>
    public partial class MathsToolbar : UserControl, IMathsToolbar
    {
        /// <summary>
        /// How many sums one button writes.
        /// </summary>
        private const int SumCount = 10;

        private readonly Random random = new Random();

        public MathsToolbar()
        {
            InitializeComponent();
            AddButton.Click += (sender, e) => Fill('+');
            SubtractButton.Click += (sender, e) => Fill('\u2212');
            MultiplyButton.Click += (sender, e) => Fill('\u00D7');
            DivideButton.Click += (sender, e) => Fill('\u00F7');
        }

        #region properties
        public IContentEditor ParentEditor { private get; set; }
        public ContentData ContentData { private get; set; }
        public ObservableList<Item> Items { private get; set; }
        #endregion

        /// <summary>
        /// Replaces the list with SumCount sums; subtractions never go below 0 and divisions
        /// always come out whole.
        /// </summary>
        private void Fill(char operation)
        {
            if (Items == null)
            {
                return;
            }

            var editor = ParentEditor as ContentEditor;
            if (editor != null)
            {
                editor.RetreiveData();
            }

            ContentData.DoHistory();
            Items.Clear();
            for (int i = 0; i < SumCount; i++)
            {
                int a = random.Next(2, 13);
                int b = random.Next(2, 13);
                int answer;
                switch (operation)
                {
                    case '+':
                        answer = a + b;
                        break;
                    case '\u2212':
                        if (b > a)
                        {
                            int swap = a;
                            a = b;
                            b = swap;
                        }

                        answer = a - b;
                        break;
                    case '\u00D7':
                        answer = a * b;
                        break;
                    default:
                        // a ÷ b with a whole answer: the dividend is the product.
                        answer = a;
                        a = a * b;
                        break;
                }

                var item = new Item(1, 0) { Index = i };
                item.Text = WordwallXmlHelper.ConvertEquationToWordwallXml(a + " " + operation + " " + b);
                item.Text1 = WordwallXmlHelper.ConvertFloatToWordwallXml(answer.ToString(CultureInfo.InvariantCulture));
                Items.Add(item);
            }

            if (editor != null)
            {
                editor.UpdateData();
                editor.SetModified();
                editor.UpdateItemLimits();
            }
        }
    }
}
