/*
 * Builds a drag variant of the categorize game. After the base behaviours it adds a categorize
 * log, a drag input that receives that same log, and hover highlighting.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;

namespace MILATOR.Wordwall.Core.Games.Categorize
{
	class DragCategorizeGame : CategorizeGame
	{
        
        public DragCategorizeGame()
        {
        }

		protected
			override
			void InitializeBehaviours()
		{
			base.InitializeBehaviours ();
			
			// The log is stored in the inherited field and also passed to the drag input below, so
			// both work with one log instance.
			log = new Behaviours.Log.CategorizeLogBehaviour (null);
			
			AddBehaviour (log);

			AddBehaviour (new CategorizeDragInputBehaviour (log));
			AddBehaviour (new HoverToHighlightGestureInputBehaviour ());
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
