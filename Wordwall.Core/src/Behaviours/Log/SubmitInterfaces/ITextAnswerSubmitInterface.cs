/*
 * Submits a player's text answer for a tile, together with whether that answer was marked correct
 * or incorrect.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces
{
	internal enum MarkedAsEnum
	{
		Correct,
		Incorrect,
	}

	internal interface ITextAnswerSubmitInterface
	{
		void SubmitTextAnswer (Player player, string actualAnswerGiven, TileData tile, MarkedAsEnum markedAs);
	}
}
