/*
 * Tile toolbar contract: an Initialize call plus select, dismiss and drop commands on a tile,
 * where drop also receives the list of drag targets.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;

namespace MILATOR.Wordwall.Core.Behaviours.TileToolbar
{
	internal interface ITileToolbarBehaviour : IBehaviour
	{
		void Initialize();
		void OnGameCommandTileToolbarSelect (TileData tile);
		void OnGameCommandTileToolbarDismiss (TileData tile);
		void OnGameCommandTileToolbarDrop (TileData tile, List<DragTarget> targets);
	}
}
