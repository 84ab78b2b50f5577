/*
 * Indexed resource that copies itself to a stream and can be cloned.
 */
using System.IO;

namespace MILATOR.Wordwall.Core.ContentDatas
{
	public interface IResource
	{
		int Index { get; set; }

		void CopyTo (Stream stream);
		IResource Clone();
	}
}
