/*
 * Quiz tile that turns to its back face when revealed and returns to the front when restarted.
 * Each action is offered only while the tile shows the opposite face. Swap exchanges only Choice,
 * and the cast throws unless the other tile is a QuizTileData.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
	public class QuizTileData : TileData, IInteractiveObjectData, IRestartableObjectData, IRevealableTileData
	{
		public int Choice { get; set; }

		public bool IsInteractive { get; set; }

		public bool? IsCorrect { get; set; }

		public void Restart()
		{
			FaceShown = FaceEnum.Front;
		}

		public bool IsRestartAvailable
		{
			get
			{
				return FaceShown == FaceEnum.Back;
			}
		}

		public override bool Swap(TileData otherTile)
		{
			var otherQuizTile = (QuizTileData)otherTile;
			int otherChoice = otherQuizTile.Choice;
			otherQuizTile.Choice = Choice;
			Choice = otherChoice;
			return true;
		}

		public void Reveal()
		{
			FaceShown = FaceEnum.Back;
		}

		public bool IsRevealAvailable
		{
			get
			{
				return FaceShown == FaceEnum.Front;
			}
		}
	}
}
