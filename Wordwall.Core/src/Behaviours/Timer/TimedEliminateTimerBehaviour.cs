/*
 * Counts down from a configured number of seconds and eliminates tiles at random, so the share of
 * tiles left follows the share of time left. Each unpaused Tick lowers the count and eliminates at
 * most one tile. It plays the timeout sound at five seconds. At zero it logs the expiry, ends the
 * game and stops the timer.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.Core.Behaviours.Timer
{
	internal class TimedEliminateTimerBehaviour : TimerBehaviour
	{
		private readonly CountdownGameOption countDownProperty = new CountdownGameOption(Xml.TimerProperty, 300);

		public TimedEliminateTimerBehaviour(TimerOnPageChangeEnum actionOnPageChange = TimerOnPageChangeEnum.Undefined)
			: base(actionOnPageChange)
		{
		}

		public override IEnumerable<GameOption> GetOptions()
		{
			return new[]
			{
				countDownProperty
			};
		}

		public override bool IsExpired
		{
			get
			{
				return seconds == 0;
			}
		}

		public override bool IsCountDown
		{
			get
			{
				return true;
			}
		}

		public override bool IsCountUp
		{
			get
			{
				return false;
			}
		}

		public override void Start()
		{
			seconds = countDownProperty.Value;
			CreateTicker();
			Game.InvokeGameEventTimerChanged(seconds);
		}

		protected override void Tick()
		{
			if (IsPaused)
			{
				return;
			}
			seconds--;
			// Multiplying before dividing keeps integer precision. Example: option 300, 30 tiles
			// and 150 seconds left give 1 + 150*30/300 = 16 tiles to keep.
			int tilesToKeep = (seconds <= 0) ? 0 : (1 + seconds * Game.ViewModel.Tiles.Count / countDownProperty.Value);
			int remainingTiles = 0;
			foreach (TileData tile in Game.ViewModel.Tiles)
			{
				if (!tile.IsEliminated)
				{
					remainingTiles++;
				}
			}
			if (tilesToKeep < remainingTiles)
			{
				List<TileData> list = Game.ViewModel.Tiles.FindAll((TileData t) => !t.IsEliminated);
				if (list.Count > 0)
				{
					Random random = new Random();
					TileData tileData = list[random.Next(list.Count)];
					tileData.IsEliminated = true;
					Game.InvokeObjectEventUpdate(tileData);
				}
			}
			if (seconds == 5)
			{
				Game.InvokeObjectEventStopSounds();
				Game.InvokeObjectEventSound(SoundEnum.GameTimeout, null);
			}
			if (seconds == 0)
			{
				Game.LogTimerExpired();
				Game.OnGameTimeout();
				Stop();
			}
			Game.InvokeGameEventTimerChanged(seconds);
		}
	}
}
