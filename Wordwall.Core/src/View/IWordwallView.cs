/*
 * Declares the view's callbacks, grouped into object, panel, theme, game and chip events, plus two
 * tile utilities. Nearly every callback returns nothing. OnPanelEventTryArrange returns a bool,
 * and the utilities return or reorder tile lists. Calls that can animate take an AnimationEnum,
 * and two of the zoom overloads accept an optional Action to run when the animation finishes.
 * Sound events pass a SoundEnum, and the appear and flip events pass a PlaySoundEnum.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Webgames.Shared;

namespace MILATOR.Wordwall.Core.View
{
    public interface IWordwallView
    {
        // object events       
        void OnObjectEventStopSounds();
        /// <summary>
        /// Passes the object that raised the sound along with the sound id.
        /// </summary>
        void OnObjectEventSound(SoundEnum soundId, object source);
        void OnObjectEventBringToFront(ObjectData obj);
        void OnObjectEventSendToBack(ObjectData obj);
        /// <summary>
        /// Margin is nullable here, whereas the first object zoom overload requires a margin value.
        /// </summary>
        void OnChipEventZoom(Player player, ChipZoomEnum followMode, double? margin, AnimationEnum animationMode);
        /// <summary>
        /// Zooms to one object at explicit x and y coordinates; the finish callback defaults to
        /// null.
        /// </summary>
        void OnObjectEventZoom(ObjectData obj, double x, double y, double margin, Action onAnimationFinished = null);
        /// <summary>
        /// Overload for a set of objects, with a nullable margin and an explicit animation mode.
        /// </summary>
        void OnObjectEventZoom(IEnumerable<ObjectData> objects, double? margin, AnimationEnum animationMode, Action onAnimationFinished = null);
        void OnObjectEventAdornerAdd(ObjectData obj);
        void OnObjectEventAdornerRemove(ObjectData obj);
        void OnObjectEventTileCreate(TileData tile);
        void OnObjectEventPreloadImage(string url);
        void OnObjectEventObjectDestroy(ObjectData obj);
        void OnObjectEventTileDragStarting(TileData tile);
        void OnObjectEventTileDragStopped(TileData tile);
        void OnObjectEventTileBuzz(TileData tile);
        /// <summary>
        /// Receives the sketch object together with a single stroke line rather than the whole
        /// stroke list.
        /// </summary>
        void OnObjectEventSketchUpdate(ISketchObjectData obj, StrokeLine line);
        void OnObjectEventWheelRebuild();
        /// <summary>
        /// Carries both the wheel position and the wheel velocity as doubles.
        /// </summary>
        void OnObjectEventWheelMove(double wheelPosition, double wheelVelocity);
        void OnObjectEventUpdate(ObjectData obj);

        // panel events
        void OnPanelEventCamera(CameraEnum cameraEffect);
        void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode);
        void OnPanelEventArrange(AnimationEnum animationMode);
        void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode);
        void OnPanelEventPage(int pageIndex, IObjectPanel defaultObjectPanel, bool forceRefresh);
        void OnPanelEventSwitch(IObjectPanel panel, AnimationEnum mode);
        /// <summary>
        /// The only panel event that returns a value, a bool result for the given object.
        /// </summary>
        bool OnPanelEventTryArrange(ObjectData obj);
        void OnPanelEventAdjustViewportEngine(string parameter, object value);
        
        // theme commands
        void OnThemeCommandRapidIntroBegin();
        void OnThemeCommandIntroBegin();
        void OnThemeCommandRandom(int index);
        void OnThemeCommandEndAll();
        /// <summary>
        /// GameStatusEnum carries the reason passed with the game-over command.
        /// </summary>
        void OnThemeCommandGameOver(GameStatusEnum reason);

        // game events
        void OnGameEventUpdateTools();
        /// <summary>
        /// Reports three independent flags together: started, paused and tool running.
        /// </summary>
        void OnGameEventReadyChanged(bool isStarted, bool isPaused, bool isToolRunning);
        void OnGameEventLeaderboard(LeaderboardResults results);
        void OnGameEventDisplayProgress(string message, DisplayProgressEnum mode);
        void OnGameEventTimerChanged(int seconds);
        void OnGameEventRebuildInterface();
        void OnGameEventSketchChange(bool isEraserMode, int widthIndex, int colourIndex);
        void OnGameEventSketchVisibility(bool isVisible);
        void OnGameEventConfirmExit();

        /// <summary>
        /// Takes a menu style, a title and a command list, whereas the toolbar call below takes
        /// only commands.
        /// </summary>
        void OnGameEventShowMenu(MenuStyleEnum style, string title, List<IMenuCommand> commands);
        void OnGameEventShowToolbar(List<IMenuCommand> commands);
        void OnGameEventShowTileToolbar(bool isDraggable, bool isDismissable);
        void OnGameEventAddToTileToolbar(TileData tile);
        void OnGameEventRemoveFromTileToolbar(TileData tile);
        void OnGameEventKeyboardIcon(KeyboardIconEnum state);

        // chip events
        void OnGameEventRebuildGame();
        void OnChipEventCreate(Player player);
        void OnChipEventMove(Player player, ObjectData obj);
        /// <summary>
        /// Overload that also passes explicit x and y coordinates for the chip move.
        /// </summary>
        void OnChipEventMove(Player player, ObjectData obj, double x, double y);
        void OnChipEventAnimate(Player player, ChipAnimateEnum mode);

        // utilities
        List<TileData> FindAdjacentTiles(TileData tile, PickerNearestMethodEnum method);
        /// <summary>
        /// The list is passed by ref, so an implementation can sort it in place or replace the
        /// caller's list reference.
        /// </summary>
        void SortTilesByPosition(ref List<TileData> tiles);
    }
}
