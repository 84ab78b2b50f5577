/*
 * Builds a single paint stream for a multiline text entry box in the lower half of the handset. It
 * adds scroll arrows, a frame, a character counter, a text-mode indicator and, when a limit is
 * given, a submission counter. The resource references it keeps let other code address the
 * textbox, cursor, counters and submit count later.
 */
using System;

using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Response.Wordpad.Interface.Font;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Text
{
  public class HalfTextWordpadInterfaceUnit : WordpadInterfaceUnit
  {
    public ResourceReference TextBox { get; private set; }
    public ResourceReference ScrollBar { get; private set; }
    public ResourceReference TextCursor { get; private set; }

    public ResourceReference TextMode { get; private set; }
    public ResourceReference TextCount { get; private set; }
    public ResourceReference TextSubmit { get; private set; }

    public HalfTextWordpadInterfaceUnit( int maxCharacters, int maxSubmissions )
      : base()
    {
      const int j = 1;

      CreateBroadcasts( j );

      TextBox = this.Textbox( null );
      ScrollBar = this.Sprite( null );
      TextCursor = this.Cursor( null );
			
			// The character limit is capped at 250, so maxCharacters 400 gives 250 while 100 stays
			// 100. The default mode is lower case, using the extended variant when FontHelper
			// allows extended characters. The scroll bar area at x 151-159, y 72-95 lies between
			// the arrows at y 61 and 97.
			Broadcast.AddCreateMultilineTextbox( TextBox, FontSizeEnum.Large, 3, 67, 140, Math.Min(250, maxCharacters), 2, true, true, FontHelper.IsExtendedAllowed, FontHelper.IsExtendedAllowed ? PaintStream.TextboxDefaultEnum.LowerCaseExtended : PaintStream.TextboxDefaultEnum.LowerCase, 151, 72, 159, 95, ColourEnum.DarkBlue, true );
      Broadcast.AddCreateImage( this.Sprite( null ), this.Palette( null ), this.Palette( null ), 151, 61, WordpadInterface.FlatUpCursor, KeyEnum.Up );
      Broadcast.AddCreateImage( this.Sprite( null ), this.Palette( null ), this.Palette( null ), 151, 97, WordpadInterface.FlatDownCursor, KeyEnum.Down );

      Broadcast.AddCreateRectangle( this.Sprite( null ), 0, 61, 150, 45, ColourEnum.DarkBlue, false );

      Broadcast.AddCreateTextCount( TextCount = this.Sprite( null ), 2, 52 );
      Broadcast.AddCreateTextMode( TextMode = this.Sprite( null ), 140, 52 );

      // A zero limit shows no submission counter. Otherwise the counter starts at "0" at x 67,
      // followed by "/ " and the limit at x 77, for example "0 / 5".
      if ( maxSubmissions != 0 )
      {
        Broadcast.AddCreateText( TextSubmit = this.Sprite( null ), new WordpadString( "0", ColourEnum.Black, FontSizeEnum.Medium, 160, 1, false ), 67, 52, false, TextAlignEnum.Left );
        Broadcast.AddCreateText( this.Sprite( null ), new WordpadString( "/ " + maxSubmissions.ToString(), ColourEnum.Black, FontSizeEnum.Medium, 160, 1, false ), 77, 52, false, TextAlignEnum.Left );
      }

			Broadcast.DebugName = "textingUnit";

      base.AddMainEntryCalls();
    }
	}
}
