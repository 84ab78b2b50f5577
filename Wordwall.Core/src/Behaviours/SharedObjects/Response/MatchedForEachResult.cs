/*
 * Callback for one player's result: the object and an integer answer.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response
{
	internal delegate void MatchedForEachResult (Player p, ObjectData obj, int answer);
}
