/*
 * Answer flip game played on a wordpad. After the AnswerFlipGame setup, it adds answer submit and
 * start behaviours, a registration submit and zone map, the wordpad interface and the answer zone
 * map.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Wordpad2;

namespace MILATOR.Wordwall.Core.Games.Flip
{
    internal class WordpadAnswerFlipGame : AnswerFlipGame
    {
        /// <summary>
        /// One map per game, passed to both the submit and the start behaviour so they use the same
        /// instance.
        /// </summary>
        private readonly WordpadAnswerGameMap answerMap;

        /// <summary>
        /// Overrides the 6 from AnswerFlipGame.
        /// </summary>
        public override int InternalGameId
        {
            get { return 4; }
        }

        public override int ListRanking
        {
            get { return 5; }
        }

        public WordpadAnswerFlipGame()
        {
            answerMap = new WordpadAnswerGameMap();
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            // Receives the results and log created in AnswerFlipGame's constructor;
            // base.InitializeBehaviours has already registered that same log.
            AddBehaviour(new JoypadAnswerPlayerSubmitBehaviour(results, log, answerMap));
            AddBehaviour(new WordpadAnswerPlayerStartBehaviour(answerMap));            
            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new JoypadAnswerWordpadInterfaceBehaviour());
            AddBehaviour(new JoypadAnswerZoneMapBehaviour());
        }
    }
}
