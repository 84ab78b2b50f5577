/*
 * Player start behaviour that passes DoNothing and false to its in-game base and overrides Start
 * with an empty body, so starting a player does nothing.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart
{
	class HiddenPlayerStartBehaviour : InGamePlayerStartBehaviour
	{
        public HiddenPlayerStartBehaviour()
            : base(StartOfGameEnum.DoNothing, false)
		{

        }

        public override void Start(Player player)
        {
        }
    }
}
