/*
 * Adapts the spider game for the content editors. It keeps SpiderGame's behaviours, removes input,
 * and reports 0 for both id and ranking.
 */
namespace MILATOR.Wordwall.Core.Templates.ContentEditors.Games
{
    using MILATOR.Wordwall.Core.Behaviours.Input;
    using MILATOR.Wordwall.Core.Games.Spider;

    /// <summary>
    /// The content Spider game.
    /// </summary>
    /// <exclude/>
    internal class ContentSpiderGame : SpiderGame
    {
        #region Methods
        
        /// <summary>
        /// Initializes the game behaviours.
        /// </summary>
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            
            // Removal has to follow the base call, or any input behaviour the base adds would stay
            // registered.
            this.RemoveBehaviour(typeof(IInputBehaviour));
        }
        #endregion
        /// <inheritdoc />
        public override int InternalGameId
        {
            get
            {
                // 00 is simply the integer 0.
                return 00;
            }
        }

        /// <inheritdoc />
        public override int ListRanking
        {
            get
            {
                return 00;
            }
        }
    }
}
