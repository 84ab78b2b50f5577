/*
 * Defines the view spider variant, with id and ranking 1. Its InitializeBehaviours override only
 * calls the base, so it ends up with exactly the behaviours SpiderGame registers.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Secondary;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Log;

namespace MILATOR.Wordwall.Core.Games.Spider
{
	class ViewSpiderGame : SpiderGame
	{
        
        public ViewSpiderGame()
        {
        }
        
		protected
			override
			void InitializeBehaviours()
		{
			base.InitializeBehaviours ();
		}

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
	}
}
