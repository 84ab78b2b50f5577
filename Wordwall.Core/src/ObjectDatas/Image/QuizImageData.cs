/*
 * Derives from ImageData without adding or overriding any member.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Image
{
	public class QuizImageData : ImageData
	{
	}
}
