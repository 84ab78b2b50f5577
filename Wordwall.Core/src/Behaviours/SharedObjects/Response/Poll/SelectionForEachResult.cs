/*
 * Callback receiving one player and the object that player selected.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
	internal delegate void SelectionForEachResult (Player p, ObjectData obj);
}
