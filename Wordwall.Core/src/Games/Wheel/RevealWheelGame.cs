/*
 * Sets up the reveal wheel variant, with id 4 and ranking 3. It adds restart and reveal-answers
 * tools on top of the wheel base.
 */
namespace MILATOR.Wordwall.Core.Games.Wheel
{
	using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
	using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
	using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
	using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

	class RevealWheelGame : WheelGame
	{
		public RevealWheelGame()
        {
        }

		protected
			override
			void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			// WheelGame.InitializeBehaviours has already added a WheelObjectPanelBehaviour showing
			// FaceEnum.Front. This call, made after it, passes a Back-facing one to
			// ReplaceBehaviour instead.
			ReplaceBehaviour(new WheelObjectPanelBehaviour(FaceEnum.Back));

			AddBehaviour(new WheelRestartToolBehaviour());
			AddBehaviour(new RevealableRevealAnswersToolBehaviour());
		}

        public override int InternalGameId
        {
            get
            {
                return 4;
            }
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
    }
}
