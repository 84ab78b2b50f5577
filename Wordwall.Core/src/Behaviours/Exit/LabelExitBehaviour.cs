/*
 * Handles an exit request for the label game: with no tiles it exits at once, otherwise it shows a
 * three-choice menu. Restoring exits without touching the content data. Keeping writes the label
 * tiles back into the content's item list and flags the content as changed before exiting. The
 * third choice runs an empty handler.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Exit
{
    class LabelExitBehaviour : SilentBehaviour, IExitBehaviour
    {
        public void OnGameCommandRequestExit()
        {
            // There is nothing to keep or discard, so the menu is skipped.
            if (Game.ViewModel.Tiles.Count == 0)
            {
                Game.InvokeGameEventConfirmExit();
                return;
            }

            List<IMenuCommand> commands = new List<IMenuCommand>();
            commands.Add(new MenuCommand(Resources.GameMenuRestoreOriginal, OnRestoreChanges, true));
            commands.Add(new MenuCommand(Resources.GameMenuKeepChanges, OnKeepChanges, true));
            commands.Add(new MenuCommand(Resources.GameMenuDontExit, OnCancel, true));
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCorner, Resources.GameMenuExit, commands);
        }

        private void OnCancel()
        {

        }

        private void OnRestoreChanges()
        {
            Game.InvokeGameEventConfirmExit();
        }

        private void OnKeepChanges()
        {
            // This cast assumes the content is SingleWithImageData, and the loop below assumes
            // every tile is a LabelTileData; any other type throws InvalidCastException. The list
            // is cleared so it is rebuilt entirely from the current tiles.
            SingleWithImageData contentData = (SingleWithImageData)Game.ContentData;
            contentData.SingleItems.Clear();
            int index = 0;
            foreach (ObjectDatas.Tile.LabelTileData obj in Game.ViewModel.Tiles)
            {
                // Only Label-type tiles become items, and Index counts just those: tiles [Label A,
                // other, Label B] give A index 0 and B index 1.
                if (obj.Type == ObjectDatas.Tile.LabelTileEnum.Label)
                {
                    Item newItem = new Item
                    {
                        Text = obj.PrimaryText,
                        Index = index++,
                    };
                    // Coordinates are stored only when the partner sits in the main area;
                    // otherwise Float1 and Float2 keep the Item's defaults.
                    if (obj.Partner.Location.Type == ObjectDatas.Place.LabelPlaceEnum.MainArea)
                    {
                        newItem.Float1 = (float)obj.Partner.X;
                        newItem.Float2 = (float)obj.Partner.Y;
                    }
                    contentData.SingleItems.Add(newItem);
                }
            }
            // The flag is set before the exit is confirmed, so it is already in place when the
            // exit goes ahead.
            Game.IsContentChanged = true;

            Game.InvokeGameEventConfirmExit();
        }
    }
}
