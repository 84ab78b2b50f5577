/*
 * Player type with nothing added, used for feed authors.
 */
using MILATOR.Response.Core;

namespace MILATOR.Response.Webgame.Game
{
	public class WebfeedPlayer : Player
	{	
		public WebfeedPlayer()
		{
		}
	}
}
