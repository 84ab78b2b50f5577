/*
 * Keeps the game typed as IWordwallWordpadGame: the setter assigns the same object to the base
 * Game property, and subclasses read it through the protected getter.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
    public abstract class WordwallWordpadInterface : WordpadInterface
    {
        private IWordwallWordpadGame wordwallGame;
        public IWordwallWordpadGame WordwallGame
        {
            protected get => wordwallGame;
            set => Game = wordwallGame = value;
        }
    }
}
