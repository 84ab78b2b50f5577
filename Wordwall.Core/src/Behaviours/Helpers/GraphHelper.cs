/*
 * Maps poll choices onto whichever graph the view model holds, then moves player chips to the
 * matching containers. The graph kind is found by checking bars first, then pies, then tally
 * tiles. GetGraphCount and GetGraphChipContainer test in that same order, so a choice index is
 * counted and resolved against the same graph. MoveChipsToResult reads each registered player's
 * selection, resolves it with GetGraphChipContainer and raises a chip move event, or hands the
 * whole job to ResponseHelper when chips are not on the choices.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.Core.ObjectDatas.Object;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Helpers
{
    static class GraphHelper
    {
        /// <summary>
        /// Counts bars if any exist, else pies, else tally tiles in the Item column. For example,
        /// no bars, no pies and three Item tiles beside three Tally tiles gives 3; a model with
        /// none of these gives 0.
        /// </summary>
        public static int GetGraphCount(ViewModel model)
        {
            // bar graph
            int count = model.Bars.Count;
            
            // pie graph?
            if (count == 0)
            {
                count = model.Pies.Count;
            }
            
            // tally graph?
            if (count == 0)
            {
                count = 0;
                foreach (TallyTileData tile in model.Tiles)
                {
                    if (tile.Column == TallyTileData.ColumnEnum.Item)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        public static ObjectData GetGraphSelection(ViewModel model, int choice)
        {
            return model.GetBar(choice, 0);
        }

        public static ObjectData GetGraphChipContainer(ViewModel model, int choice)
        {
            if (model.Bars.Count != 0)
            {
                // Choice indexes the bar list directly, so it must lie in 0..Bars.Count-1.
                return model.Bars[choice];
            }
            if (model.Pies.Count != 0)
            {
                // For pie graphs the container comes from Places, not Pies, at the same index.
                return model.Places[choice];
            }
            // In tally layouts the container is the Tally-column tile whose row equals choice;
            // null when no row matches.
            foreach (TallyTileData tile in model.Tiles)
            {
                if (tile.Row == choice && tile.Column == TallyTileData.ColumnEnum.Tally)
                {
                    return tile;
                }
            }
            return null;
        }

        public static void MoveChipsToResult(WordwallGame game, ISelectionResults results, ChipPositionTracker chipToggleTracker)
        {
            // For each player, get answer, calc location and move Chips
            if (chipToggleTracker.Status == ChipPositionEnum.OnChoices)
            {
                foreach (var player in game.Register.Players)
                {
                    // A null selection means the player gave no answer. A non-null one must be a
                    // BarData or the cast throws, and its Category is passed on as the choice.
                    BarData answer = (BarData)results.GetSelection(player);
                    if (answer == null)
                    {
                        game.InvokeChipEventMoveLeft(player);
                        continue;
                    }
                    
                    // Calc location to move chip to
                    ObjectData location = GetGraphChipContainer(game.ViewModel, answer.Category);

                    game.InvokeChipEventMove(player, location);
                }
            }
            else
            {
                ResponseHelper.MoveChipsLeftOrRight(game, results);
            }
        }
    }
}
