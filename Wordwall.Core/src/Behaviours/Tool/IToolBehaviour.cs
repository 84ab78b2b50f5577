/*
 * A tool that can be run and exposes its menu command.
 */
using MILATOR.Wordwall.Core.Menu;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
	internal interface IToolBehaviour : IBehaviour
	{
		void Run();
		MenuCommand MenuCommand { get; }
	}
}
