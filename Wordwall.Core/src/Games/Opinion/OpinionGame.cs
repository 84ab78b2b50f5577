/*
 * Gives opinion activities a shared base setup of hover highlighting, tap-to-zoom on tiles and
 * grouped zoom, which a derived class can extend by overriding InitializeBehaviours.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;

namespace MILATOR.Wordwall.Core.Games.Opinion
{
	internal abstract class OpinionGame : WordwallGame
	{
		protected OpinionGame()
		{
		}

		/// <summary>
		/// Does not call a base setup, so these three behaviours are everything this level
		/// registers.
		/// </summary>
		protected override void InitializeBehaviours()
		{
			AddBehaviour(new HoverToHighlightGestureInputBehaviour());
			AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));
			AddBehaviour(new GroupedZoomBehaviour());
		}
	}
}
