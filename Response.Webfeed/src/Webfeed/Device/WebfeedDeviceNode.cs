/*
 * Device node for one feed author; WebfeedPlayer reads null when Player holds another type.
 */
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Response.Webfeed.Device
{
	public class WebfeedDeviceNode : DeviceNode
	{
		public WebfeedDeviceNode(string author)
		{
			Author = author;
		}

		public WebfeedPlayer WebfeedPlayer
		{
			get { return (Player as WebfeedPlayer); }
			set { Player = value; }
		}

		public string Author { get; private set; }
	}
}
