/*
 * Builds the paint streams for a handset rank-ordering list: a selectable list of tile texts, plus
 * one rank label for each position except the last. Each item and each label gets its own
 * broadcast stream. Broadcast holds the list itself, Broadcasts[1] handles Return, and items start
 * at index 2 with the labels after them. RankSubmitStream and RankSubmitWidth expose the label
 * streams and their widths.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units
{
	public class RankWordpadInterfaceUnit : MILATOR.Response.Wordpad.Interface.Units.WordpadInterfaceUnit
	{
    public ResourceReference List { get; private set; }
    public PaintStream[] RankSubmitStream { get; private set; }
    public int[] RankSubmitWidth { get; private set; }
    public ResourceReference[] Items { get; private set; }
    public ResourceReference FirstItem { get; private set; }
    public ResourceReference LastItem { get; private set; }
    public ResourceReference Scroll { get; private set; }
    
    public RankWordpadInterfaceUnit( List<MILATOR.Wordwall.Core.ObjectDatas.Tile.TileData> tiles )
      : base()
    {
      // The count is one main stream, one select stream, one per tile and one per rank label. For
      // 4 tiles this gives 2 + 8 - 1 = 9 streams: items at 2-5 and labels at 6-8. Items[rows - 1]
      // further down needs at least one tile.
      CreateBroadcasts( 2 + 2 * tiles.Count - 1 );
      
      // Return on the main stream triggers Broadcasts[1], which returns all textbox contents.
      Broadcast.AddKeyAction( KeyEnum.Return, Broadcasts[ 1 ], true );
      Broadcasts[ 1 ].AddTextboxReturnAll();
      
      Broadcast.DebugName = "rankOrderMain";
      Broadcasts[ 1 ].DebugName = "rankOrderSelect";
      
      // At most six rows are visible, and more tiles turn on scrolling. The frame height is 6*12 +
      // 10 + 2*5 = 92.
      const int maxRows = 6;
      int rows = Math.Min( maxRows, tiles.Count );
      bool canScroll = tiles.Count > maxRows;
      
      int j = 2;
      int offset;
      int w;
      // With scrolling, the list narrows to 140 so the arrows and scroll bar fit at x 151-159.
      // Without scrolling it is 150 wide inside the full 160-pixel frame. In both cases offset
      // equals the list width and is reused as the width of each item string.
      if ( canScroll )
      {
        offset = 140;
        w = offset + 10;
        Broadcast.AddCreateImage( this.Sprite( "scrollUp" ), this.Palette( null ), this.Palette( null ), 151, 13, WordpadInterface.FlatUpCursor, KeyEnum.Up ); // scroll arrows
        Broadcast.AddCreateImage( this.Sprite( "scrollDown" ), this.Palette( null ), this.Palette( null ), 151, 96, WordpadInterface.FlatDownCursor, KeyEnum.Down );
        Broadcast.AddCreateRectangle( this.Sprite( null ), 0, 13, w, ( maxRows * 12 + 10 + 2 * ( maxRows - 1 ) ), ColourEnum.DarkBlue, false );
        Broadcast.AddCreateList( List = this.Sprite( null ), x: 5, y: 18, width: w - 10, rows: rows, maxItems: tiles.Count, firstItem: Broadcasts[ j ], typeOfList: ListEnum.Selectable, keyPressToCheck: KeyEnum.Return, notifyOnCheck: false, checkCount: 0, xScroll1: 151, yScroll1: 23, xScroll2: 159, yScroll2: 94, scrollColour: ColourEnum.DarkBlue, scrollFill: true );
      }
      else
      {
        offset = 150;
        w = offset + 10;
        Broadcast.AddCreateRectangle( this.Sprite( null ), 0, 13, 160, ( maxRows * 12 + 10 + 2 * ( maxRows - 1 ) ), ColourEnum.DarkBlue, false );
        Broadcast.AddCreateList( List = this.Sprite( null ), x: 5, y: 18, width: w - 10, rows: rows, maxItems: tiles.Count, firstItem: Broadcasts[ j ], typeOfList: ListEnum.Selectable, keyPressToCheck: KeyEnum.Return, notifyOnCheck: false, checkCount: 0 );
      }

      // There is one list map entry per tile, in tile order.
      Broadcast.BeginListMap();
      foreach ( MILATOR.Wordwall.Core.ObjectDatas.Tile.TileData tileData in tiles )
        Broadcast.AddListMap( 1, ColourEnum.Black, ColourEnum.Blue );
      Broadcast.EndListMap();

      // The selection starts on the first item.
      Broadcast.AddListSelect( 0 );
      
      Scroll = this.Sprite( null );
      // Only one sprite is created per visible row, not per tile, so FirstItem and LastItem refer
      // to the visible rows.
      Items = new ResourceReference[ rows ];
      for ( int i = 0; i < rows; i++ )
        Items[ i ] = this.Sprite( null );
      FirstItem = Items[ 0 ];
      LastItem = Items[ rows - 1 ];
      
      // Each tile's primary text, with tags stripped, goes into its own stream starting at index
      // 2, which matches the firstItem passed to the list. After this loop, j continues on to
      // index the rank labels.
      foreach( MILATOR.Wordwall.Core.ObjectDatas.Tile.TileData tileData in tiles )
      {
        WordpadString first = new WordpadString( tileData.PrimaryText.StripTags(), ColourEnum.Black, FontSizeEnum.Medium, offset, 1, false );
        Broadcasts[ j ].AddListItem( first, false );
        Broadcasts[ j ].DebugName = "itemContent" + j.ToString();
        j++;
      }
      
      // Labels are formatted from i = 0 to Count - 2 through FormatAsRank, one fewer than the
      // number of tiles. Each label's stream and its measured text width are kept at the same
      // index.
      RankSubmitStream = new PaintStream[ tiles.Count - 1 ];
      RankSubmitWidth = new int[ tiles.Count - 1 ];

      for ( int i = 0; i < ( tiles.Count - 1 ); i++ )
      {
        MILATOR.Response.Wordpad.Interface.WordpadString rankSubmit = new MILATOR.Response.Wordpad.Interface.WordpadString( string.Format( MILATOR.Wordwall.Localization.Resources.GameWordpadRank, ( i.FormatAsRank() ) ), MILATOR.Response.Wordpad.Interface.ColourEnum.Black, MILATOR.Response.Wordpad.Interface.FontSizeEnum.Medium, 160, 1, false );
        Broadcasts[ j ].AddListItem( rankSubmit, false );
        Broadcasts[ j ].DebugName = "rankSubmit" + j.ToString();

        RankSubmitStream[ i ] = Broadcasts[ j ];
        RankSubmitWidth[ i ] = rankSubmit.Width;

        j++;
        
      }
      
      this.AddMainEntryCall( Broadcast );
    }
	}
}
