/*
 * Describes one segment tile in a circular layout: where it starts, how far it sweeps and its
 * position index. The tile is double-sided and starts on the given face. Reveal turns it to the
 * front, and Restart undoes elimination and restores the starting face.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile {
    public class SegmentTileData : TileData, IRestartableObjectData, IRevealableTileData {
        private readonly FaceEnum initialFaceShown;

        public SegmentTileData(Item item, double sweepAngle, double cumulativeAngle, int position,
            FaceEnum frontOrBack) {
            PrimaryText = item.Text;
            PrimaryImage = item.Image;
            SweepAngle = sweepAngle;
            // Angle is the cumulative angle at which this segment starts; SweepAngle is its width.
            Angle = cumulativeAngle;
            Position = position;
            FaceShown = frontOrBack;
            Shape = TileShapeEnum.Segment;

            initialFaceShown = frontOrBack;
            Sided = Enumerations.SidedEnum.Double;
            IsBackColored = false;
        }

        public override ObjectStyleEnum Style {
            get { return ObjectStyleEnum.SegmentTile; }
        }

        public int Position { get; set; }

        public double Angle { get; set; }

        public double SweepAngle { get; set; }

        #region IRestartableObjectData Members

        public void Restart() {
            IsEliminated = false;
            FaceShown = initialFaceShown;
        }

        public bool IsRestartAvailable {
            // Restart becomes available once the tile is eliminated or shows a different face from
            // the one it started on.
            get { return IsEliminated || FaceShown != initialFaceShown; }
        }

        #endregion

        #region IRevealableTileData Members

        public void Reveal() {
            FaceShown = FaceEnum.Front;
        }

        public bool IsRevealAvailable {
            // Reveal is offered only while the starting face is still showing.
            get { return FaceShown == initialFaceShown; }
        }

        #endregion
    }
}
