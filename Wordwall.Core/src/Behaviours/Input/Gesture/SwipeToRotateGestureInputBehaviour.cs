/*
 * Rotates a spider tile and its siblings around their parent on a clockwise or anticlockwise
 * rotate gesture. Each child's position shifts by one, modulo the sibling count. If the view was
 * zoomed on the swiped spider, it follows to whichever child now holds that spider's old position.
 * A spider without a parent, or any other gesture, does nothing.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class SwipeToRotateGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (obj is SpiderTileData)
            {
                var spider = (SpiderTileData)obj;
                if (spider.Parent != null)
                {
                    var direction = 0;
                    if (gesture.Type == GestureEnum.RotateAntiClockwise)
                    {
                        direction = -1;
                    }
                    if (gesture.Type == GestureEnum.RotateClockwise)
                    {
                        direction = 1;
                    }
                    if (direction != 0)
                    {
                        Game.InvokeObjectEventSound(SoundEnum.TileFlip, obj);
                        Game.InvokeObjectEventAdornerRemove(obj);
                        // currentPosition is read before the loop because the loop also rewrites
                        // the swiped spider's own Position.
                        var currentPosition = spider.Position;
                        SpiderTileData nextTileData = null;
                        var count = spider.Parent.Children.Count;
                        foreach (SpiderTileData child in spider.Parent.Children)
                        {
                            // Adding count keeps the sum non-negative before the modulo: with 4
                            // children and direction -1, position 0 becomes (0 - 1 + 4) % 4 = 3,
                            // and with direction 1, position 3 becomes 0.
                            child.Position = (child.Position + direction + count) % count;
                            if (child.Position == currentPosition)
                            {
                                nextTileData = child;
                            }
                        }
                        if (Game.ZoomObject == spider)
                        {
                            Game.ZoomToObject(nextTileData);
                        }
                        Game.InvokePanelEventArrange(AnimationEnum.Animated);
                    }
                }
            }
        }
        public override string Instruction
        {
            get
            {
                return Resources.ControlSwipeToRotate;
            }
        }
    }
}
