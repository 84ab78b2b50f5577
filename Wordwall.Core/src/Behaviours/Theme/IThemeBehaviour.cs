/*
 * Behaviour that supplies a default theme string.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Theme
{
	internal interface IThemeBehaviour : IBehaviour
	{
		string DefaultTheme { get; }
	}
}
