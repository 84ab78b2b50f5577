/*
 * Records each player's selected object and reads it back, with sums per object and over all
 * objects.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
	internal interface ISelectionResults
	{
		void SetSelection (Player player, ObjectData obj);

		ObjectData GetSelection (Player player);
		int GetSum (ObjectData obj);
		int GetTotalSum();
	}
}
