/*
 * Extends the word finder base for webgame play. After the base set is registered, it adds host
 * chip bays, a word-maker log and side player start. It also adds a submit behaviour that checks
 * words with the inherited keystroke and dictionary validators and marks tiles, plus a tap gesture
 * that shows chips on solutions, and then rebuilds the restart tool.
 */
namespace MILATOR.Wordwall.Core.Games.WordFinder
{
    using Behaviours.Build;
    using Behaviours.Log;
    using Behaviours.Response.Shared.Gesture;
    using Behaviours.Response.Shared.PlayerStart;
    using Behaviours.Response.Shared.PlayerSubmit;
    using Behaviours.SharedObjects.Response.Poll;
    using Behaviours.Tool.Restart;
    using ObjectDatas.Tile.Builders;

    internal abstract class WebgameWordFinderGame : WordFinderGame
    {
        /// <summary>
        /// Whatever instance this holds when InitializeBehaviours runs is shared by the submit
        /// behaviour and the tap gesture.
        /// </summary>
        protected WordgameResults results;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);

            // Kept in a local so the submit behaviour gets the same log instance that is
            // registered.
            var logBehaviour = new WordMakerLogBehaviour();
            AddBehaviour(logBehaviour);

            AddBehaviour(new AtSidePlayerStartBehaviour());

            AddBehaviour(new WordFinderPlayerSubmitBehaviour(new WordFinderWordTileDataBuilder()
                                                             , keystrokeValidator
                                                             , DictionaryValidator
                                                             , results
                                                             , logBehaviour
                                                             , TileMarker));
            AddBehaviour(new TapToShowChipOnSolutionGestureBehaviour(results));

            // Removes whatever is registered under the restart interface before registering a new
            // multi-restart tool that combines hard and timer restarts.
            RemoveBehaviour(typeof (IRestartToolBehaviour));
            AddBehaviour(new MultiRestartToolBehaviour(new RestartToolBehaviour[]
                                                           {
                                                               new HardRestartToolBehaviour(),
                                                               new TimerRestartToolBehaviour()
                                                           }));
        }
    }
}
