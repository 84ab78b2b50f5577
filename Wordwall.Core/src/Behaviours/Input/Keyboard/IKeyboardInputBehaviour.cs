/*
 * Keyboard input contract: SetFocus and FocusObject track the focused tile, text and control calls
 * carry keystrokes, and Initialize is a separate call.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
	internal interface IKeyboardInputBehaviour : IInputBehaviour, IBehaviour
	{
		void SetFocus(TileData tile);
		TileData FocusObject { get; }

		void OnGameCommandKeyboardText(char text);
		void OnGameCommandKeyboardControl(KeyboardControlEnum control);

		void Initialize();
	}
}
