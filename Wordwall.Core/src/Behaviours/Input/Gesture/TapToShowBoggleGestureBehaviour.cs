/*
 * Shows where an answer word lies in a word-finder grid when its tile is tapped. Tapping a
 * non-letter tile asks the path finder for the word's cells, turns letter tiles on that path face
 * up and all other letter tiles face down, and stops. Any gesture that does not take that route,
 * and is not a highlight gesture, turns every tile face up again.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    /// <summary>
    /// Tapping boggle letters will reveal where they are in the grid
    /// </summary>
    internal class TapToShowBoggleGestureBehaviour : SwipeGestureInputBehaviour
    {
        private readonly IPathFinder pathFinder;

        public TapToShowBoggleGestureBehaviour(IPathFinder pathFinder)
        {
            this.pathFinder = pathFinder;
        }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (obj is WordFinderTileData && gesture.Type == GestureEnum.Tap)
            {
                var tile = (WordFinderTileData)obj;
                if (tile.Type != WordFinderEnum.LetterTile)
                {
                    // Tags are stripped so the path finder receives the bare word.
                    var word = tile.PrimaryText.StripTags();
                    var path = pathFinder.GetPath(word);
                    // With a null path nothing is hidden, and control falls through to the reset
                    // below.
                    if (path != null)
                    {
                        // Every tile is cast to WordFinderTileData, so any other tile type in the
                        // view model throws here.
                        foreach (WordFinderTileData obj2 in Game.ViewModel.Tiles)
                        {
                            if (obj2.Type == WordFinderEnum.LetterTile)
                            {
                                var isOnPath = false;
                                // Each letter tile scans the whole path and matches on X and Y, so
                                // the cost grows with the number of letters times the path length.
                                foreach (var item in path)
                                {
                                    if (item.X == obj2.X && item.Y == obj2.Y)
                                    {
                                        isOnPath = true;
                                        break;
                                    }
                                }

                                obj2.FaceShown = isOnPath ? FaceEnum.Front : FaceEnum.Back;

                                Game.InvokeObjectEventUpdate(obj2);
                            }
                        }

                        // Returning skips the reset below, so the revealed path stays on screen.
                        return;
                    }
                }
            }

            if (!gesture.IsGestureHighlight())
            {
                foreach (var obj2 in Game.ViewModel.Tiles)
                {
                    obj2.FaceShown = FaceEnum.Front;

                    Game.InvokeObjectEventUpdate(obj2);
                }
            }
        }

        public override string Instruction
        {
            get { return Resources.ControlTapAnswerToShowLetters; }
        }
    }
}
