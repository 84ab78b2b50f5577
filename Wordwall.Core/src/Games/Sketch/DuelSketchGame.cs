/*
 * Sets up the duel sketch variant, with id and ranking 3. One CarouselPosition, created in the
 * constructor, is passed to the double sketch carousel panel, the carousel timer and the carousel
 * sketch input, so all three share one position. Sketch inputs are added with
 * ActivateOnPlayProgress, and tap to zoom with ActivateOnPostGameOverProgress.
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

	class DuelSketchGame
		: SketchGame
	{
		private readonly CarouselPosition carouselPosition;

		public
			override
			int InternalGameId
		{
			get
			{
				return 3;
			}
		}

		public DuelSketchGame()
		{
			this.carouselPosition = new CarouselPosition ();
		}

		public
			override
			int ListRanking
		{
			get
			{
				return 3;
			}
		}

		protected
			override
			void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new DoubleSketchCarouselObjectPanelBehaviour (this.carouselPosition));
			// Reviews two sketches with bonding disabled, whereas the speed variant reviews one
			// with bonding allowed.
			AddBehaviour(new GridReviewObjectPanelBehaviour(reviewCount: 2, bondingAllowed: BondingAllowedEnum.NoBonding));

			AddBehaviour (new CarouselTimerBehaviour (this.carouselPosition));

			AddBehaviour(new TimedSketchInputBehaviour(), ActivateOnPlayProgress);
			AddBehaviour (new CarouselSketchInputBehaviour (this.carouselPosition, false), ActivateOnPlayProgress);

			AddBehaviour (new TapToZoomGestureInputBehaviour (TypeOfObjectEnum.Tile), ActivateOnPostGameOverProgress);
		}
	}
}
