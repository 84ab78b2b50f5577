/*
 * Start hooks: one for the start of the game, one per player, and one per player at a given
 * object.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart
{
	internal interface IPlayerStartBehaviour : IBehaviour
	{
		void StartOfGame();
		void Start (Player player);
		void StartAt (Player player, ObjectData startObject);
	}
}
