/*
 * Builds the registration zones of the wordpad zone map from the register's name-entry mode and
 * two constructor flags. A kick zone and a paused zone are added in every supported mode. The
 * lobby and start zones depend on the mode and on includeStartButton. A progress zone is added
 * when enableProgressScreen is set or when fonts are required.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Response.Wordpad.Interface.Pages.Registration;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Registration;
using MILATOR.Response.Wordpad.Interface.Pages;
using MILATOR.Response.Wordpad.Interface.Font;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class RegistrationZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        #region fields

        private bool enableProgressScreen;
        private bool includeStartButton;

        #endregion

        public RegistrationZoneMapBehaviour(bool includeStartButton, bool enableProgressScreen)
        {
            this.includeStartButton = includeStartButton;
            this.enableProgressScreen = enableProgressScreen;
        }

        #region IZoneMapBehaviour Members

        public void Build()
        {
            Game.ZoneMap.AddKickZone(new KickWordpadInterfacePage(), null);
            // Any mode other than Text, Pick or Anon throws NotImplementedException, after the
            // kick zone has already been added.
            switch(Game.Register.NameEntryMode)
            {
                case Webgames.Shared.NameModeEnum.Text:
                    // With a start button the name page is an ordinary lobby zone; without one it
                    // is added through AddStartLobbyZone instead.
                    if (includeStartButton)
                    {
                        Game.ZoneMap.AddLobbyZone(new NameEntryWordpadInterfacePage(true), null);
                    }
                    else
                    {
                        Game.ZoneMap.AddStartLobbyZone(new NameEntryWordpadInterfacePage(false), null);
                    }
                    break;
                case Webgames.Shared.NameModeEnum.Pick:
                    var searchZone = Game.ZoneMap.AddLobbyZone(new SearchNameWordpadInterfacePage(SearchModeEnum.SearchByName, Game.Register.AreIdentityIdsNumeric), null);
                    var pickZone = Game.ZoneMap.AddLobbyZone(new PickNameWordpadInterfacePage(), null);
                    // The search and pick pages are linked so that next and previous move between
                    // them. The picked-name start zone is added only when there is no start
                    // button.
                    Game.ZoneMap.LinkZonesByNextPrevious(searchZone, pickZone);

                    if (!includeStartButton)
                    {
                        Game.ZoneMap.AddStartZone(new NamePickedWordpadInterfacePage(), null);
                    }
                    break;
                case Webgames.Shared.NameModeEnum.Anon:
                    // Anonymous entry with a start button adds no lobby or start zone here.
                    if (!includeStartButton)
                    {
                        Game.ZoneMap.AddStartLobbyZone(new JustChipWordpadInterfacePage(), null);
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }

            Game.ZoneMap.AddPausedZone(new JustChipWordpadInterfacePage(), null);

            // Fonts count as required only outside Anon mode, and only when
            // FontHelper.IsExtendedAllowed is true.
            var requireFontDownload = (Game.Register.NameEntryMode != Webgames.Shared.NameModeEnum.Anon)
                && FontHelper.IsExtendedAllowed;
            if (enableProgressScreen || requireFontDownload)
            {
                Game.ZoneMap.AddProgressZone(new ProgressWordpadInterfacePage(), null);
            }
        }

        #endregion
    }
}
