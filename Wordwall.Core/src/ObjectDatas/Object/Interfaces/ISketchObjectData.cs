/*
 * Contract for sketch object data: the stroke list, a lock flag, and the current colour index,
 * width index and eraser mode.
 */
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces
{
    public interface ISketchObjectData
    {
        List<Entities.StrokeLine> Strokes { get; set; }
        bool IsSketchLocked { get; set; }
        int ColourIndex { get; set; }
        int WidthIndex { get; set; }
        bool IsEraserMode { get; set; }
    }
}
