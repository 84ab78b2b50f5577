using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// A hint drawn over an object (where to swipe, drag or put down). It covers its object and
    /// follows it; its template shows the hint for its Orientation, Type and Position.
    /// </summary>
    public class AdornerControl : PositionControl
    {
        public AdornerControl(AdornerOrientationEnum orientation, ObjectControl parentObject, AdornerTypeEnum type, AdornerPositionEnum position = AdornerPositionEnum.Centre)
        {
            Orientation = orientation;
            ParentObject = parentObject;
            Type = type;
            Position = position;
        }

        public ObjectControl ParentObject { get; private set; }

        public AdornerOrientationEnum Orientation { get; private set; }

        public AdornerTypeEnum Type { get; private set; }

        public AdornerPositionEnum Position { get; private set; }

        public static readonly DependencyProperty ParentFaceShownProperty =
            DependencyProperty.Register("ParentFaceShown", typeof(FaceEnum), typeof(AdornerControl));

        /// <summary>
        /// The face of the tile under the hint, for templates that differ by face.
        /// </summary>
        public FaceEnum ParentFaceShown
        {
            get { return (FaceEnum)GetValue(ParentFaceShownProperty); }
            set { SetValue(ParentFaceShownProperty, value); }
        }

        /// <summary>
        /// The object's position, so the hint stays on the object as it moves.
        /// </summary>
        public override Point CurrentPosition
        {
            get { return ParentObject == null ? base.CurrentPosition : ParentObject.CurrentPosition; }
            set { base.CurrentPosition = value; }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(constraint);
            return ParentObject == null ? new Size() : new Size(ParentObject.ActualWidth, ParentObject.ActualHeight);
        }
    }
}
