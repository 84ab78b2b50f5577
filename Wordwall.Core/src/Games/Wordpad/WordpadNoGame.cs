/*
 * Defines the wordpad no-game variant. It uses the same no-game player start as the webgame
 * variant, plus a wordpad interface, a registration submit and a registration zone map.
 */
namespace MILATOR.Wordwall.Core.Games.Wordpad
{
    using MILATOR.Wordwall.Core.Behaviours.Build;
    using MILATOR.Wordwall.Core.Behaviours.Page;
    using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
    using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;
    using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
    using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;

    /// <summary>
    /// Play without program game for wordpads.
    /// </summary>
    public class WordpadNoGame : WordwallGame
    {
        /// <summary>
        /// A typed wrapper over WordwallGame.Create that casts the result to this class. A result
        /// of another type would throw InvalidCastException.
        /// </summary>
        public static new WordpadNoGame Create()
        {
            return (WordpadNoGame)WordwallGame.Create(typeof(WordpadNoGame));
        }

        /// <summary>
        /// Returns 0, as do ListRanking and the other games in the Wordpad namespace.
        /// </summary>
        public override int InternalGameId
        {
            get
            {
                return 0;
            }
        }

        /// <inheritdoc />
        protected override void InitializeBehaviours()
        {
            // There is no call to base.InitializeBehaviours, so these four behaviours are the only
            // ones this override registers.
            this.AddBehaviour(new NoGamePlayerStartBehaviour());
            this.AddBehaviour(new NoGameWordpadInterfaceBehaviour());
            this.AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            this.AddBehaviour(new RegistrationZoneMapBehaviour(false, false));
        }

        /// <inheritdoc />
        public override int ListRanking
        {
            get
            {
                return 0;
            }
        }
    }
}
