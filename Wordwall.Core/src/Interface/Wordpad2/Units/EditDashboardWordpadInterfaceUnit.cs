/*
 * Turns an Edit description into one broadcast of dashboard changes, built through
 * EditDashboardHelper. Null fields are skipped. Text and chip id changes are queued first,
 * followed by left and right visibility, and chip visibility is always set last.
 */
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units
{
    public class EditDashboardWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        /// <summary>
        /// A null text or visibility leaves that part as it is, and ChipColour is used only when
        /// ChipId is set.
        /// </summary>
        public class Edit
        {
            public bool? IsLeftVisible { get; set; }
            public string LeftText { get; set; }
            public bool? IsRightVisible { get; set; }
            public string RightText { get; set; }
            public bool IsChipVisible { get; set; }
            public int? ChipId { get; set; }
            public ColourEnum ChipColour { get; set; }
        }
        public EditDashboardWordpadInterfaceUnit(DashboardWordpadInterfaceUnit dashboardUnit, Edit edit)
        {
            CreateBroadcasts(1);
            if (edit.LeftText != null)
            {
                // The final flag is true only when IsLeftVisible is null, meaning no separate
                // visibility step follows for that side.
                EditDashboardHelper.AddChangeLeftText(Broadcast, dashboardUnit, edit.LeftText, edit.IsLeftVisible == null);
            }
            if (edit.RightText != null)
            {
                EditDashboardHelper.AddChangeRightText(Broadcast, dashboardUnit, edit.RightText, edit.IsRightVisible == null);
            }
            if (edit.ChipId != null)
            {
                EditDashboardHelper.AddChangeChipId(Broadcast, dashboardUnit, edit.ChipId.Value, edit.ChipColour, false);
            }
            if (edit.IsLeftVisible != null)
            {
                EditDashboardHelper.AddChangeLeftVisible(Broadcast, dashboardUnit, edit.IsLeftVisible.Value, true);
            }
            if (edit.IsRightVisible != null)
            {
                EditDashboardHelper.AddChangeRightVisible(Broadcast, dashboardUnit, edit.IsRightVisible.Value, true);
            }
            // IsChipVisible is not nullable, so every edit sets chip visibility, with false when
            // it was not assigned.
            EditDashboardHelper.AddChangeChipVisible(Broadcast, dashboardUnit, edit.IsChipVisible, true);
            AddMainEntryCall(0);
        }
    }
}
