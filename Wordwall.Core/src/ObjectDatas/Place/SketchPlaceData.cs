using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place that can be drawn on, such as the page of a pad. It starts with no strokes.
	/// </summary>
	public class SketchPlaceData : PlaceData, ISketchObjectData
	{
		public SketchPlaceData()
		{
			Strokes = new List<StrokeLine>();
		}

		#region ISketchObjectData Members

		public List<StrokeLine> Strokes { get; set; }

		public bool IsSketchLocked { get; set; }

		public int ColourIndex { get; set; }

		public int WidthIndex { get; set; }

		public bool IsEraserMode { get; set; }

		#endregion
	}
}
