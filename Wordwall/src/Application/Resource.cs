using System;
using System.Windows.Media.Imaging;
using System.IO;

using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Registers;

namespace MILATOR.Wordwall.Application
{
	/// <summary>
	/// This represents a reference to an object in the application, specifically so that
	/// it can be drag and dropped from one location to another.
	/// </summary>
	public abstract class Resource : IResource
	{
		#region Properties...

		public abstract BitmapSource ThumbnailBitmapSource
		{
			get;
		}

		public int Index
		{
			get;
			set;
		}

		public object DragSource
		{
			get;
			set;
		}

		public abstract String Description
		{
			get;
		}

		#endregion

		#region Public...

		public abstract void CopyTo(Stream stream);
		public abstract IResource Clone();

		#endregion
	}
}
