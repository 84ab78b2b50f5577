/*
 * Restarts a spider game by clearing every tile's children, restarting every tile, then refreshing
 * zoom, toolbar and layout. The menu allows it only while some object reports that a restart is
 * available.
 */
using System.Linq;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    class SpiderRestartToolBehaviour : RestartToolBehaviour
    {
        public override void Run()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameRestart);

            // Every tile must be a SpiderTileData, or Cast throws while ToList builds the list.
            var tiles = Game.ViewModel.Tiles.Cast<SpiderTileData>().ToList();

            foreach (var tile in tiles)
            {
                tile.ClearChildren();
            }

            // Running Restart in a second loop means every tile has already dropped its children
            // before any tile restarts.
            foreach (var tile in tiles)
            {
                tile.Restart();
            }

            Game.InvokeObjectEventZoom();
            Game.InvokeGameEventUpdateToolbar();
            Game.InvokePanelEventArrange(AnimationEnum.Animated);
        }

        public override bool IsRestartAllowed()
        {
            var allObjects = Game.ViewModel.GetAllObjects();

            // Returns true at the first restartable object with a restart available; false when
            // there is none.
            foreach (var obj in allObjects)
            {
                IRestartableObjectData restartObj = obj as IRestartableObjectData;
                if (restartObj != null && restartObj.IsRestartAvailable)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
