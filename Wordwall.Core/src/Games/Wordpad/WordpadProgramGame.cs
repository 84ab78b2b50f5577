/*
 * Defines the wordpad program variant. It uses program versions of the interface, player start,
 * player submit and zone map behaviours, where WordpadNoGame uses no-game and registration ones.
 */
namespace MILATOR.Wordwall.Core.Games.Wordpad
{
    using MILATOR.Wordwall.Core.Behaviours.Build;
    using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
    using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;
    using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
    using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;

    /// <summary>
    /// The Program game for wordpads.
    /// </summary>
    public class WordpadProgramGame : WordwallGame
    {
        /// <summary>
        /// A typed wrapper over WordwallGame.Create. The cast throws InvalidCastException if the
        /// factory returns another type.
        /// </summary>
        public static new WordpadProgramGame Create()
        {
            return (WordpadProgramGame)WordwallGame.Create(typeof(WordpadProgramGame));
        }

        /// <summary>
        /// The id and ListRanking are both 0.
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
            // Without a base.InitializeBehaviours call, only these four behaviours are registered.
            // Here the interface is added before the player start, the reverse of WordpadNoGame.
            this.AddBehaviour(new ProgramWordpadInterfaceBehaviour());
            this.AddBehaviour(new ProgramPlayerStartBehaviour());
            this.AddBehaviour(new ProgramPlayerSubmitBehaviour());
            this.AddBehaviour(new ProgramZoneMapBehaviour());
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
