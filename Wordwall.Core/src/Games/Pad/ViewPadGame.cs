/*
 * View pad game that adds nothing to the pad base: its override only calls the base, with id 1 and
 * list ranking 0.
 */
namespace MILATOR.Wordwall.Core.Games.Pad
{
    internal class ViewPadGame : PadGame
    {
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
        }

        public override int InternalGameId
        {
            get { return 1; }
        }

        public override int ListRanking
        {
            get { return 0; }
        }
    }
}
