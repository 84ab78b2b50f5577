/*
 * Byte-valued display settings: colours, colour motion, text alignment, font size and list style.
 */
namespace MILATOR.Response.Wordpad.Interface
{
    /// <summary>
    /// Colours fit in the low four bits; WordpadString.AppendColourCode sets bit 4 on top to form
    /// the colour byte.
    /// </summary>
    public enum ColourEnum : byte
	{
		DarkGrey = 0x00,
		Grey = 0x01,
		White = 0x02,
		BrightWhite = 0x03,
		DarkYellow = 0x04,
		Yellow = 0x05,
		BrightYellow = 0x06,
		VeryDarkBlue = 0x07,
		DarkBlue = 0x08,
		Blue = 0x09,
		BrightBlue = 0x0A,
		DarkRed = 0x0B,
		Red = 0x0C,
		DarkGreen = 0x0D,
		Green = 0x0E,
		Black = 0x0F,

		/// <summary>
		/// Default equals White, so passing White to the WordpadString constructor writes no colour
		/// byte.
		/// </summary>
		Default = White,
	}

	public enum MotionColourEnum : byte
	{
		Fade = 0x00,
		Flash = 0x01,
		Pulse = 0x02
	}

	public enum TextAlignEnum : byte
	{
		Left = 0x00,
		Center = 0x01,
		Right = 0x02
	}

	/// <summary>
	/// Sizes use only the top two bits, from 0x00 to 0xC0 in steps of 0x40.
	/// </summary>
	public enum FontSizeEnum : byte
	{
		Small = 0x00,
		Medium = 0x40,
		Large = 0x80,
		Huge = 0xC0,
	}

	public enum ListEnum : byte
	{
		Simple = 0x00,
		Selectable = 0x01,
		CheckBoxes = 0x02
	}
}
