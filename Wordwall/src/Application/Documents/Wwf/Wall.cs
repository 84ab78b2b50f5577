using System.Collections.Generic;
using System.Windows;

namespace MILATOR.Wordwall.Application.Documents.Wwf
{
	/// <summary>
	/// One wall of a document, a grid of Rows by Cols tiles with shared background, image and
	/// drawing settings, plus lookups for tiles by their SpecialIndex.
	/// </summary>
	public class Wall
	{
		/// <summary>
		/// Speicifies the type of wall
		/// </summary>
		public WizardEnum WizardType { get; set; }

		/// <summary>
		/// Holds the number of rows (tile grid height)
		/// </summary>
		public int Rows { get; set; }

		/// <summary>
		/// Holds the number of columns (tile grid width)
		/// </summary>
		public int Cols { get; set; }


		/// <summary>
		/// Holds the number of tiles: one or more rows of tiles
		/// </summary>
		public int NumberOfTiles { get; set; }

		// Display File Versions 5..7

		/// <summary>
		/// Holds the background shading to use: 0 Blank, 20, 40.. 100 black
		/// </summary>
		public byte BackgroundShading { get; set; }

		/// <summary>
		/// Determines if grid lines are to be displayed around the tiles
		/// Not used in Reveal wall
		/// </summary>
		public bool IsShowGrid { get; set; }

		/// <summary>
		/// Holds the background shading to use
		/// The Shading property was stored as a 0-100 value, now we use a 4-byte XRGB value
		/// </summary>
		public uint BackgroundColour { get; set; }

		/// <summary>
		/// Indentifies one tile to be considered a "special" tile
		/// </summary>
		public SpecialEnum SpecialIndex { get; set; }

		/// <summary>
		/// Holds an optional caption to draw across the background of the special tile
		/// </summary>
		public string SpecialText { get; set; }

		/// <summary>
		/// Determines if an image is to be shown on the tile surface
		/// 0=none, 1=single, n=32 or 90 number of images
		/// </summary>
		public int ImageStatus { get; set; }

		/// <summary>
		/// Identifies the image to use for the tile background
		/// </summary>
		public string ImageSource { get; set; }


		/// <summary>
		/// The list of objects that were drawn on the tile
		/// The "Sketch" property was stored with a pipe delimiter after the "#!Sketch" 
		/// not supported by StorageFile; now taking the data from the end of the file
		/// </summary>
		public Sketch Sketch { get; set; }

		/// <summary>
		/// Colour scheme used to render the tile surfaces
		/// *Now used for all drawing coloors
		/// </summary>
		public Scheme Scheme { get; set; }


		// Tile definitions
		public Tile[] Tiles { get; set; }

		/// <summary>
		/// Find a tile by index
		/// </summary>
		/// <param name="specialIndex"></param>
		/// <returns></returns>
		public Tile FindTile(SpecialEnum specialIndex)
		{
			// Returns null rather than throwing when the wall has no tile array, so callers must
			// check for null before using the result.
			if (Tiles == null) return null;
			foreach (Tile tile in Tiles)
			{
				// Only the first tile whose SpecialIndex matches is returned; later tiles with the
				// same value are ignored, so use FindTiles when duplicates are possible.
				if (tile.SpecialIndex == specialIndex)
					return tile;
			}

			// Tile not found
			return null;
		}

		/// <summary>
		/// Find a tile or tiles by index, returning a list
		/// </summary>
		/// <param name="specialIndex"></param>
		/// <returns></returns>
		public List<Tile> FindTiles(SpecialEnum specialIndex)
		{
			// A missing tile array gives null, not an empty list, so callers cannot tell "no
			// tiles" from "no match" without checking for null first.
			if (Tiles == null) return null;

			// A fresh list is built on each call, so callers may add to or clear it without
			// touching the Tiles array.
			List<Tile> list = new List<Tile>();
			foreach (Tile tile in Tiles)
			{
				if (tile.SpecialIndex == specialIndex)
					list.Add(tile);
			}
			// Gives an empty list when tiles exist but none match, and keeps matches in array
			// order.
			return list;
		}
	}

}
