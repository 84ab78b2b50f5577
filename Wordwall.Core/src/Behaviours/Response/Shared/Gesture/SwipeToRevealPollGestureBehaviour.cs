/*
 * Reveals poll results when a flick gesture lands on a tile. All obscured content is uncovered,
 * the shared poll status is set to SumResults, and the tile is flipped. If polling was still
 * running when the gesture arrived, the stop is shown on screen as a permanent high-priority
 * message and the webgame is sent a Stopped game status. The flip sound plays after the tile has
 * been handled.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Webgames.Shared;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture
{
	class SwipeToRevealPollGestureBehaviour : SwipeGestureInputBehaviour
	{
		private readonly ISelectionResults results;
		/// <summary>
		/// This is shared poll state. Other poll behaviours read the same PollStatus to decide
		/// whether votes are accepted.
		/// </summary>
		private readonly IPollStatusTracker status;

		public SwipeToRevealPollGestureBehaviour(ISelectionResults results, IPollStatusTracker status)
		{
			this.results = results;
			this.status = status;
		}

		public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
		{
			if (gesture.IsGestureFlick() && obj is TileData)
			{
				Game.UnobscureAll();
				SetTileStatusByGesture(obj.AsTile, PollEnum.SumResults, gesture);

				Game.InvokeObjectEventSound(SoundEnum.TileFlip, obj);
			}
		}

		public override string Instruction
		{
			get { return Resources.ControlSwipeToReveal; }
		}

		private void SetTileStatusByGesture(TileData tile, PollEnum newPollStatus, GestureInfo gesture)
		{
			// This is read before PollStatus is overwritten, because the stop message and the
			// Stopped status depend on whether polling was running before this gesture.
			bool isPollingInProgress = status.IsPollingInProgress;
			status.PollStatus = newPollStatus;
			if (isPollingInProgress)
			{
				Game.InvokeGameEventDisplayProgress(Resources.GamePollStopped, DisplayProgressEnum.HighPriorityPermanent);
				Game.InvokeWebgameCommandGameStatus(GameStatusEnum.Stopped);
			}

			Game.InvokeObjectEventAdornerRemove(tile);

			// This stop happens after the poll has been ended and the adorner removed. A Hold on a
			// tile already showing its back therefore still stops the poll, but the tile stays on
			// its back and no update event is sent.
			if (gesture.Type == GestureEnum.Hold &&
				tile.FaceShown == FaceEnum.Back)
			{
				// When a poll is hyper-quickly revealed and hidden the on end the poll would
				// be leected.
				return;
			}

			// The tile turns from Front to Back, and from any other face to Front, and the view is
			// then updated.
			tile.FaceShown = tile.FaceShown == FaceEnum.Front
					 ? FaceEnum.Back
					 : FaceEnum.Front;

			Game.InvokeObjectEventUpdate(tile);
		}
	}
}
