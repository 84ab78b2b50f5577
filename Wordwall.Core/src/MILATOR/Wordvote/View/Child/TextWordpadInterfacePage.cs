/*
 * Runs the free-text entry page on a wordpad, with an optional panel of special characters when
 * the font language is the default. AddPageDependentUnits builds the text unit and four paint
 * streams, which two flip-flop units swap between. AddToUpdatePaintStream picks the first or
 * second stream of each flip-flop from the player's SpecialPage, and AddToRedrawPaintStream resets
 * SpecialPage to -1 so a redraw returns to text entry. Typed text arrives through
 * ProcessTextSubmit. A special character is picked by a horizontal then a vertical grid report in
 * ProcessGridPosition and submitted as a one-character string.
 */
namespace MILATOR.Wordvote.View.Child
{
  using System;
  using System.Collections.Generic;
  using MILATOR.Response.Core;
  using MILATOR.Response.Wordpad.Device;
  using MILATOR.Response.Wordpad.Game;
  using MILATOR.Response.Wordpad.Interface;
  using MILATOR.Response.Wordpad.Interface.Font;
  using MILATOR.Response.Wordpad.Interface.Units;
  using MILATOR.Wordwall.Core.Games;
  using MILATOR.Wordwall.Core.Interface.Wordpad2;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Text;
  using MILATOR.Wordwall.Localization;

  public class TextWordpadInterfacePage : WordwallWordpadInterfacePage
  {
    public override bool IsPackagingEnabled { get { return true; } }

    private PaintStream submitBehaviour1;
    private PaintStream submitBehaviour2;
    private PaintStream submitBehaviour3;
    private PaintStream submitBehaviour4;

    private TextWordpadInterfaceUnit textUnit;
    private DashboardWordpadInterfaceUnit dashboardUnit;
    private SpecialWordpadInterfaceUnit specialUnit;
    private FlipFlopSubroutineWordpadInterfaceUnit leftFlipFlopUnit;
    private FlipFlopSubroutineWordpadInterfaceUnit rightFlipFlopUnit;
    /// <summary>
    /// Set again from the font language on every AddPageDependentUnits call. The special unit and
    /// the right flip-flop exist only when it is true, which is why every use of them is guarded by
    /// this flag.
    /// </summary>
    private bool useSpecialCharPages = true;

    private int submissionLimit;
    private int characterLimit;

    /// <summary>
    /// Holds the last horizontal grid position for each device, so several devices picking special
    /// characters do not mix their positions; entries are overwritten but never removed.
    /// </summary>
    private Dictionary<WordpadDeviceNode, int> gridMemory = new Dictionary<WordpadDeviceNode, int>();

    public TextWordpadInterfacePage(int characterLimit, int submissionLimit)
    {
      this.characterLimit = characterLimit;
      this.submissionLimit = submissionLimit;
    }

    public override void AddPageDependentUnits()
    {
      useSpecialCharPages = FontHelper.Language == FontHelper.LanguageEnum.Default;

      //build some page elements
      dashboardUnit = (DashboardWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(DashboardWordpadInterfaceUnit));
      this.AddDependentUnit(textUnit = new TextWordpadInterfaceUnit(characterLimit, submissionLimit));

      //create behaviours

      //left1: text entry
      submitBehaviour1 = new PaintStream("left mode1");
      submitBehaviour1.AddTextboxCondition(textUnit.TextBox, true);
      submitBehaviour1.AddEditLock(true, false, false);
      submitBehaviour1.AddMotionClear();
      submitBehaviour1.AddChangeVisibility(textUnit.TextCursor, false, true);
      submitBehaviour1.AddTextboxReturnAll();
      submitBehaviour1.AddChangeColour(textUnit.TextBox, ColourEnum.Red);
      submitBehaviour1.AddUpdate(textUnit.TextBox);

      //left2: text submit
      submitBehaviour2 = new PaintStream("left mode 2");
      // This stream serves the left key in its second mode: a grid report, then the Submit and
      // Special labels again, undoing the Select and Back labels set by the right key's first
      // stream.
      submitBehaviour2.AddGridReport();
      EditDashboardHelper.AddChangeLeftText(submitBehaviour2, dashboardUnit, Resources.WordpadHandsetSubmit);
      if (useSpecialCharPages)
      {
        EditDashboardHelper.AddChangeRightText(submitBehaviour2, dashboardUnit, Resources.WordpadHandsetSpecial);
      }
      else
      {
        // Without special pages, the right key is hidden on the dashboard's own first broadcast
        // stream and its third broadcast is emptied, rather than changing submitBehaviour2.
        EditDashboardHelper.AddChangeRightVisible(dashboardUnit.GetBroadcasts()[0], dashboardUnit, false, false);
        dashboardUnit.GetBroadcasts()[2].Clear();
      }

      if (useSpecialCharPages)
      {
        //right1: open special characters
        submitBehaviour3 = new PaintStream("right mode 1");
        // Both right-key streams emulate RightSpecial, the key that ProcessKeyPress turns into
        // OnWordpadCommandNext; they differ only in the labels they set, Select and Back while the
        // panel is open, Submit and Special after.
        submitBehaviour3.AddKeyEmulate(KeyEnum.RightSpecial);
        EditDashboardHelper.AddChangeLeftText(submitBehaviour3, dashboardUnit, Resources.WordpadHandsetSelect);
        EditDashboardHelper.AddChangeRightText(submitBehaviour3, dashboardUnit, Resources.WordpadHandsetBack);

        //right2: special characters
        submitBehaviour4 = new PaintStream("right mode 2");
        submitBehaviour4.AddKeyEmulate(KeyEnum.RightSpecial);
        EditDashboardHelper.AddChangeLeftText(submitBehaviour4, dashboardUnit, Resources.WordpadHandsetSubmit);
        EditDashboardHelper.AddChangeRightText(submitBehaviour4, dashboardUnit, Resources.WordpadHandsetSpecial);
      }

      //add behaviour flopflip
      this.AddDependentUnit(leftFlipFlopUnit = new FlipFlopSubroutineWordpadInterfaceUnit(submitBehaviour1, submitBehaviour2));

      if (useSpecialCharPages)
      {
        this.AddDependentUnit(rightFlipFlopUnit = new FlipFlopSubroutineWordpadInterfaceUnit(submitBehaviour3, submitBehaviour4, false));

        //add special char panel
        this.AddDependentUnit(specialUnit = new SpecialWordpadInterfaceUnit());
      }
    }

