/*
 * Sets up the speed sketch variant, with id and ranking 2. It follows the duel variant's pattern
 * but uses a single-sketch carousel panel. Its one CarouselPosition is shared by the panel, the
 * carousel timer, the carousel sketch input and both dismiss gestures. Everything from the timed
 * sketch input to swipe-to-dismiss is added with ActivateOnPlayProgress, and tap to zoom with
 * ActivateOnPostGameOverProgress.
 */
namespace MILATOR.Wordwall.Core.Games.Sketch
{
	using MILATOR.Wordwall.Core.Behaviours.Input;
	using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
	using MILATOR.Wordwall.Core.Behaviours.Input.Sketch;
	using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
	using MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Secondary;
	using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
	using MILATOR.Wordwall.Core.Behaviours.Timer;
	using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

	class SpeedSketchGame
		: SketchGame
	{
		private readonly CarouselPosition carouselPosition;

		public
			override
			int InternalGameId
		{
			get
			{
				return 2;
			}
		}

		public
			override
			int ListRanking
		{
			get
			{
				return 2;
			}
		}

		public SpeedSketchGame()
		{
			this.carouselPosition = new CarouselPosition ();
		}

		protected
			override
			void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new SketchCarouselObjectPanelBehaviour(this.carouselPosition));
			AddBehaviour(new GridReviewObjectPanelBehaviour(reviewCount: 1, bondingAllowed: BondingAllowedEnum.BondingAllowed));

			AddBehaviour (new CarouselTimerBehaviour (this.carouselPosition));

			AddBehaviour(new TimedSketchInputBehaviour(), ActivateOnPlayProgress);
			
			// Built with true as its second argument, where the duel variant passes false.
			AddBehaviour (new CarouselSketchInputBehaviour (this.carouselPosition, true), ActivateOnPlayProgress);
			AddBehaviour (new TapToDismissSketchCarouselGestureInputBehaviour (this.carouselPosition), ActivateOnPlayProgress);
			AddBehaviour (new SwipeToDismissSketchCarouselGestureInputBehaviour (this.carouselPosition), ActivateOnPlayProgress);

			AddBehaviour (new TapToZoomGestureInputBehaviour (TypeOfObjectEnum.Tile), ActivateOnPostGameOverProgress);
		}
	}
}
