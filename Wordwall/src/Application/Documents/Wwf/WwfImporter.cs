using System.IO;
using System.Text;

namespace MILATOR.Wordwall.Application.Documents.Wwf
{
	/// <summary>
	/// Opens a legacy .wwf file for DocumentManager. The file starts with its header text
	/// (WwfDocument.VersionText: "WORDWALLDATA005" to "WORDWALLDATA011", or "WWF009"). How the
	/// walls, tiles, questions and images follow the header is not known, so every file is
	/// refused after its header has been checked, and DocumentManager reports it as unreadable.
	/// </summary>
	public static class WwfImporter
	{
		/// <summary>
		/// The longest header text, "WORDWALLDATA011".
		/// </summary>
		private const int MaxHeaderLength = 15;

		/// <summary>
		/// The document made by the last successful Open; null after a failed one.
		/// </summary>
		public static WordwallDocument TheDocument { get; private set; }

		public static bool Open(string file)
		{
			TheDocument = null;
			WwfDocument header = ReadHeader(file);
			if (header == null || header.Version == 0)
			{
				return false;
			}

			// The body layout is unknown (see the class comment), so no document is built.
			return false;
		}

		/// <summary>
		/// Reads the header text at the start of the file. Null when the file cannot be read.
		/// </summary>
		private static WwfDocument ReadHeader(string file)
		{
			byte[] start = new byte[MaxHeaderLength];
			int count;
			try
			{
				using (FileStream stream = File.OpenRead(file))
				{
					count = stream.Read(start, 0, start.Length);
				}
			}
			catch (IOException)
			{
				return null;
			}
			catch (System.UnauthorizedAccessException)
			{
				return null;
			}

			string text = Encoding.ASCII.GetString(start, 0, count);
			var document = new WwfDocument();
			// "WWF009" is shorter than the other headers, so it is matched on its own length.
			document.VersionText = text.StartsWith("WWF009") ? "WWF009" : text;
			return document;
		}
	}
}
