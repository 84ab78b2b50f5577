#if( GAME_VARIANT_INSTANT )
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.ZoneMap;
#else
#endif
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Poll;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class GraphZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        public void Build()
        {
            int count = 0;

            foreach (BarGraphLabelData label in Game.ViewModel.Labels)
            {
                if (label.LabelType == BarGraphLabelTypeEnum.Category)
                {
                    var page = new PollWordpadInterfacePage(label.Text.StripTags());
                    Game.ZoneMap.AddZone(page, Game.ViewModel.Bars[count++]);
                }
            }
            Game.ZoneMap.AddStartZone(new NoPollWordpadInterfacePage());

        }
    }
}
