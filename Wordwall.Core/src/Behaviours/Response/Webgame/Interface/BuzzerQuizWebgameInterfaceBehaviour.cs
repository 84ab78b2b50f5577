/*
 * Builds the buzzer interface for the question on the current page from the question text, the
 * answer texts and the index of the correct answer, and asks for a relative chip panel.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.View;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    internal class BuzzerQuizWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public MILATOR.Response.Webgame.Interface.WebgameInterface CreateInterface()
        {
            var item = Game.ContentData.Items[Game.PageIndex];
            string question = item.Text;
            int correctAnswerIndex = -1;
            List<string> answers = new List<string>();
            foreach (Item child in item.Items)
            {
                if (child.Text != null)
                {
                    answers.Add(child.Text);
                }
                // The index counts only answers that have text. Children with texts [null, B],
                // where B is checked, give answers [B] and index 0. If several children are
                // checked the last one wins, and if none is checked the index stays -1.
                if (child.IsChecked == true && child.Text != null)
                {
                    correctAnswerIndex = answers.Count - 1;
                }
            }

            return new BuzzerQuizWebgameInterface(question, answers, correctAnswerIndex);
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
