/*
 * Callback for one player's result: the object and its pin point answer.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response
{
	internal delegate void LabelForEachResult (Player p, ObjectData obj, PinPoint answer);
}
