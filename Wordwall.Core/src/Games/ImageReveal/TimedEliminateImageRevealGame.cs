/*
 * Timed image reveal: after the shared setup it adds a timed eliminate timer built with
 * TimerOnPageChangeEnum.Undefined, and reports ListRanking 2.
 */
using MILATOR.Wordwall.Core.Behaviours.Timer;

namespace MILATOR.Wordwall.Core.Games.ImageReveal
{
	class TimedEliminateImageRevealGame : ImageRevealGame
	{
		public override int ListRanking
		{
			get { return 2; }
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new TimedEliminateTimerBehaviour(TimerOnPageChangeEnum.Undefined));
		}

		public override int InternalGameId
		{
			get { return (int)GameEnum.TimedEliminate; }
		}
	}
}
