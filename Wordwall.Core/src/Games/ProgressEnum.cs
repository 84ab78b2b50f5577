/*
 * Game progress stages, declared from PreIntro through Play to Exiting.
 */
namespace MILATOR.Wordwall.Core.Games
{
	public enum ProgressEnum
	{
		PreIntro,
		Intro,
		Play,
		GameOver,
		PostGameOver,
		Exiting,
	}
}
