namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.JoypadAnswer
{
  using System;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer;

  /// <summary>
  /// This temporary page is displayed to inform the player that the game has ended.
  /// </summary>
  internal class GameOverWordpadInterfacePage : WordwallWordpadInterfacePage
  {
    /// <summary>
    /// Called to build the units within a given page
    /// </summary>
    public override void AddPageDependentUnits()
    {
    }

    /// <summary>
    /// Overridden from <see cref="WordwallWordpadInterfacePage" />
    /// </summary>
    /// <returns>
    /// An array of specific <see cref="Type" /> to the units this page expects to find
    /// </returns>
    protected override Type[] ListRequiredInterfaceUnits()
    {
      // The page adds no units of its own and only needs the shared game-over unit to be present.
      return new Type[] { typeof(GameOverWordpadInterfaceUnit) };
    }
  }
}
