/*
 * Game command surface: it receives chip gestures, object commands, theme completion events and
 * game commands, and reports whether play is paused. Object commands are grouped by conveyor,
 * sketch, static gesture, tile drag and wheel input; game commands cover the menu, tile toolbar,
 * start and stop, paging, keyboard, sketch settings, the counter and leaving the leaderboard.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Conveyor;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.View;
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Games
{
	public interface IWordwallGame
	{
		bool IsPaused { get; }

		void OnChipCommandMouseGesture (Player player, ObjectData container, GestureEnum gesture);

		#region OnObjectCommand

		// conveyor

		void OnObjectCommandConveyorDragUp (ConveyorData conveyor);
		void OnObjectCommandConveyorDragDown (ConveyorData conveyor, double x, double y);
		void OnObjectCommandConveyorDragMove (ConveyorData conveyor, double x, double y);

		// sketch
	
		bool OnObjectCommandSketchStart (ISketchObjectData tile, bool isErasing);
		/// <summary>
		/// Sketch finish matches the sketch input behaviour; the start call above returns a plain
		/// bool where that behaviour returns bool?, and no erase call is exposed here.
		/// </summary>
		void OnObjectCommandSketchFinish (ISketchObjectData tile, bool isErasing);

		// static

		void OnObjectCommandGestureInput (ObjectData obj, GestureInfo gesture);

		// tile drag

		TileData OnObjectCommandTileDragStart (TileData tile);
		/// <summary>
		/// Drag move and drop pass the tile's width and height with the candidate targets, as the
		/// drag input behaviour's calls do.
		/// </summary>
		void OnObjectCommandTileDragMove (TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets);
		void OnObjectCommandTileDragDrop (TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets);
		void OnObjectCommandSpiderTileDrag (SpiderTileData tile, int position);

		// wheel

		void OnObjectCommandWheelDragDown (double angle, double radius);
		/// <summary>
		/// Wheel drags are given as angle and radius, as in the wheel input behaviour.
		/// </summary>
		void OnObjectCommandWheelDragUp();
		void OnObjectCommandWheelDragMove (double angle, double radius);

		#endregion

		#region OnThemeEvent

		/// <summary>
		/// Completion callbacks for theme animations; only the random one carries an index.
		/// </summary>
		void OnThemeEventStartComplete();
		void OnThemeEventIntroComplete();
		void OnThemeEventRapidIntroComplete();
		void OnThemeEventRandomComplete (int index);
		void OnThemeEventGameOverComplete();

		#endregion

		#region OnGameCommand

		// menu

		void OnGameCommandRequestMenu();
		/// <summary>
		/// A menu shortcut arrives as a function key number, the same kind of value IMenuCommand
		/// exposes.
		/// </summary>
		void OnGameCommandMenuShortcut (int functionKey);
		void OnGameCommandMenuSelect (IMenuCommand command);
		void OnGameCommandMenuExit (IMenuCommand command);

		// tile toolbar

		void OnGameCommandTileToolbarSelect (TileData tile);
		void OnGameCommandTileToolbarDrop (TileData tile, List<DragTarget> targets);
		void OnGameCommandTileToolbarDismiss (TileData tile);

		// start, restart, end

		void OnGameCommandStart();
		void OnGameCommandStartAsPreview();
		/// <summary>
		/// Intro takes a rapid flag, and the theme events above include both a normal and a rapid
		/// intro completion.
		/// </summary>
		void OnGameCommandIntro (bool isRapid);
		void OnGameCommandResume();
		void OnGameCommandPause();
		void OnGameCommandPreviousPage();
		void OnGameCommandNextPage();
		void OnGameCommandRequestExit();
		void OnGameCommandStop();

		// keyboard

		void OnGameCommandKeyboardText (char text);
		/// <summary>
		/// Keyboard text arrives one char at a time; control keys come as KeyboardControlEnum
		/// values.
		/// </summary>
		void OnGameCommandKeyboardControl (KeyboardControlEnum control);

		// sketch

		void OnGameCommandSketch (bool isEraserMode, int? widthIndex, int? colourIndex);

		// other

		void OnGameCommandCounter();
		
		void OnGameCommandLeaderboardExit();
		
		#endregion
	}
}
