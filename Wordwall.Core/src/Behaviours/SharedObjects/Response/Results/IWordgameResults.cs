/*
 * Records player selections, each call returning an int, and reads back per-player points and
 * lists of selections.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Results
{
	internal interface IWordgameResults
	{
		int GetPlayersPoints (Player player);
		int SetSelection (Player player, ObjectData obj);

		List<ObjectData> GetSelections (Player player);
	}
}
