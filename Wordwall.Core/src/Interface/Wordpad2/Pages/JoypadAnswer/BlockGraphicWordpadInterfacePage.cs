namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.JoypadAnswer
{
  using System;
  using MILATOR.Response.Wordpad.Interface.Units;
  using MILATOR.Wordwall.Core.Games;
  using MILATOR.Wordwall.Core.Interface.Wordpad2;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer;

  /// <summary>
  /// This is a temporary page displayed to inform the player that someone else has chosen that answer.
  /// </summary>
  internal class BlockGraphicWordpadInterfacePage : WordwallWordpadInterfacePage
  {
    /// <summary>
    /// Called to build the units within a given page
    /// </summary>
    public override void AddPageDependentUnits()
    {
      // A BlockGraphicWordpadInterfaceUnit must be registered on the interface, because the cast
      // would fail if the unit were missing.
      BlockGraphicWordpadInterfaceUnit graphicUnit = (BlockGraphicWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(BlockGraphicWordpadInterfaceUnit));
      // The block graphic blinks with the value 12 passed to the animation unit.
      this.AddDependentUnit(new BlinkAnimationWordpadInterfaceUnit(graphicUnit.Block, 12));
    }

    /// <summary>
    /// Overridden from <see cref="WordwallWordpadInterfacePage" />
    /// </summary>
    /// <returns>
    /// An array of specific <see cref="Type" /> to the units this page expects to find
    /// </returns>
    protected override Type[] ListRequiredInterfaceUnits()
    {
      return new Type[] { typeof(BlockGraphicWordpadInterfaceUnit) };
    }

    /// <summary>
    /// Called when an app report operation is received
    /// </summary>
    /// <param name="game">The <see cref="IWordpadGame"/> managing this wordpad device</param>
    /// <param name="node">Where the response came from</param>
    /// <param name="index">App report index used by AppReport</param>
    public override void ProcessAppReport(Response.Wordpad.Game.IWordpadGame game, Response.Wordpad.Device.WordpadDeviceNode node, int index)
    {
      // App report index 1 advances the game past this temporary page. All indexes are still
      // passed to the base handler.
      if (index == 1)
      {
        game.OnWordpadCommandNext(node.WordpadPlayer);
      }
      base.ProcessAppReport(game, node, index);
    }
  }
}
