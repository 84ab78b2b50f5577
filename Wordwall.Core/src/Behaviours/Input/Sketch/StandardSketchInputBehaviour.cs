/*
 * A sketch input behaviour that allows every stroke: start and erase always return true, while
 * finish and the sketch game command do nothing. The toolbar is hidden, the mode is Undefined, and
 * the instruction text comes from the localized touch-to-draw resource.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Input.Conveyor;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Sketch
{
	internal class StandardSketchInputBehaviour : SilentBehaviour, ISketchInputBehaviour
	{
		/// <summary>
		/// Returns true, never null, for any tile and any erase flag.
		/// </summary>
		public Nullable<Boolean> OnObjectCommandSketchStart(ISketchObjectData tile, Boolean isErasing)
		{
			return true;
		}
		public Boolean OnObjectCommandSketchErase(ISketchObjectData tile, Boolean isErasing)
		{
			return true;
		}
		public void OnObjectCommandSketchFinish(ISketchObjectData tile, Boolean isErasing)
		{
		}
		public String Instruction
		{
			get { return Resources.ControlTouchToDraw; }
		}
		public InputModeEnum Mode
		{
			get { return InputModeEnum.Undefined; }
		}
		public Boolean IsToolbarVisible
		{
			get { return false; }
		}
		public void OnGameCommandSketch(Boolean isEraserMode, Nullable<Int32> widthIndex, Nullable<Int32> colourIndex)
		{
		}
	}
}
