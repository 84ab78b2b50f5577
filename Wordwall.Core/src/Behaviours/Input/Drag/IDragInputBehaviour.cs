/*
 * Drag input contract: a start call that returns a tile, move and drop calls carrying the tile's
 * width, height and candidate targets, and a separate spider-tile position call.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
	internal interface IDragInputBehaviour : IInputBehaviour, IBehaviour
	{
		TileData OnObjectCommandTileDragStart(TileData tile);
		void OnObjectCommandTileDragMove(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets);
		void OnObjectCommandTileDragDrop(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets);
		void OnObjectCommandSpiderTileDrag(SpiderTileData tile, int position);
	}
}
