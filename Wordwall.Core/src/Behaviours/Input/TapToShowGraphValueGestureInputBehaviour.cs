/*
 * Handles two kinds of gesture on graph objects and ignores the rest. A hover over a category goes
 * to the highlighter's Update and leaves the selection alone. A tap compares the tapped category
 * with the highlighter's current selection to choose between selecting and clearing.
 */
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// Tapping a bar, slice or tally shows its value and dims the other categories; tapping it
    /// again, or anything else, clears that. Hovering shows a value for a moment.
    /// </summary>
    internal class TapToShowGraphValueGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        private readonly GraphHighlighter highlighter;

        public TapToShowGraphValueGestureInputBehaviour(GraphHighlighter highlighter)
        {
            this.highlighter = highlighter;
        }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            var category = obj as ICategorisableObjectData;
            bool isCategory = category != null && category.IsCategoryObject;
            if (gesture.Type == GestureEnum.HighlightOn)
            {
                if (isCategory)
                {
                    highlighter.Update(category, true);
                }
                // Returning here keeps a hover from reaching the tap logic below.
                return;
            }
            if (gesture.Type != GestureEnum.Tap)
            {
                return;
            }
            var selected = highlighter.GetSelected();
            // Categories are matched by CategoryIndex rather than by reference, so any object with
            // the selected index counts as the selected one.
            if (isCategory && (selected == null || selected.CategoryIndex != category.CategoryIndex))
            {
                highlighter.SetSelected(category);
            }
            else if (selected != null)
            {
                // With nothing selected, a tap on a non-category calls nothing.
                highlighter.ClearSelected();
            }
        }

        public override string Instruction
        {
            get { return null; }
        }
    }
}
