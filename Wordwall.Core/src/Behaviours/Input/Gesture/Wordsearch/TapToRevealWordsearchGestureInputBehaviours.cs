/*
 * Two tap-to-reveal word search behaviours that differ in what happens to the found word. The
 * in-place one only unlocks the tiles once the reveal completes; on hide it plays a sound, locks
 * the tiles and, through nested ThreadManager runs, rearranges the panel, turns FlickTile face up
 * and then restores the other word tiles by distance. The off-to-the-side one flags all word tiles
 * as removed on reveal, then arranges and unlocks; its hide clears those flags and repeats the
 * same staged restore.
 */
using System;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Threading;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture.Wordsearch
{
	internal class TapToRevealInPlaceWordsearchGestureInputBehaviour : TapWordsearchGestureInputBehaviour
	{
		protected override void OnRevealCompleted(Object sender, EventArgs e)
		{
			IsFlickTilesLocked = false;
		}
		protected override void HideTheWord()
		{
			Game.InvokeObjectEventSound(Sound.SoundEnum.GameRestart, null);

			IsFlickTilesLocked = true;

			new ThreadManager(1000, 1)
				{
					Execute = (s3, e3) =>
						{
							Game.InvokePanelEventArrange(View.AnimationEnum.Animated);

							FlickTile.FaceShown = FaceEnum.Front;
							FlickTile.IsHighlighted = false;
							Game.InvokeObjectEventUpdate(FlickTile);

							new ThreadManager(150, FlickDistance)
								{
									Execute = (s2, e2) =>
										{
											foreach (WordsearchTileData tile in FlickTiles)
											{
												// Each Execute call restores only the tiles whose
												// distance from FlickTile equals Index + 1, so a
												// tile two steps away is reset in the call whose
												// Index is 1.
												if (GetDistance(tile, FlickTile) == e2.Index + 1)
												{
													tile.FaceShown = FaceEnum.Front;
													tile.IsHighlighted = false;
													Game.InvokeObjectEventUpdate(tile);
												}
											}
										},
									Completed = (s2, e2) =>
										{
											// Unlocked only in Completed, after the staged
											// restore, not when hiding begins.
											IsFlickTilesLocked = false;
										}
								}.Start();
						}
				}.Start();
		}
	}
	internal class TapToRevealOffToTheSideWordsearchGestureInputBehaviour : TapWordsearchGestureInputBehaviour
	{
		protected override void OnRevealCompleted(Object sender, EventArgs e)
		{
			FlickTile.IsRemoved = true;
			foreach (var tile in FlickTiles)
			{
				tile.IsRemoved = true;
			}

			new ThreadManager(1000, 1)
				{
					Execute = (s3, e3) =>
						{
							Game.InvokePanelEventArrange(View.AnimationEnum.Animated);

							IsFlickTilesLocked = false;
						}
				}.Start();
		}
		protected override void HideTheWord()
		{
			Game.InvokeObjectEventSound(Sound.SoundEnum.GameRestart, null);

			IsFlickTilesLocked = true;

			// Removed flags are cleared before the scheduled arrange call, so that call can place
			// the word tiles back before their faces are reset.
			FlickTile.IsRemoved = false;
			foreach (var tile in FlickTiles)
			{
				tile.IsRemoved = false;
			}

			new ThreadManager(1000, 1)
				{
					Execute = (s3, e3) =>
						{
							Game.InvokePanelEventArrange(View.AnimationEnum.Animated);

							FlickTile.FaceShown = FaceEnum.Front;
							FlickTile.IsHighlighted = false;
							Game.InvokeObjectEventUpdate(FlickTile);

							new ThreadManager(150, FlickDistance)
								{
									Execute = (s2, e2) =>
										{
											foreach (WordsearchTileData tile in FlickTiles)
											{
												if (GetDistance(tile, FlickTile) == e2.Index + 1)
												{
													tile.FaceShown = FaceEnum.Front;
													tile.IsHighlighted = false;
													Game.InvokeObjectEventUpdate(tile);
												}
											}
										},
									Completed = (s2, e2) =>
										{
											IsFlickTilesLocked = false;
										}
								}.Start();
						}
				}.Start();
		}
	}
}
