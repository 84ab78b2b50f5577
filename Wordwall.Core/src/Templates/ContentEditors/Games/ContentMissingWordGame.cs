using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Games.MissingWord;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors.Games
{
	/// <summary>
	/// MissingWordGame for an authored template, i.e 'REAL ONE'
	/// Doesn't include anything to handle the loading/play/review interaction
	/// </summary>
	internal class ContentMissingWordGame : MissingWordGame
	{
		//Constructors
		public ContentMissingWordGame() { }

		//Initializers
		protected override void InitializeBehaviours()
		{
			// No base.InitializeBehaviours call here, so this panel with unshuffled front faces is
			// the only behaviour this authored version adds.
			AddBehaviour(new MissingWordObjectPanelBehaviour(FaceEnum.Front, ShuffleEnum.DontShuffle));

		}

		//Properties
		public override int InternalGameId { get { return (int)GameTypeEnum.MissingWordGeneric; } }

		/// <summary>
		/// Takes its list position from MissingWord_NA, apart from the Sort and Unscramble rankings
		/// used by the play versions.
		/// </summary>
		public override int ListRanking { get { return (int)GameListRankingEnum.MissingWord_NA; } }
	}
}
