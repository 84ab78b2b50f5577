/*
 * After a tapped word is revealed, a ThreadManager run turns FlickTile and every other word tile
 * back to its front face, clears their highlight and pushes each update to the game, then unlocks
 * the tiles. HideTheWord is empty, so nothing else resets the word.
 */
using System;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Threading;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
	internal class TapToRevealThenHideWordsearchGestureInputBehaviour : TapWordsearchGestureInputBehaviour
	{
		protected override void OnRevealCompleted(Object sender, EventArgs e)
		{
			new ThreadManager(3000, 1)
				{
					Execute = (s3, e3) =>
						{
							FlickTile.FaceShown = FaceEnum.Front;
							FlickTile.IsHighlighted = false;
							Game.InvokeObjectEventUpdate(FlickTile);

							foreach (var tile in FlickTiles)
							{
								tile.FaceShown = FaceEnum.Front;
								tile.IsHighlighted = false;
								Game.InvokeObjectEventUpdate(tile);
							}

							// Cleared only after every tile has been reset and updated.
							IsFlickTilesLocked = false;
						}
				}.Start();
		}
		protected override void HideTheWord()
		{
		}
	}
}
