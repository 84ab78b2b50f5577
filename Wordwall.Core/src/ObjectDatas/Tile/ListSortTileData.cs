/*
 * Tile in a sorting list that starts in an unsorted slot and counts as answered once it leaves
 * that state. Swap, Reveal and Restart move it between unsorted and sorted. Mark turns its
 * placement into a Correct or Incorrect glyph, and a Collapsed glyph means unmarked. Restart
 * returns the slot, face and glyph to their starting values.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
	public class ListSortTileData : TileData, IMarkableTileData, IRestartableObjectData, IRevealableTileData, IAnswerableTileData, IIsUnsortedObjectData
	{
		private FaceEnum initialFaceShown;
		public ListSortTileData(Item item, int initialUnsortedPosition, int correctAnswerPosition, FaceEnum frontOrBack, TileShapeEnum shape)
		{
			// Palette colour is keyed to the starting slot.
			PaletteIndex = initialUnsortedPosition;
			PrimaryText = item.Text;
			Shape = shape;
			InitialUnsortedPosition = initialUnsortedPosition;
			UnsortedPosition = InitialUnsortedPosition;
			IsUnsorted = true;
			CorrectAnswerPosition = correctAnswerPosition;
			// -1 means no answer position.
			AnswerPosition = -1;
			PrimaryImage = item.Image;
            FaceShown = initialFaceShown = frontOrBack;
		}

		public bool IsUnsorted { get; set; }

		public int InitialUnsortedPosition { get; set; }

		public int UnsortedPosition { get; set; }

		public int AnswerPosition { get; set; }

		public int CorrectAnswerPosition { get; set; }

		public override int? ZoomGroup
		{
			get
			{
				return IsUnsorted ? null : (int?)AnswerPosition;
			}
		}

		public bool IsCorrect
		{
			get
			{
				return IsAnswered && AnswerPosition == CorrectAnswerPosition;
			}
		}

		public override bool Swap(TileData otherTile)
		{
			// The other tile must be a ListSortTileData, or the cast throws. Example: A, unsorted
			// in slot 2, swaps with B, sorted at answer 0, leaving A sorted at answer 0 and B
			// unsorted in slot 2.
			var otherListSortTile = (ListSortTileData)otherTile;
			int tmpPosition = UnsortedPosition;
			UnsortedPosition = otherListSortTile.UnsortedPosition;
			otherListSortTile.UnsortedPosition = tmpPosition;
			tmpPosition = AnswerPosition;
			AnswerPosition = otherListSortTile.AnswerPosition;
			otherListSortTile.AnswerPosition = tmpPosition;
			bool tmpIsUnsorted = IsUnsorted;
			IsUnsorted = otherListSortTile.IsUnsorted;
			otherListSortTile.IsUnsorted = tmpIsUnsorted;
			return true;
		}

		public bool IsAnswered
		{
			get
			{
				return !IsUnsorted;
			}
		}

		public bool IsMarked
		{
			get
			{
				return PrimaryGlyph != GlyphEnum.Collapsed;
			}
		}

		public void Restart()
		{
            PrimaryGlyph = GlyphEnum.Collapsed;
            IsUnsorted = true;
            AnswerPosition = -1;
            UnsortedPosition = InitialUnsortedPosition;
            FaceShown = initialFaceShown;
		}

		public bool IsRestartAvailable
		{
			get
			{
				// Restart is offered after any placement or after the face has been flipped.
				if (IsAnswered) return true;
                if (FaceShown != initialFaceShown) return true;
				return false;
			}
		}

		public void Mark()
		{
			if (IsUnsorted)
			{
				PrimaryGlyph = GlyphEnum.Collapsed;
				return;
			}
			PrimaryGlyph = IsCorrect ? GlyphEnum.Correct : GlyphEnum.Incorrect;
		}

		public void Reveal()
		{
			// Puts the tile at its correct answer, face up and marked correct, with -1 as its
			// unsorted slot.
			IsUnsorted = false;
			UnsortedPosition = -1;
			PrimaryGlyph = GlyphEnum.Correct;
			AnswerPosition = CorrectAnswerPosition;
            FaceShown = FaceEnum.Front;
		}

		public bool IsRevealAvailable
		{
			get
			{
				// Reveal is offered while the tile is unsorted, misplaced or face down.
				if(IsUnsorted || AnswerPosition != CorrectAnswerPosition || FaceShown == FaceEnum.Back) return true;
				return false;
			}
		}

		public int MarkingOrder {
			get {
				return UnsortedPosition;
			}
		}

		public bool IsAnswerCorrect(int answer)
		{
			// Checks a candidate position without moving the tile.
			return answer == CorrectAnswerPosition;
		}
	}
}
