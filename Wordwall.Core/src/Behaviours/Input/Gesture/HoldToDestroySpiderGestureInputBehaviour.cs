/*
 * On a hold, removes a circular spider tile that has a parent and either no children or a single
 * small circular child, removing that child as well. RemoveNode detaches a node from its parent,
 * closes the gap in sibling positions, drops the node from the tile list and destroys every spoke
 * touching it. When zoomed in, the view zooms to the parent at once and to the removed spider
 * again from a deferred ThreadManager callback.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Spoke;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class HoldToDestroySpiderGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Hold && obj is SpiderTileData)
            {
                var spider = (SpiderTileData)obj;
                var hasParent = spider.Parent != null;
                var hasNoChildren = spider.Children.Count == 0;
                // Only a lone child of small circular shape counts; a spider with one child of
                // another shape, or with two or more children, is left alone.
                var hasOneChild = spider.Children.Count == 1 && spider.Children[0].Shape == TileShapeEnum.SmallCircular;
                if (spider.Shape == TileShapeEnum.Circular && hasParent && (hasNoChildren || hasOneChild))
                {
                    if (hasOneChild)
                    {
                        // The child is removed from spider.Children while spider is still linked
                        // to its own parent.
                        RemoveNode(spider.Children[0]);
                    }
                    RemoveNode(spider);
                    if (Game.IsZoomedIn)
                    {
                        var threadManager = new ThreadManager(300, 1, ThreadProtectionEnum.Page);
                        threadManager.Execute += delegate(object s, ThreadEventArgs e)
                        {
                            Game.ZoomToObject(spider);
                        };
                        threadManager.Start();
                        Game.ZoomToObject(spider.Parent);
                    }
                }
            }
        }
        private void RemoveNode(SpiderTileData spider)
        {
            // Siblings after the removed node shift down by one: from positions 0, 1, 2, 3,
            // removing the node at 1 moves 2 to 1 and 3 to 2, leaving 0, 1, 2.
            foreach (SpiderTileData tile in spider.Parent.Children)
            {
                if (tile.Position > spider.Position) tile.Position -= 1;
            }
            spider.Parent.Children.Remove(spider);
            Game.ViewModel.Tiles.Remove(spider);
            Game.InvokeObjectEventObjectDestroy(spider);
            // Matching spokes are gathered first and removed in a second loop, because removing
            // from Spokes while enumerating it would invalidate the foreach enumerator.
            List<SpokeData> spokeList = new List<SpokeData>();
            foreach (SpokeData spoke in Game.ViewModel.Spokes)
            {
                if (spoke.StartObject == spider || spoke.EndObject == spider)
                {
                    spokeList.Add(spoke);
                }
            }
            foreach (SpokeData spoke in spokeList)
            {
                Game.ViewModel.Spokes.Remove(spoke);
                Game.InvokeObjectEventObjectDestroy(spoke);
            }
        }
        public InputModeEnum Mode
        {
            get
            {
                return InputModeEnum.Undefined;
            }
        }
        public string Instruction
        {
            get
            {
                return Resources.ControlHoldToEliminate;
            }
        }
    }
}
