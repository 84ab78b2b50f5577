/*
 * Handles taps and double taps on a spider diagram. A tap clears any add tile and keyboard focus,
 * then does one of three things: it zooms out on empty space, turns a tapped add tile into a new
 * empty child in the add tile's slot, or zooms to an ordinary tile after a delay. A double tap, or
 * a tap when only one tile exists, gives the tile keyboard focus and zooms to it. That tile also
 * gets an add tile when it was not already focused or sits at level 0. The two ThreadManager
 * fields hold the deferred steps so that nested zooms run one after another.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class TapSpiderGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private ThreadManager zoomThread1;
        private ThreadManager zoomThread2;
        public TapSpiderGestureInputBehaviour()
        {
        }
        public InputModeEnum Mode
        {
            get
            {
                return InputModeEnum.Undefined;
            }
        }
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // spider is null when obj is null, which the Tap branch handles by zooming out and
            // returning before any spider member is read.
            SpiderTileData spider = obj as SpiderTileData;
            if (gesture.Type == GestureEnum.Tap)
            {
                SpiderHelper.RemoveAddTile(Game);
                Game.SetKeyboardFocus(null);
                if (obj == null)
                {
                    Game.ZoomOut();
                    return;
                }
                if (spider.CircularTileType == CircularTileShapeEnum.Add)
                {
                    // The add tile's Parent, Level and Position are read before RemoveAddTile, so
                    // the new tile takes the slot the add tile held.
                    var add = spider;
                    var parent = add.Parent;
                    SpiderHelper.RemoveAddTile(Game);
                    var content = new Item { Text = string.Empty };
                    var newTile = new SpiderTileData(content, parent, add.Level, add.Position);
                    Game.ViewModel.Tiles.Add(newTile);
                    parent.Children.Add(newTile);
                    Game.InvokeObjectEventTileCreate(newTile);
                    // The zoom goes to the add tile first. The first deferred step adds a fresh
                    // add tile under parent and focuses the new tile. A second deferred step,
                    // nested inside the first, then zooms to the new tile.
                    Game.ZoomToObject(add);
                    this.zoomThread1 = new ThreadManager(300, 1, ThreadProtectionEnum.Page);
                    this.zoomThread1.Execute += delegate(object s, ThreadEventArgs e)
                    {
                        SpiderHelper.AddAddTile(Game, parent);
                        Game.SetKeyboardFocus(newTile);
                        this.zoomThread2 = new ThreadManager(300, 1, ThreadProtectionEnum.Page);
                        this.zoomThread2.Execute += delegate(object s2, ThreadEventArgs e2)
                        {
                            Game.ZoomToObject(newTile);
                        };
                        this.zoomThread2.Start();
                    };
                    this.zoomThread1.Start();
                }
                else
                {
                    // A tile with blank text gets keyboard focus straight away, before the
                    // deferred zoom.
                    if (string.IsNullOrWhiteSpace(spider.PrimaryText))
                    {
                        Game.SetKeyboardFocus(spider);
                    }
                    this.zoomThread1 = new ThreadManager(300, 1, ThreadProtectionEnum.Page);
                    this.zoomThread1.Execute += delegate(object s, ThreadEventArgs e)
                    {
                        Game.ZoomToObject(spider);
                    };
                    this.zoomThread1.Start();
                }
            }
            // && binds before ||, so this reads DoubleTap or (Tap and exactly one tile); with one
            // tile, a tap runs this branch after the Tap branch above and replaces zoomThread1.
            if (gesture.Type == GestureEnum.DoubleTap ||
                gesture.Type == GestureEnum.Tap && Game.ViewModel.Tiles.Count == 1)
            {
                if (spider != null)
                {
                    if (spider.CircularTileType != CircularTileShapeEnum.Add)
                    {
                        SpiderHelper.RemoveAddTile(Game);
                        // This check runs before SetKeyboardFocus below, so a spider that is
                        // already focused gets no new add tile unless it sits at level 0.
                        if (spider != Game.KeyboardFocusObject || spider.Level == 0)
                        {
                            SpiderHelper.AddAddTile(Game, spider);
                        }
                        Game.SetKeyboardFocus(spider);
                        this.zoomThread1 = new ThreadManager(300, 1, ThreadProtectionEnum.Page);
                        this.zoomThread1.Execute += delegate(object s, ThreadEventArgs e)
                        {
                            Game.ZoomToObject(spider);
                        };
                        this.zoomThread1.Start();
                    }
                }
            }
        }
        public string Instruction
        {
            get
            {
                return Resources.ControlTapToZoom + "|" + Resources.ControlDoubleTapToEdit;
            }
        }
    }
}
