/*
 * Gathers the graph's category objects, sorted by CategoryIndex, and moves the shared
 * highlighter's selection one place along that list. The highlighter is passed in, so any other
 * behaviour holding the same instance sees and changes the same selection.
 */
using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// Swiping moves the highlight from one category of the graph to the next (right or down)
    /// or the previous (left or up), wrapping round; with nothing highlighted it starts at the
    /// first category.
    /// </summary>
    internal class SwipeToChangeGraphGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        private readonly GraphHighlighter highlighter;

        public SwipeToChangeGraphGestureInputBehaviour(GraphHighlighter highlighter)
        {
            this.highlighter = highlighter;
        }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            int step;
            if (gesture.Type == GestureEnum.RightFlick || gesture.Type == GestureEnum.DownFlick)
            {
                step = 1;
            }
            else if (gesture.Type == GestureEnum.LeftFlick || gesture.Type == GestureEnum.UpFlick)
            {
                step = -1;
            }
            else
            {
                // Taps, highlights and any other gestures leave the selection as it is.
                return;
            }
            // Sorting by CategoryIndex makes the step follow category order, whatever order the
            // objects have in the view model.
            var categories = Game.ViewModel.GetAllObjects()
                .OfType<ICategorisableObjectData>()
                .Where(c => c.IsCategoryObject)
                .OrderBy(c => c.CategoryIndex)
                .ToList();
            // Without categories the modulo below would divide by zero, and indexing the list
            // would fail.
            if (categories.Count == 0)
            {
                return;
            }
            var selected = highlighter.GetSelected();
            // With nothing selected the index stays 0, so the first swipe in either direction
            // selects the first category without stepping.
            int index = 0;
            if (selected != null)
            {
                index = categories.FindIndex(c => c.CategoryIndex == selected.CategoryIndex);
                // Adding Count keeps the left side non-negative, since C# % keeps the sign of the
                // dividend; with 4 categories, index 0 and step -1 give (0 - 1 + 4) % 4 = 3, the
                // last one.
                index = (index + step + categories.Count) % categories.Count;
            }
            highlighter.SetSelected(categories[index]);
        }

        public override string Instruction
        {
            get { return null; }
        }
    }
}
