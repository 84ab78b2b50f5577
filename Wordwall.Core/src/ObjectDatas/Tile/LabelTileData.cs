/*
 * Holds one draggable label. It is either a Label (judged with a glyph) or a Pin (revealed by
 * moving it to its correct place). Its state is a place (Location), a free position (X, Y) and the
 * place it was dropped on as an answer (Answer). Save copies Location, X, Y and PaletteIndex into
 * a private snapshot tile, and Restore copies them back. Restart instead goes back to the
 * construction-time location and leaves X and Y as they are. Partner is exposed as the spoke
 * partner.
 */
using System;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Spoke;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class LabelTileData : TileData, IMoveableTileData, IMarkableTileData, IRestartableObjectData, IRevealableTileData, ISpokedTileData
    {
        /// <summary>
        /// The construction-time place, used by Restart and IsRestartAvailable.
        /// </summary>
        private LabelPlaceData initialLocation;

        /// <summary>
        /// Snapshot holder. Only its Location, X, Y and PaletteIndex are ever used.
        /// </summary>
        private LabelTileData saved;
        
        /// <summary>
        /// Builds the bare snapshot object. Its own saved field stays null.
        /// </summary>
        private LabelTileData()
        {
        }

        /// <summary>
        /// This constructor sets only Type. saved stays null, so Save and Restore throw
        /// NullReferenceException on such a tile.
        /// </summary>
        public LabelTileData(LabelTileEnum type)
        {
            Type = type;
        }

        /// <summary>
        /// Label labels use the landscape shape and Pin labels the pin shape. The starting state is
        /// saved at once so Restore works before any move.
        /// </summary>
        public LabelTileData(string text, int? paletteIndex, LabelPlaceData location, LabelPlaceData correctLocation, int positionWithinStorage, LabelTileEnum type, LabelPlaceData correctAnswer)
        {
            Location = initialLocation = location;
            Shape = type == LabelTileEnum.Label ? TileShapeEnum.Landscape : TileShapeEnum.Pin;
            PrimaryText = text;
            Type = type;
            PaletteIndex = paletteIndex;
            Answer = null;
            CorrectAnswer = correctAnswer;
            CorrectLocation = correctLocation;
            saved = new LabelTileData();
            Save();
        }

        public LabelTileData Partner { get; set; }

        public LabelTileEnum Type { get; set; }

        public LabelPlaceData Location { get; set; }

        public LabelPlaceData Answer { get; set; }

        public LabelPlaceData CorrectAnswer { get; set; }

        public LabelPlaceData CorrectLocation { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public override bool Swap(TileData otherTile)
        {
            // allow tiles swap XYs and LabelAreas, but ignore other DragProperties
            var otherDragTile = (LabelTileData)otherTile;
            var x = this.X;
            this.X = otherDragTile.X;
            otherDragTile.X = x;
            var y = this.Y;
            this.Y = otherDragTile.Y;
            otherDragTile.Y = y;
            var location = this.Location;
            this.Location = otherDragTile.Location;
            otherDragTile.Location = location;
            var answer = this.Answer;
            this.Answer = otherDragTile.Answer;
            otherDragTile.Answer = answer;
            return true;
        }

        /// <summary>
        /// Tiles with the same palette index share a zoom group.
        /// </summary>
        public override int? ZoomGroup => this.PaletteIndex;

        /// <summary>
        /// Overwrites the previous snapshot. Answer and the glyph are neither saved nor restored.
        /// </summary>
        public void Save()
        {
            saved.Location = Location;
            saved.X = X;
            saved.Y = Y;
            saved.PaletteIndex = PaletteIndex;
        }

        public void Restore()
        {
            Location = saved.Location;
            X = saved.X;
            Y = saved.Y;
            PaletteIndex = saved.PaletteIndex;
        }

        #region IRestartableObjectData Members
        /// <summary>
        /// Resets location, glyph and Answer but not X or Y.
        /// </summary>
        public void Restart()
        {
            Location = initialLocation;
            Answer = null;
            PrimaryGlyph = GlyphEnum.Collapsed;
        }

        public bool IsRestartAvailable
        {
            // Restart is offered once the tile has left its initial place or shows a glyph.
            get { return Location != initialLocation || PrimaryGlyph != GlyphEnum.Collapsed; }
        }
        #endregion

        #region IMarkableTileData Members

        public int MarkingOrder
        {
            get { return 0; }
        }

        public bool IsCorrect
        {
            // Answer and CorrectAnswer are compared with ==, the same way Location is compared
            // elsewhere.
            get { return Answer == CorrectAnswer; }
        }

        /// <summary>
        /// Restart sets Answer back to null, so a restarted tile counts as unanswered.
        /// </summary>
        public bool IsAnswered
        {
            get { return Answer != null; }
        }

        public bool IsMarked
        {
            get { return PrimaryGlyph != GlyphEnum.Collapsed; }
        }

        /// <summary>
        /// An unanswered tile has its glyph cleared instead of being marked wrong.
        /// </summary>
        public void Mark()
        {
            if (IsAnswered)
                PrimaryGlyph = IsCorrect ? GlyphEnum.Correct : GlyphEnum.Incorrect;
            else
                PrimaryGlyph = GlyphEnum.Collapsed;
        }
        #endregion

        #region IRevealableTileData Members
        /// <summary>
        /// Label labels show the tick; Pin labels move to the correct place without a glyph.
        /// CorrectAnswer must be non-null for Pin.
        /// </summary>
        public void Reveal()
        {
            if (Type == LabelTileEnum.Label)
            {
                PrimaryGlyph = GlyphEnum.Correct;
                Answer = CorrectAnswer;
            }
            if (Type == LabelTileEnum.Pin)
            {
                Answer = CorrectAnswer;

                Location = CorrectLocation;
                // CorrectAnswer is dereferenced here, so it must be non-null for Pin tiles, as the
                // summary above notes.
                X = CorrectAnswer.X;
                Y = CorrectAnswer.Y;
            }
        }

        /// <summary>
        /// Only Pin tiles offer reveal, and only while one of three things holds: unanswered,
        /// wrong, or away from the correct location. Label tiles never report it, although Reveal
        /// handles them.
        /// </summary>
        public bool IsRevealAvailable
        {
            get { return Type == LabelTileEnum.Pin && (!IsAnswered || !IsCorrect || Location != CorrectLocation); }
        }
        #endregion

        #region ISpokedTileData Members

        public TileData SpokePartner
        {
            get { return Partner; }
        }

        public SpokeData SpokeData { get; set; }

        #endregion
    }
}
