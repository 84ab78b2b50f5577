/*
 * After a hard restart, either create a new log or continue the old one.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Log
{
	internal enum PostHardRestartEnum
	{
		CreateNewLog,
		ContinueOldLog,
	}
}
