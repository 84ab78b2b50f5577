/*
 * Page whose only content is a kick unit, added as its one dependent unit. It lists no required
 * page-independent units.
 */
using System;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Pages;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages
{
    public class KickWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        /// <summary>
        /// Implements AddPageDependentUnits().
        /// </summary>
        public override void AddPageDependentUnits()
        {
            this.AddDependentUnit(new KickWordpadInterfaceUnit());
        }

        /// <summary>
        /// Implements ListRequiredInterfaceUnits().
        /// </summary>
        protected override Type[] ListRequiredInterfaceUnits()
        {
            // Returns null rather than an empty array when no shared units are needed.
            return null;
        }
    }
}
