/*
 * Moves sentence maker tiles by dragging them onto a sentence panel or next to another tile.
 * Starting a drag marks the tool as running, plays the pickup sound and removes the adorner. Drag
 * moves are ignored. On drop, each panel or tile target places the tile and then asks the game to
 * arrange it. If arranging fails, the tile returns to where it started.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    internal class SentenceDragInputBehaviour : SilentBehaviour, IDragInputBehaviour
    {
        #region Properties

        public string Instruction
        {
            get
            {
                return Resources.ControlDragToMove;
            }
        }

        public InputModeEnum Mode
        {
            get
            {
                return InputModeEnum.Drag;
            }
        }

        #endregion

        public TileData OnObjectCommandTileDragStart(TileData tile)
        {
            Game.IsToolRunning = true;
            Game.InvokeObjectEventSound(SoundEnum.TilePickup, tile);
            Game.InvokeObjectEventAdornerRemove(tile);
            Game.InvokeObjectEventTileDragStarting(tile);
            return tile;
        }

        /// <summary>
        /// Spider tile drags are ignored by this behaviour.
        /// </summary>
        public void OnObjectCommandSpiderTileDrag(SpiderTileData tile, int position)
        {
        }

        /// <summary>
        /// Nothing happens while a drag moves, so places are not highlighted.
        /// </summary>
        public void OnObjectCommandTileDragMove(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
        }

        public void OnObjectCommandTileDragDrop(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            Game.IsToolRunning = false;
            Game.InvokeObjectEventTileDragStopped(tile);
            // The cast throws for tiles that are not sentence maker tiles.
            var sentTile = (SentenceMakerTileData)tile;
            
            // Store initial position in case we drop outside the panel
            int x = sentTile.X;
            int y = sentTile.Y;

            Game.InvokeObjectEventSound(SoundEnum.TileDrop, tile);
            
            // The flag carries over between loop passes, so a failed arrange also reverts for
            // later targets that are neither panels nor tiles.
            bool canArrange = true;
            foreach (DragTarget target in targets)
            {
                // Dropping on a sentence panel
                if (target.Object is SentenceMakerPlaceData)
                {
                    var panel = target.Object as SentenceMakerPlaceData;
                    // Centres the tile on target.X: a target X of 300 and a tile width of 80 give
                    // 260. The tile also takes the panel's Y.
                    sentTile.X = (int)(target.X - (tileWidth / 2));
                    sentTile.Y = panel.Y;

                    Game.InvokeObjectEventBringToFront(sentTile);
                    canArrange = Game.InvokePanelEventTryArrange(sentTile);
                }

                // Dropping next to a tile
                if (target.Object is SentenceMakerTileData)
                {
                    var overTile = (SentenceMakerTileData)target.Object;
                    // The same centring is applied as an offset from the hovered tile's X, and the
                    // tile takes that tile's row Y.
                    sentTile.X = overTile.X + (int)(target.X - (tileWidth / 2));
                    sentTile.Y = overTile.Y;

                    Game.InvokeObjectEventBringToFront(sentTile);
                    canArrange = Game.InvokePanelEventTryArrange(sentTile);
                }

                // Revert to initial position if we tried to drop outside a panel
                if (!canArrange)
                {
                    Game.InvokeObjectEventBringToFront(sentTile);
                    // The coordinates recorded before the loop are restored.
                    sentTile.X = x;
                    sentTile.Y = y;
                }
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities() { TileDraggable = true };
        }
    }
}
