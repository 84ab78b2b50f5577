/*
 * Menu entry with a function key, a name and an enabled flag.
 */
namespace MILATOR.Wordwall.Core.Menu
{
	public interface IMenuCommand
	{
		int FunctionKey { get; }
		string Name { get; }

		bool IsEnabled { get; }
	}
}
