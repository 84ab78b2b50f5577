/*
 * Timer contract: start, stop and restart, a write-only pause flag, count direction, running and
 * expiry state, a tick count, and a page-change hook with its configured action.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Timer
{
	internal interface ITimerBehaviour : IBehaviour
	{
		void Start();
		void Stop();
		void Restart();

		bool IsExpired { get; }
		bool IsPaused { set; }

		bool IsCountUp { get; }
		bool IsCountDown { get; }

		bool IsRunning { get; }
		int Ticks { get; }

		TimerOnPageChangeEnum ActionOnPageChange { get; }

		void OnPageChange();
	}
}
