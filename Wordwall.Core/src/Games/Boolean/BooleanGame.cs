/*
 * Abstract base for boolean games; it registers no behaviours, leaving every one to subclasses.
 */
using MILATOR.Wordwall.Core.Behaviours;

namespace MILATOR.Wordwall.Core.Games.Boolean
{
    internal abstract class BooleanGame : WordwallGame
    {
        protected override void InitializeBehaviours()
        {
        }
    }
}
