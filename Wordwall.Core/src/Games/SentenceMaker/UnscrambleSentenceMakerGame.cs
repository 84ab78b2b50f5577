/*
 * Sets up the unscramble sentence maker, with id and ranking 2. It adds a shuffled sentence maker
 * object panel after whatever the base class registers.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.SentenceMaker
{
    class UnscrambleSentenceMakerGame
        : SentenceMakerGame
    {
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

		protected
			override
			void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			// This is added after base.InitializeBehaviours, so it follows every behaviour the
			// base registered.
			AddBehaviour (new ShuffledSentenceMakerObjectPanelBehaviour ());
		}
    }
}
