/*
 * Sets up the view sketch variant, with id and ranking 1, using no carousel and no activation
 * arguments. It adds a sketch grid showing front faces with bonding allowed, standard sketch
 * input, and tap to zoom, swipe to flip and hold to clear gestures. A spinner picker and a roaming
 * picker come last.
 */
namespace MILATOR.Wordwall.Core.Games.Sketch
{
	using MILATOR.Wordwall.Core.Behaviours.Input;
	using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
	using MILATOR.Wordwall.Core.Behaviours.Input.Sketch;
	using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
	using MILATOR.Wordwall.Core.Behaviours.Tool;
	using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

	class ViewSketchGame
		: SketchGame
	{
		public
			override
			int InternalGameId
		{
			get
			{
				return 1;
			}
		}

		public
			override
			int ListRanking
		{
			get
			{
				return 1;
			}
		}

		protected
			override
			void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new SketchGridObjectPanelBehaviour (isBondingAllowed: BondingAllowedEnum.BondingAllowed, frontOrBack: FaceEnum.Front));
			
			AddBehaviour (new StandardSketchInputBehaviour ());

			AddBehaviour(new TapToZoomGestureInputBehaviour (TypeOfObjectEnum.Tile));
			AddBehaviour(new SwipeToFlipGestureInputBehaviour());
			AddBehaviour(new HoldToClearSketchGestureInputBehaviour());

			// The second argument is true here, where the lives seating variant passes false to
			// the same constructor.
			AddBehaviour (new SpinnerPickerToolBehaviour (PickerTileModeEnum.Normal, true, SpinnerZoomEnum.ZoomToObjects, SpinnerZoomEnum.ZoomToObjects));
			AddBehaviour(new RoamingPickerToolBehaviour());
		}
	}
}
