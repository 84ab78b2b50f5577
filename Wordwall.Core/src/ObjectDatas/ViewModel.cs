/*
 * Per-page store of the objects that make up a game view, kept as twelve parallel outer lists (one
 * per object kind) plus a per-page built flag. Each outer list holds one inner list per page. The
 * public list properties return the inner list for PageIndex, so callers work on one page at a
 * time. AddPage, InsertPage and RemovePage change every outer list together, which keeps all of
 * them the same length as PageCount. The index-based getters return null or zero for an
 * out-of-range page or index instead of throwing.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.Core.ObjectDatas.Check;
using MILATOR.Wordwall.Core.ObjectDatas.Conveyor;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Object;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Scale;
using MILATOR.Wordwall.Core.ObjectDatas.Spoke;
using MILATOR.Wordwall.Core.ObjectDatas.Static;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.ObjectDatas
{
	public class ViewModel
	{
        /// <summary>
        /// Must stay within 0 to PageCount - 1, because the page-list properties index the outer
        /// lists with it directly.
        /// </summary>
        public int PageIndex { get; set; }
        /// <summary>
        /// Changed only by AddPage, InsertPage and RemovePage, so it stays equal to the length of
        /// every outer list.
        /// </summary>
        public int PageCount { get; private set; }

        /// <summary>
        /// One flag per page, added as false whenever a page is added or inserted.
        /// </summary>
        private readonly List<bool>                 isBuilt;

        /// <summary>
        /// The outer index is the page, and each inner list holds that page's objects of one kind.
        /// </summary>
        private List<List<TileData>>                tiles;
        private List<List<PlaceData>>               places;
        private List<List<BarData>>                 bars;
        private List<List<PieData>>                 pies;
        private List<List<ScaleData>>               scales;
        private List<List<ImageData>>               images;
        private List<List<LabelData>>               labels;
        private List<List<ChipBayData>>             chipBays;
        private List<List<ConveyorData>>            conveyors;
        private List<List<StaticData>>              statics;
        private List<List<CheckData>>               checks;
        private List<List<SpokeData>>               spokes;

        /// <summary>
        /// Returns the live inner list for the current page, so adding to it or clearing it changes
        /// the model itself.
        /// </summary>
        public List<TileData>                       Tiles       { get { return tiles[PageIndex]; } }
        public List<PlaceData>                      Places      { get { return places[PageIndex]; } }
        public List<LabelData>                      Labels      { get { return labels[PageIndex]; } }
        public List<BarData>                        Bars        { get { return bars[PageIndex]; } }
        public List<PieData>                        Pies        { get { return pies[PageIndex]; } }
        public List<CheckData>                      Checks      { get { return checks[PageIndex]; } }
        public List<ScaleData>                      Scales      { get { return scales[PageIndex]; } }
        public List<ImageData>                      Images      { get { return images[PageIndex]; } }
        public List<ChipBayData>                    ChipBays    { get { return chipBays[PageIndex]; } }
        public List<ConveyorData>                   Conveyors   { get { return conveyors[PageIndex]; } }
        public List<StaticData>                     Statics     { get { return statics[PageIndex]; } }
        public List<SpokeData>                      Spokes      { get { return spokes[PageIndex]; } }

		public ViewModel( int pageCount )
        {
            // A pageCount below 1 is raised to 1; for example, 0 gives one empty page.
            if( pageCount < 1 )
                pageCount = 1;
            
            // The outer lists start empty; the AddPage loop below fills them.
            tiles       = new  List<List<TileData>>();
            places      = new List<List<PlaceData>>();
            labels      = new List<List<LabelData>>();
            bars        = new List<List<BarData>>();
            pies        = new List<List<PieData>>();
            scales      = new List<List<ScaleData>>();
            images      = new List<List<ImageData>>();
            chipBays    = new List<List<ChipBayData>>();
            conveyors   = new List<List<ConveyorData>>();
            statics     = new List<List<StaticData>>();
            checks      = new List<List<CheckData>>();
            spokes      = new List<List<SpokeData>>();

            isBuilt = new List<bool>();

            PageIndex = 0;
            // Starts at zero because every AddPage call below adds one, so after the loop it
            // equals the number of pages added.
            PageCount = 0;

            for( int i = 0; i < pageCount; ++i )
                AddPage();
        }

		/// <summary>
		/// Reads from any page, not only the current one; an out-of-range page or index gives null.
		/// </summary>
		public TileData GetTile( int index, int page )
        {
            if( page < 0 || page >= PageCount )
                return null;

            var list = tiles[page];

            if( index < 0 || index >= list.Count )
                return null;

            return list[index];
        }

        /// <summary>
        /// Follows the same bounds rules as GetTile, for bars.
        /// </summary>
        public BarData GetBar(int index, int page)
        {
            if (page < 0 || page >= PageCount)
                return null;

            var list = bars[page];

            if (index < 0 || index >= list.Count)
                return null;

            return list[index];
        }
		
        /// <summary>
        /// An out-of-range page gives 0 rather than an error.
        /// </summary>
        public int GetTilesCount( int page )
        {
            if( page < 0 || page >= PageCount )
                return 0;

            return tiles[page].Count;
        }

        public int GetTilesCountWithImages()
        {
            // Used to check whether to display badge images at start of game.
            if (tiles == null) return 0;

            // Counts across every page, not just the current one.
            int count = 0;
            foreach (var tile in tiles)
            {
                if (tile != null)
                { 
                    foreach (var t in tile)
                    {
                        // A tile counts once when it has a primary image or its primary text
                        // contains "<e>"; a tile with both still adds only one.
                        if (t.PrimaryImage != null || (t.PrimaryText != null && t.PrimaryText.Contains("<e>")))
                        {
                            count++;

                        }
                    }
                }
            }
            return count;
        }

		/// <summary>
		/// Follows the same bounds rules as GetTile, for places.
		/// </summary>
		public PlaceData GetPlace( int index, int page )
        {
            if( page < 0 || page >= PageCount )
                return null;

            var list = places[page];

            if( index < 0 || index >= list.Count)
                return null;

            return list[index];
        }

        /// <summary>
        /// An out-of-range page gives 0.
        /// </summary>
        public int GetPlacesCount(int page)
        {
            if (page < 0 || page >= PageCount)
                return 0;

            return places[page].Count;
        }

        public void SetPagesBuilt(bool isBuilt)
        {
            // Loops to PageCount, which equals isBuilt.Count while pages change only through the
            // page methods.
            for (int i = 0; i < PageCount; ++i)
                this.isBuilt[i] = isBuilt;
        }

        public void SetPageBuilt(int pageIndex, bool isBuilt)
        {
            // An out-of-range index is ignored rather than raising an error.
            if (pageIndex >= 0 && pageIndex < this.isBuilt.Count)
                this.isBuilt[pageIndex] = isBuilt;
        }

        public bool GetPageBuilt(int pageIndex)
        {
            // An out-of-range index reads as not built.
            return pageIndex >= 0 && pageIndex < isBuilt.Count ? isBuilt[pageIndex] : false;
        }

        #region Page Management
		/// <summary>
		/// Appends one empty inner list to every outer list; the new page starts not built.
		/// </summary>
		public void AddPage()
        {
            isBuilt.Add(false);

            tiles.Add(new List<TileData>());
            places.Add(new List<PlaceData>());
            labels.Add(new List<LabelData>());
            bars.Add(new List<BarData>());
            pies.Add(new List<PieData>());
            scales.Add(new List<ScaleData>());
            images.Add(new List<ImageData>());
            chipBays.Add(new List<ChipBayData>());
            conveyors.Add(new List<ConveyorData>());
            statics.Add(new List<StaticData>());
            checks.Add(new List<CheckData>());
            spokes.Add(new List<SpokeData>());

            ++PageCount;
        }

		/// <summary>
		/// The index may range from 0 to PageCount, and pages at or after it shift up by one. An
		/// index outside that range makes isBuilt.Insert throw before any other list changes.
		/// PageIndex is not adjusted, so inserting at or before it makes the properties show a
		/// different page.
		/// </summary>
		public void InsertPage(int index)
        {
            isBuilt.Insert(index, false);

            tiles.Insert(index, new List<TileData>());
            places.Insert(index, new List<PlaceData>());
            labels.Insert(index, new List<LabelData>());
            bars.Insert(index, new List<BarData>());
            pies.Insert(index, new List<PieData>());
            scales.Insert(index, new List<ScaleData>());
            images.Insert(index, new List<ImageData>());
            chipBays.Insert(index, new List<ChipBayData>());
            conveyors.Insert(index, new List<ConveyorData>());
            statics.Insert(index, new List<StaticData>());
            checks.Insert(index, new List<CheckData>());
            spokes.Insert(index, new List<SpokeData>());

            ++PageCount;
        }

		/// <summary>
		/// An out-of-range index is ignored. PageIndex is not adjusted, so removing the last page
		/// while it is current leaves PageIndex past the end.
		/// </summary>
		public void RemovePage(int index)
        {
            if (index < 0 || index >= PageCount)
                return;

            isBuilt.RemoveAt(index);

            tiles.RemoveAt(index);
            places.RemoveAt(index);
            labels.RemoveAt(index);
            bars.RemoveAt(index);
            pies.RemoveAt(index);
            scales.RemoveAt(index);
            images.RemoveAt(index);
            chipBays.RemoveAt(index);
            conveyors.RemoveAt(index);
            statics.RemoveAt(index);
            checks.RemoveAt(index);
            spokes.RemoveAt(index);

            --PageCount;
        }
        #endregion

		/// <summary>
		/// Clears only the current page's lists and leaves its built flag as it was.
		/// </summary>
		public void ClearPage()
        {
            Labels.Clear();
            Tiles.Clear();
            Places.Clear();
            Bars.Clear();
            Pies.Clear();
            Scales.Clear();
            Images.Clear();
            ChipBays.Clear();
            Conveyors.Clear();
            Statics.Clear();
            Checks.Clear();
            Spokes.Clear();
        }

		/// <summary>
		/// Moves a tile to the end of the current page's Tiles list and leaves other object kinds
		/// alone. If the tile was not in the list, Remove does nothing and the tile is still added.
		/// </summary>
		public void BringToTop(ObjectData obj)
        {
            if (obj is TileData)
            {
                Tiles.Remove((TileData)obj);
                Tiles.Add((TileData)obj);
            }
        }

        /// <summary>
        /// Like BringToTop, but inserts at index 0; a tile not already present is inserted as well.
        /// </summary>
        public void SendToBack(ObjectData obj)
        {
            if (obj is TileData)
            {
                Tiles.Remove((TileData)obj);
                Tiles.Insert(0, (TileData)obj);
            }
        }

		/// <summary>
		/// Builds a new list from the current page's lists in a fixed order by kind, with tiles
		/// last. For example, a page with one static and two tiles gives static, tile, tile.
		/// </summary>
		public List<ObjectData> GetAllObjects()
        {
            var objects = new List<ObjectData>();
            

            objects.AddRange(Statics);
            objects.AddRange(ChipBays);
            objects.AddRange(Images);
            objects.AddRange(Places);
            objects.AddRange(Labels);
            objects.AddRange(Bars);
            objects.AddRange(Pies);
            objects.AddRange(Scales);
            objects.AddRange(Conveyors);
            objects.AddRange(Checks);
            objects.AddRange(Spokes);

            objects.AddRange(Tiles);

            return objects;
            
        }
		
    }
}
