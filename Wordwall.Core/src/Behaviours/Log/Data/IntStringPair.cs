/*
 * Pairs an integer with a string in two settable properties.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Log.Data
{
	public class IntStringPair
	{
		public IntStringPair(int i, string s)
		{
			Integer = i;
			String = s;
		}

		public int Integer { get; set; }

		public string String { get; set; }
	}
}
