/*
 * Sets up a combination game variant. After the base behaviours it adds a combination object panel
 * and tap to zoom on tiles. It then adds swipe-to-deal and hold-to-return-to-deck gestures, and
 * both of these are given CombinationModeEnum.Individually.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;

namespace MILATOR.Wordwall.Core.Games.Combination
{
    class IndividuallyCombinationGame : CombinationGame
	{
		public
			override
			int ListRanking
		{
			get
			{
				return 2;
			}
		}

		protected
			override
			void InitializeBehaviours()
		{
			base.InitializeBehaviours();
			
			AddBehaviour (new CombinationObjectPanelBehaviour ());
			
			AddBehaviour (new TapToZoomGestureInputBehaviour (TypeOfObjectEnum.Tile));
			AddBehaviour (new SwipeToDealCombinationGestureInputBehaviour (CombinationModeEnum.Individually));
			AddBehaviour (new HoldToReturnToDeckGestureInputBehaviour ( CombinationModeEnum.Individually ) );
		}

		public
			override
			int InternalGameId
		{
			get
			{
				return 2;
			}
		}
	}
}
