/*
 * Maps handset keys to the byte codes the device uses; the codes follow the device's numbering,
 * not alphabetical order.
 */
namespace MILATOR.Response.Wordpad.Interface
{
	/// <summary>
	///     Summary description for WordpadKeys.
	/// </summary>
	public enum KeyEnum : byte
	{
		/// <summary>
		/// None and Any share 0x00, so a zero byte matches both names and either may appear when
		/// the value is printed.
		/// </summary>
		None = 0x00,
        Any = 0x00,

		Invalid = 0x28,				// Virtual Input key only

		LeftSpecial = 0x20,
		RightSpecial = 0x23,

		Up = 0x0D,
		Down = 0x0B,
		Left = 0x13,
		Right = 0x03,

        Return = 0x05,
        Delete = 0x06,

		Q = 0x01,
		W = 0x09,
		E = 0x11,
		R = 0x19,
		T = 0x21,
		Y = 0x27,
		U = 0x1F,
		I = 0x17,
		O = 0x0F,
		P = 0x07,

		A = 0x02,
		S = 0x0A,
		D = 0x12,
		F = 0x1A,
		G = 0x22,
		H = 0x26,
		J = 0x1E,
		K = 0x16,
		L = 0x0E,

		Z = 0x0C,
		X = 0x14,
		C = 0x1C,
		V = 0x24,
		B = 0x25,
		N = 0x1D,
		M = 0x15,

		TODO = 0x16,
	}
}
