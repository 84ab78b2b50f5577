#if( GAME_VARIANT_INSTANT )
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.ZoneMap;
#else
#endif
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.JoypadAnswer;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class JoypadAnswerZoneMapBehaviour : TileGridZoneMapBehaviour
    {
        public JoypadAnswerZoneMapBehaviour() :
            base(typeof(JoypadAnswerWordpadInterfacePage), 4)
        {
        }

        public override void Build()
        {
            base.Build();

            Game.ZoneMap.AddCorrectZone(new TickGraphicWordpadInterfacePage());
            Game.ZoneMap.AddIncorrectZone(new CrossGraphicWordpadInterfacePage());
            Game.ZoneMap.AddTakenZone(new BlockGraphicWordpadInterfacePage());
            Game.ZoneMap.AddGameOverZone(new GameOverWordpadInterfacePage());
        }
    }
}