    public override void ProcessKeyPress(IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
    {
      if (useSpecialCharPages && key == KeyEnum.RightSpecial)
      {
        // This is handled before base.ProcessKeyPress, so the game advances and the base class
        // still sees the key.
        game.OnWordpadCommandNext(node.WordpadPlayer);
      }

      base.ProcessKeyPress(game, node, key);
    }

    public override void ProcessTextSubmit(IWordpadGame game, WordpadDeviceNode node, WordpadString textSubmission, int sourceSpriteId)
    {
      string text = textSubmission.ToString();
      // Empty submissions are dropped, unlike the joypad page, which forwards any text on its
      // Ready version.
      if (!string.IsNullOrEmpty(text))
      {
        (game as IWordwallWordpadGame).OnPlayerCommandSubmitText(node.WordpadPlayer, text, base.GetTextboxFieldIndex(sourceSpriteId));
      }
    }

    public override void ProcessGridPage(IWordpadGame game, WordpadDeviceNode node, Response.Wordpad.Interface.Pages.GridPageEnum direction)
    {
      if (useSpecialCharPages)
      {
        switch (direction)
        {
          // Right pages up and Left pages down. Other directions are ignored.
          case Response.Wordpad.Interface.Pages.GridPageEnum.Right:
            (game as IWordwallWordpadGame).OnPlayerCommandPageUp(node.WordpadPlayer);
            break;
          case Response.Wordpad.Interface.Pages.GridPageEnum.Left:
            (game as IWordwallWordpadGame).OnPlayerCommandPageDown(node.WordpadPlayer);
            break;
          default:
            break;
        }
      }
    }

    public override void ProcessGridPosition(IWordpadGame game, WordpadDeviceNode node, int position, bool isVertical)
    {
      if (useSpecialCharPages)
      {
        if (isVertical)
        {
          // A vertical report before any horizontal one for this device is ignored. For example,
          // horizontal 3 then vertical 5 looks up GetCharacter(page, 3, 5); a later vertical 2
          // with no new horizontal report reuses 3.
          if (gridMemory.ContainsKey(node))
          {
            int pageId = (node.Player as WordpadPlayer).SpecialPage;
            char c = SpecialWordpadInterfaceUnit.GetCharacter(pageId, gridMemory[node], position);
            // Characters below space are not submitted, and a picked character always goes to
            // field index 0.
            if (c >= ' ')
            {
              (game as IWordwallWordpadGame).OnPlayerCommandSubmitText(node.WordpadPlayer, c.ToString(), 0);
            }
          }
        }
        else
        {
          gridMemory[node] = position;
        }
      }
    }

    protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
    {
      //we always reset to write text mode when we clear editbox
      player.SpecialPage = -1;

      //non editable elements to be inserted into panel or cleared through patch
      if (textUnit.TextSubmit != null)
      {
        // Shows the player's submit count in large green text. The -1 set just above makes the
        // next update show the text box and the first streams.
        paintStream.AddChangeText(textUnit.TextSubmit, new WordpadString(player.SubmitCount.ToString(), ColourEnum.Green, FontSizeEnum.Large, 160, 1, false));
      }

      paintStream.AddRedraw();
    }

    protected override void AddToUpdatePaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface, object hint)
    {
      if (useSpecialCharPages)
      {
        // A SpecialPage of 0 or more means a special page is open: hide the text unit, show that
        // page and switch both keys to their second stream. Otherwise, restore text entry and the
        // first streams.
        if (player.SpecialPage >= 0)
        {
          //patch in special char panel
          int pageIndex = player.SpecialPage;
          textUnit.SetVisibility(paintStream, false, false);
          specialUnit.ShowPage(paintStream, pageIndex);
          leftFlipFlopUnit.FlipToSecond(paintStream);
          rightFlipFlopUnit.FlipToSecond(paintStream);
        }
        else
        {
          //hide special char panel and get back text entry box
          textUnit.SetVisibility(paintStream, true, false);
          specialUnit.HidePage(paintStream);
          leftFlipFlopUnit.FlipToFirst(paintStream);
          rightFlipFlopUnit.FlipToFirst(paintStream);
        }

        //insert special char if we are returning from special page
        if (player.InsertChar != null)
        {
          paintStream.AddTextboxSet(textUnit.TextBox, true, new WordpadString(player.InsertChar, ColourEnum.Green, FontSizeEnum.Huge, 160, 1, false));
          // Cleared after use so the character is inserted only once, not again on later updates.
          player.InsertChar = null;
        }
      }
      paintStream.AddRedraw();
    }

    protected override Type[] ListRequiredInterfaceUnits()
    {
      // Only the dashboard is listed, because AddPageDependentUnits casts it from
      // FindPageIndependentUnit; the page creates its other units itself.
      return new Type[] { typeof(DashboardWordpadInterfaceUnit) };
    }
  }
}
