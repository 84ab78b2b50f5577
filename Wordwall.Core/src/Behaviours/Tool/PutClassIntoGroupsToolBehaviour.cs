/*
 * Offers group sizes of two, three or four in a menu. It then places each seating tile that is not
 * eliminated into a group slot derived from a shuffled position, and switches to panel 1 to show
 * the result.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Localization;
using System.Collections.Generic;
using System.Linq;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    /// <summary>
    /// mix kids up into groups
    /// </summary>
    class PutClassIntoGroupsToolBehaviour : ToolBehaviour
    {
        public override MenuCommand MenuCommand
        {
            get
            {
                return new MenuCommand(this, Resources.GameSeatingPutIntoGroups, AlwaysVisible, IsMenuEnabled, 0);
            }
        }

        public override void Run()
        {
            var items = new List<IMenuCommand>
                              {
                                   new MenuCommand(@"2", () => PutPeopleIntoGroups(2)),
                                   new MenuCommand(@"3", () => PutPeopleIntoGroups(3)),
                                   new MenuCommand(@"4", () => PutPeopleIntoGroups(4)),
                                   new MenuCommand(Resources.MessageCancel)
                               };
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, Resources.GameSeatingSizeOfGroups, items);
        }

        private bool IsMenuEnabled()
        {
            return true;
        }

        /// <summary>
        /// Seating tiles are walked in list order, and each takes the shuffled value at the same
        /// index. An eliminated tile still uses up its shuffled value, so its slot stays empty. For
        /// example, with groupSize 3 a shuffled value of 7 gives row 2, column 1, the second seat
        /// of the third group.
        /// </summary>
        private void PutPeopleIntoGroups(int groupSize)
        {
            //data
            var seatingList = Game.ViewModel.Tiles.Cast<SeatingGridTileData>().ToList();            
            // Only the count of seating tiles goes in here, so every tile in the view model must
            // be a SeatingGridTileData or the Cast above throws.
            var shuffledList = BuildHelper.CreateShuffleList(seatingList.Count, true);
            var x = 0;
            foreach (var i in shuffledList)
            {
                if (!seatingList[x].IsEliminated)
                {
                    var row = i / groupSize;
                    var col = i % groupSize;
                    seatingList[x].PlaceIntoGroup(row, col, groupSize);
                    Game.InvokeObjectEventUpdate(seatingList[x]);
                }
                x++;
            }
            //view
            Game.InvokePanelEventSwitch(1);
        }
    }

}
