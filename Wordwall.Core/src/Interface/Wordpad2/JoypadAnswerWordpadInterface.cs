/*
 * Builds the units shared by all pages of the joypad answer interface. Pages in the JoypadAnswer
 * folder look these units up by type with FindPageIndependentUnit and name them in
 * ListRequiredInterfaceUnits. The main page uses the grid cursors and the dashboard, plus one of
 * the submit, tick, cross or block units depending on its version. The cross and block pages blink
 * the graphic of their unit, and the game over page names the game over unit. Every grid line unit
 * takes the same eight coordinates as the main page's own GridLinesWordpadInterfaceUnit, so
 * editing those constants moves both together.
 */
namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
  using MILATOR.Response.Wordpad.Interface.Units;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.JoypadAnswer;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer;
  using MILATOR.Wordwall.Localization;

  /// <summary>
  /// A frame class to manage the Joypad Answer Wordpad interface
  /// </summary>
  public class JoypadAnswerWordpadInterface : WordwallWordpadInterface
  {
    /// <summary>
    /// Each unit that a JoypadAnswer page casts from FindPageIndependentUnit, or lists in
    /// ListRequiredInterfaceUnits, is added here; removing one leaves that page without the unit it
    /// expects to find.
    /// </summary>
    protected override void CreatePageIndependentInterfaceUnits()
    {
      AddPageIndependentUnit(new GridCursorsWordpadInterfaceUnit(true));
      // The dashboard starts with the submit label and its two key statuses set to Visible then
      // Hidden; on any version other than Ready, the main page hides the left side again through
      // EditDashboardHelper.AddChangeLeftVisible during its redraw.
      AddPageIndependentUnit(new DashboardWordpadInterfaceUnit(Resources.WordpadHandsetSubmit, null, null, true, false, false, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible, DashboardWordpadInterfaceUnit.KeyStatusEnum.Hidden));
      AddPageIndependentUnit(new Units.PowerOff.JustChipWordpadInterfaceUnit());
      AddPageIndependentUnit(new CrossGraphicWordpadInterfaceUnit());
      AddPageIndependentUnit(new TickGraphicWordpadInterfaceUnit());
      AddPageIndependentUnit(new BlockGraphicWordpadInterfaceUnit());
      AddPageIndependentUnit(new GridSubmitWordpadInterfaceUnit());
      AddPageIndependentUnit(new GameOverWordpadInterfaceUnit());
      // The eight values are the page constants, X 0, 20, 140, 159 and Y 0, 20, 88, 108. The inner
      // pair bounds the 120 by 68 area (20,20 to 140,88) that the main page gives its
      // GridContentWordpadInterfaceUnit, leaving bands between the outer and inner values for the
      // lines.
      AddPageIndependentUnit(new GridLinesCenterWordpadInterfaceUnit(JoypadAnswerWordpadInterfacePage.GridX1, JoypadAnswerWordpadInterfacePage.GridY1, JoypadAnswerWordpadInterfacePage.GridX2, JoypadAnswerWordpadInterfacePage.GridY2, JoypadAnswerWordpadInterfacePage.GridX3, JoypadAnswerWordpadInterfacePage.GridY3, JoypadAnswerWordpadInterfacePage.GridX4, JoypadAnswerWordpadInterfacePage.GridY4));
      AddPageIndependentUnit(new GridLinesTopWordpadInterfaceUnit(JoypadAnswerWordpadInterfacePage.GridX1, JoypadAnswerWordpadInterfacePage.GridY1, JoypadAnswerWordpadInterfacePage.GridX2, JoypadAnswerWordpadInterfacePage.GridY2, JoypadAnswerWordpadInterfacePage.GridX3, JoypadAnswerWordpadInterfacePage.GridY3, JoypadAnswerWordpadInterfacePage.GridX4, JoypadAnswerWordpadInterfacePage.GridY4));
      AddPageIndependentUnit(new GridLinesBottomWordpadInterfaceUnit(JoypadAnswerWordpadInterfacePage.GridX1, JoypadAnswerWordpadInterfacePage.GridY1, JoypadAnswerWordpadInterfacePage.GridX2, JoypadAnswerWordpadInterfacePage.GridY2, JoypadAnswerWordpadInterfacePage.GridX3, JoypadAnswerWordpadInterfacePage.GridY3, JoypadAnswerWordpadInterfacePage.GridX4, JoypadAnswerWordpadInterfacePage.GridY4));
      AddPageIndependentUnit(new GridLinesLeftWordpadInterfaceUnit(JoypadAnswerWordpadInterfacePage.GridX1, JoypadAnswerWordpadInterfacePage.GridY1, JoypadAnswerWordpadInterfacePage.GridX2, JoypadAnswerWordpadInterfacePage.GridY2, JoypadAnswerWordpadInterfacePage.GridX3, JoypadAnswerWordpadInterfacePage.GridY3, JoypadAnswerWordpadInterfacePage.GridX4, JoypadAnswerWordpadInterfacePage.GridY4));
      AddPageIndependentUnit(new GridLinesRightWordpadInterfaceUnit(JoypadAnswerWordpadInterfacePage.GridX1, JoypadAnswerWordpadInterfacePage.GridY1, JoypadAnswerWordpadInterfacePage.GridX2, JoypadAnswerWordpadInterfacePage.GridY2, JoypadAnswerWordpadInterfacePage.GridX3, JoypadAnswerWordpadInterfacePage.GridY3, JoypadAnswerWordpadInterfacePage.GridX4, JoypadAnswerWordpadInterfacePage.GridY4));
      // The four corner units get the same coordinates; the main page treats a diagonal as linked
      // when either turn order is linked, for example Up then Left or Left then Up.
      AddPageIndependentUnit(new GridLinesTopLeftWordpadInterfaceUnit(JoypadAnswerWordpadInterfacePage.GridX1, JoypadAnswerWordpadInterfacePage.GridY1, JoypadAnswerWordpadInterfacePage.GridX2, JoypadAnswerWordpadInterfacePage.GridY2, JoypadAnswerWordpadInterfacePage.GridX3, JoypadAnswerWordpadInterfacePage.GridY3, JoypadAnswerWordpadInterfacePage.GridX4, JoypadAnswerWordpadInterfacePage.GridY4));
      AddPageIndependentUnit(new GridLinesBottomLeftWordpadInterfaceUnit(JoypadAnswerWordpadInterfacePage.GridX1, JoypadAnswerWordpadInterfacePage.GridY1, JoypadAnswerWordpadInterfacePage.GridX2, JoypadAnswerWordpadInterfacePage.GridY2, JoypadAnswerWordpadInterfacePage.GridX3, JoypadAnswerWordpadInterfacePage.GridY3, JoypadAnswerWordpadInterfacePage.GridX4, JoypadAnswerWordpadInterfacePage.GridY4));
      AddPageIndependentUnit(new GridLinesTopRightWordpadInterfaceUnit(JoypadAnswerWordpadInterfacePage.GridX1, JoypadAnswerWordpadInterfacePage.GridY1, JoypadAnswerWordpadInterfacePage.GridX2, JoypadAnswerWordpadInterfacePage.GridY2, JoypadAnswerWordpadInterfacePage.GridX3, JoypadAnswerWordpadInterfacePage.GridY3, JoypadAnswerWordpadInterfacePage.GridX4, JoypadAnswerWordpadInterfacePage.GridY4));
      AddPageIndependentUnit(new GridLinesBottomRightWordpadInterfaceUnit(JoypadAnswerWordpadInterfacePage.GridX1, JoypadAnswerWordpadInterfacePage.GridY1, JoypadAnswerWordpadInterfacePage.GridX2, JoypadAnswerWordpadInterfacePage.GridY2, JoypadAnswerWordpadInterfacePage.GridX3, JoypadAnswerWordpadInterfacePage.GridY3, JoypadAnswerWordpadInterfacePage.GridX4, JoypadAnswerWordpadInterfacePage.GridY4));
    }
  }
}
