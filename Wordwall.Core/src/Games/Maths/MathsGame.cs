/*
 * Builds the maths activities as a chain of behaviour setups. MathsGame registers a bonding grid
 * panel, zoom, restart, reveal, hover gestures and a game-over behaviour. AnswerMathsGame replaces
 * the panel, tools, hover gestures and game-over handling with answer-based ones, and the two
 * concrete classes then add their own player start, submit and interface behaviours. Each derived
 * setup calls its base setup first, so its RemoveBehaviour calls act on what the base has already
 * registered. Each answer game creates one AnswerResults and one TextAnswerLogBehaviour, which the
 * log and the submit behaviour share.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Chip;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Wordpad2;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Response.Webgame.Interface;

namespace MILATOR.Wordwall.Core.Games.Maths
{
	internal abstract class MathsGame : WordwallGame
	{
		protected override void InitializeBehaviours()
		{
			AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.BondingAllowed, SidedEnum.Double, FaceEnum.Front, true, true));
			AddBehaviour(new SingleObjectZoomBehaviour());
			AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(), new RestartableRestartToolBehaviour()));
			AddBehaviour(new RevealableRevealAnswersToolBehaviour());
			AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));
			AddBehaviour(new HoverToHighlightGestureInputBehaviour());
			AddBehaviour(new HoverToAdornGestureInputBehaviour());
			AddBehaviour(new RevealOrRestartGameOverBehaviour(true, true, true));
		}
	}

	internal abstract class AnswerMathsGame : MathsGame
	{
		/// <summary>
		/// Created in the constructor from results and registered as a behaviour. Both derived
		/// classes also pass it to their submit behaviour, so logging and submission share one
		/// instance.
		/// </summary>
		protected readonly TextAnswerLogBehaviour log;
		protected readonly AnswerResults results;

		public override int InternalGameId
		{
			get { return 6; }
		}

		protected AnswerMathsGame()
		{
			results = new AnswerResults();
			log = new TextAnswerLogBehaviour(results);
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			// Clears what is registered under IObjectPanelBehaviour so the grids below are used
			// instead of the base grid. These grids have bonding off and the fourth flag false,
			// and one is added per build context.
			RemoveBehaviour(typeof(IObjectPanelBehaviour));
			AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.NoBonding,
			                                          SidedEnum.Double,
			                                          FaceEnum.Front,
			                                          false,
			                                          true), BuildContextEnum.Host);
			AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.NoBonding,
			                                          SidedEnum.Double,
			                                          FaceEnum.Front,
			                                          false,
			                                          true), BuildContextEnum.Webgame);

			AddBehaviour(new CorrectAndIncorrectOnFrontBuildBehaviour());
			AddBehaviour(new MirrorFrontOnBackTopBuildBehaviour());

			// The base tools are cleared by interface before the leaderboard, joypad reveal and
			// hard restart tools are added.
			RemoveBehaviour(typeof(IToolBehaviour));
			AddBehaviour(new LeaderboardToolBehaviour());
			AddBehaviour(new JoypadAnswerRevealAnswersToolBehaviour());
			AddBehaviour(new HardRestartToolBehaviour());
			AddBehaviour(log);
			// The base hover gestures are removed and added again with
			// ActivateOnPostGameOverProgress, so that condition now governs them, as it does the
			// flip gesture.
			RemoveBehaviour(typeof(HoverToHighlightGestureInputBehaviour));
			RemoveBehaviour(typeof(HoverToAdornGestureInputBehaviour));
			AddBehaviour(new HoverToHighlightGestureInputBehaviour(), ActivateOnPostGameOverProgress);
			AddBehaviour(new HoverToAdornGestureInputBehaviour(), ActivateOnPostGameOverProgress);
			AddBehaviour(new SwipeToFlipGestureInputBehaviour(false), ActivateOnPostGameOverProgress);
			AddBehaviour(new TapChipToFollowChipInputBehaviour());
			RemoveBehaviour(typeof(IGameOverBehaviour));
			AddBehaviour(new AnswerGameOverBehaviour());
		}
	}

	// ReSharper disable once ClassNeverInstantiated.Global
	internal class WordpadAnswerMathsGame : AnswerMathsGame
	{
		/// <summary>
		/// Shared between the submit and player-start behaviours, so both use one map.
		/// </summary>
		private readonly WordpadAnswerGameMap answerMap;

		public override int InternalGameId
		{
			get { return 4; }
		}

		public override int ListRanking
		{
			get { return 3; }
		}

		public WordpadAnswerMathsGame()
		{
			answerMap = new WordpadAnswerGameMap();
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new JoypadAnswerPlayerSubmitBehaviour(results, log, answerMap));
			AddBehaviour(new WordpadAnswerPlayerStartBehaviour(answerMap));
			AddBehaviour(new RegistrationPlayerSubmitBehaviour());
			AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
			AddBehaviour(new JoypadAnswerWordpadInterfaceBehaviour());
			AddBehaviour(new JoypadAnswerZoneMapBehaviour());
		}
	}

	// ReSharper disable once ClassNeverInstantiated.Global
	internal class WebgameAnswerMathsGame : AnswerMathsGame
	{
		/// <summary>
		/// Returns 6, the same value AnswerMathsGame returns, while WordpadAnswerMathsGame returns
		/// 4.
		/// </summary>
		public override int InternalGameId
		{
			get { return 6; }
		}

		public override int ListRanking
		{
			get { return 2; }
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			// Passes null for the answer map, where WordpadAnswerMathsGame passes its own map.
			AddBehaviour(new JoypadAnswerPlayerSubmitBehaviour(results, log, null));
			// The preview conditions pick the player-start behaviour: the hidden one when not
			// previewing, and the on-tile one when previewing.
			AddBehaviour(new HiddenPlayerStartBehaviour(), ActivateOnNotPreview);

			AddBehaviour(new OnTilePlayerStartBehaviour(), ActivateOnPreview);

			AddBehaviour(new TapAnswerWebgameInterfaceBehaviour(TapKeyboardEnum.Letters));
			AddBehaviour(new FlipTileRenderBehaviour());
		}
	}
}
