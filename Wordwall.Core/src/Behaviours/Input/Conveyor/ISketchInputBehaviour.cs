/*
 * Sketch input contract: it reports toolbar visibility, handles start, erase and finish on a
 * sketch object, and applies eraser, width and colour settings.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Conveyor
{
	internal interface ISketchInputBehaviour : IInputBehaviour, IBehaviour
	{
		bool IsToolbarVisible { get; }

		bool? OnObjectCommandSketchStart(ISketchObjectData tile, bool isErasing);
		bool OnObjectCommandSketchErase(ISketchObjectData tile, bool isErasing);
		void OnObjectCommandSketchFinish(ISketchObjectData tile, bool isErasing);

		void OnGameCommandSketch(bool isEraserMode, int? widthIndex, int? colourIndex);
	}
}
