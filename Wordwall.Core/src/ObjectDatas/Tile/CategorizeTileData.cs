/*
 * Holds one categorize tile, with the item's text and image on both faces, and tracks which
 * container it is in and which one it was in before. The ContainerIndex setter moves the old value
 * into PreviousContainerIndex before storing the new one. Restart goes through that setter, so the
 * previous container is kept. Example: moving from 0 to 3 leaves Previous 0 and current 3; a
 * Restart then leaves Previous 3 and current 0.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class CategorizeTileData : TileData, IRestartableObjectData
    {
        private int containerIndex;

        public CategorizeTileData(Item item, TileShapeEnum shape)
        {
            PrimaryText = SecondaryText = item.Text;
            PrimaryImage = SecondaryImage = item.Image;
            Index = item.Index;
            Shape = shape;
            Sided = SidedEnum.Single;
            PreviousContainerIndex = 0;
            containerIndex = 0;
            IsMoving = true;
        }

        public int ContainerIndex
        {
            get
            {
                return containerIndex;
            }
            set
            {
                PreviousContainerIndex = containerIndex;
                containerIndex = value;
            }
        }

        public bool IsMoving { get; set; }

        public int? PreviousContainerIndex { get; private set; }

        public int Index { get; private set; }

        public void Restart()
        {
            IsMoving = true;
            ContainerIndex = 0;
        }

        /// <summary>
        /// Restart is offered only while the tile is outside container 0, the container it starts
        /// in.
        /// </summary>
        public bool IsRestartAvailable
        {
            get { return ContainerIndex != 0; }
        }
    }
}
