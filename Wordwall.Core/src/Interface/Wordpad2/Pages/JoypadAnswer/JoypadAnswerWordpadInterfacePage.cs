namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.JoypadAnswer
{
  using System;
  using System.Collections.Generic;
  using MILATOR.Response.Wordpad.Game;
  using MILATOR.Response.Wordpad.Interface;
  using MILATOR.Response.Wordpad.Interface.Pages;
  using MILATOR.Response.Wordpad.Interface.Units;
  using MILATOR.Wordwall.Core.Games;
  using MILATOR.Wordwall.Core.Interface.Wordpad2;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer;
  using MILATOR.Wordwall.Core.ObjectDatas.Tile;
  using MILATOR.Wordwall.Toolbox.Xml;

  /// <summary>
  /// This is the main page where the user will select their desired response.
  /// </summary>
  public class JoypadAnswerWordpadInterfacePage : WordwallWordpadInterfacePage
  {
    public override bool IsPackagingEnabled { get { return true; } }

    /// <summary>
    /// Grid coordinates on a screen 160 pixels wide. X runs over 0, 20, 140 and 159, and Y over 0,
    /// 20, 88 and 108. The content cell lies between X 20 and 140 and between Y 20 and 88, with
    /// borders outside it.
    /// </summary>
    public const int GridX1 = 0;
    public const int GridX2 = 20;
    public const int GridX3 = 140;
    public const int GridX4 = 159;
    public const int GridY1 = 0;
    public const int GridY2 = 20;
    public const int GridY3 = 88;
    public const int GridY4 = 108;

    private GridContentWordpadInterfaceUnit gridContent;

    private Zone zone; //control the links
    private TileData tile; //the text to display (also used to determine if the text is numeric)

    private bool isTextboxNumber;

    private VersionEnum pageVersion;

    /// <summary>
    /// A single shared random generator, so that instances created close together do not share a
    /// seed.
    /// </summary>
    private static System.Random r = new Random();

    /// <summary>
    /// The integer pageVersion in the constructor is cast straight to this enum, so 0 means Ready,
    /// 1 Correct, 2 Incorrect and 3 Taken.
    /// </summary>
    private enum VersionEnum
    {
      Ready,
      Correct,
      Incorrect,
      Taken
    }

    public JoypadAnswerWordpadInterfacePage(TileData tile, Zone zone, int pageVersion)
    {
      this.zone = zone;
      this.tile = tile;
      this.pageVersion = (VersionEnum)pageVersion;

      // The secondary text counts as numeric unless it contains a letter once tags are stripped.
      // When SecondaryText is null the flag stays false.
      if (this.tile.SecondaryText != null)
      {
        this.isTextboxNumber = true;
        string tempString = this.tile.SecondaryText.StripTags();
        foreach (char c in tempString)
        {
          if (char.IsLetter(c) && c != ' ')
          {
            this.isTextboxNumber = false;
          }
        }
      }
    }

    /// <summary>
    /// Called to build the units within a given page
    /// </summary>
    public override void AddPageDependentUnits()
    {
      // Only the Ready version draws the tile content. The other versions show grid lines over the
      // shared tick, cross or block graphic.
      if (this.pageVersion == VersionEnum.Ready)
      {
        this.AddDependentUnit(this.gridContent = new GridContentWordpadInterfaceUnit(this.tile.PrimaryText, this.tile.PrimaryImage, this.tile.PrimaryWp2Image, null, GridX2, GridY2, GridX3, GridY3, true, this.isTextboxNumber, true));
      }
      // Each diagonal counts as linked if either two-step path reaches it. For example, North then
      // West or West then North both mark the top-left corner.
      this.AddDependentUnit(new GridLinesWordpadInterfaceUnit(
        this.zone.IsLinkedZone(ZoneLinkEnum.Left),
        this.zone.IsLinkedZone(ZoneLinkEnum.Up),
        this.zone.IsLinkedZone(ZoneLinkEnum.Right),
        this.zone.IsLinkedZone(ZoneLinkEnum.Down),
        this.zone.IsLinkedZone(ZoneLinkEnum.Up, ZoneLinkEnum.Left) || this.zone.IsLinkedZone(ZoneLinkEnum.Left, ZoneLinkEnum.Up),
        this.zone.IsLinkedZone(ZoneLinkEnum.Up, ZoneLinkEnum.Right) || this.zone.IsLinkedZone(ZoneLinkEnum.Right, ZoneLinkEnum.Up),
        this.zone.IsLinkedZone(ZoneLinkEnum.Left, ZoneLinkEnum.Down) || this.zone.IsLinkedZone(ZoneLinkEnum.Down, ZoneLinkEnum.Left),
        this.zone.IsLinkedZone(ZoneLinkEnum.Down, ZoneLinkEnum.Right) || this.zone.IsLinkedZone(ZoneLinkEnum.Right, ZoneLinkEnum.Down),
        GridX1,
        GridY1,
        GridX2,
        GridY2,
        GridX3,
        GridY3,
        GridX4,
        GridY4));
    }

    protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
    {
      //get the cursors to highlight the correct directions
      GridCursorsWordpadInterfaceUnit cursors = (GridCursorsWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(GridCursorsWordpadInterfaceUnit));
      // Each cursor is hidden when the zone has no link that way, so only directions the player
      // can move remain visible.
      if (!this.zone.IsLinkedZone(ZoneLinkEnum.Up))
      {
        paintStream.AddChangeVisibility(cursors.UpCursor, false, false);
      }
      if (!this.zone.IsLinkedZone(ZoneLinkEnum.Down))
      {
        paintStream.AddChangeVisibility(cursors.DownCursor, false, false);
      }
      if (!this.zone.IsLinkedZone(ZoneLinkEnum.Left))
      {
        paintStream.AddChangeVisibility(cursors.LeftCursor, false, false);
      }
      if (!this.zone.IsLinkedZone(ZoneLinkEnum.Right))
      {
        paintStream.AddChangeVisibility(cursors.RightCursor, false, false);
      }

      DashboardWordpadInterfaceUnit dashboard = (DashboardWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(DashboardWordpadInterfaceUnit));
      EditDashboardHelper.AddPlayerChip(paintStream, dashboard, player);
      // The Submit key is hidden on every version except Ready.
      if (this.pageVersion != VersionEnum.Ready)
      {
        EditDashboardHelper.AddChangeLeftVisible(paintStream, dashboard, false, false);
      }

      paintStream.AddRedraw();
    }

    /// <summary>
    /// Overridden from <see cref="WordwallWordpadInterfacePage" />
    /// </summary>
    /// <returns>
    /// An array of specific <see cref="Type" /> to the units this page expects to find
    /// </returns>
    protected override Type[] ListRequiredInterfaceUnits()
    {
      List<Type> typeList = new List<Type>();
      typeList.Add(typeof(GridCursorsWordpadInterfaceUnit));
      typeList.Add(typeof(DashboardWordpadInterfaceUnit));

      //add a grid submit unit so we can post response
      switch (this.pageVersion)
      {
        case VersionEnum.Ready:
          typeList.Add(typeof(GridSubmitWordpadInterfaceUnit));
          break;
        case VersionEnum.Correct:
          typeList.Add(typeof(TickGraphicWordpadInterfaceUnit));
          break;
        case VersionEnum.Incorrect:
          typeList.Add(typeof(CrossGraphicWordpadInterfaceUnit));
          break;
        case VersionEnum.Taken:
          typeList.Add(typeof(BlockGraphicWordpadInterfaceUnit));
          break;
      }

      return typeList.ToArray();
    }

    // if key pressed is on direction pad, we are always cursoring
    /// <summary>
    /// Process a handset key press
    /// </summary>
    /// <param name="game">The <see cref="IWordpadGame"/> managing this wordpad device</param>
    /// <param name="node">Which wordpad device received the submission</param>
    /// <param name="key">Which <see cref="KeyEnum" /> was pressed</param>
    public override void ProcessKeyPress(IWordpadGame game, Response.Wordpad.Device.WordpadDeviceNode node, KeyEnum key)
    {
      // Only direction keys are handled. The base handler is not called, so all other keys are
      // ignored on this page.
      switch (key)
      {
        case KeyEnum.Up:
          (game as IWordwallWordpadGame).OnPlayerCommandNavigate(node.WordpadPlayer, NavigateEnum.Up);
          break;
        case KeyEnum.Down:
          (game as IWordwallWordpadGame).OnPlayerCommandNavigate(node.WordpadPlayer, NavigateEnum.Down);
          break;
        case KeyEnum.Left:
          (game as IWordwallWordpadGame).OnPlayerCommandNavigate(node.WordpadPlayer, NavigateEnum.Left);
          break;
        case KeyEnum.Right:
          (game as IWordwallWordpadGame).OnPlayerCommandNavigate(node.WordpadPlayer, NavigateEnum.Right);
          break;
      }
    }

    /// <summary>
    /// Overridden from <see cref="WordwallWordpadInterfacePage.ProcessTextSubmit"/>
    /// </summary>
    /// <param name="game">The <see cref="IWordpadGame"/> managing this wordpad device</param>
    /// <param name="node">Which wordpad device received the submission</param>
    /// <param name="text">What text was submitted</param>
    /// <param name="sourceSpriteId">Where the text came from</param>
    public override void ProcessTextSubmit(IWordpadGame game, Response.Wordpad.Device.WordpadDeviceNode node, WordpadString text, int sourceSpriteId)
    {
      string txt = text.ToString();
      // Text submitted on any version other than Ready is discarded.
      if (this.pageVersion == VersionEnum.Ready)
      {
        //if this is the ready page, send off the text to the single textbox
        (game as IWordwallWordpadGame).OnPlayerCommandSubmitText(node.WordpadPlayer, txt, this.GetTextboxFieldIndex(sourceSpriteId));
      }
    }
  }
}
