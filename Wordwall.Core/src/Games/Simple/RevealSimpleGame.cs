/*
 * Simple game variant with internal id 2 and list ranking 2 that starts from the SimpleGame
 * behaviours and then swaps three of them for its own versions. The grid object panel is
 * configured for single-sided tiles shown with their back face, and both picker tools exclude
 * front-facing tiles. The spinner picker allows reveal and zooms to objects both when it starts
 * and when it ends.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Simple
{
    internal class RevealSimpleGame : SimpleGame
    {
        public RevealSimpleGame()
        {
        }

        public override int InternalGameId
        {
            get { return 2; }
        }

        public override int ListRanking
        {
            get { return 2; }
        }

        protected override void InitializeBehaviours()
        {
            // Runs before the ReplaceBehaviour calls so that they act on the set the base has
            // already built.
            base.InitializeBehaviours();

            // Arguments are passed positionally: bonding allowed, single-sided, back face, then
            // two true flags taken as they stand.
            ReplaceBehaviour(new GridObjectPanelBehaviour(
                BondingAllowedEnum.BondingAllowed,
                SidedEnum.Single,
                FaceEnum.Back,
                true,
                true));
            ReplaceBehaviour(
                new SpinnerPickerToolBehaviour(
                    PickerTileModeEnum.ExcludeFrontFacing,
                    isRevealAllowed: true,
                    zoomAtStart: SpinnerZoomEnum.ZoomToObjects,
                    zoomAtEnd: SpinnerZoomEnum.ZoomToObjects));

            // The roaming picker uses the Adjacent nearest method, with its final flag set to
            // true.
            ReplaceBehaviour(
                new RoamingPickerToolBehaviour(
                    PickerTileModeEnum.ExcludeFrontFacing, PickerNearestMethodEnum.Adjacent, true));
        }
    }
}
