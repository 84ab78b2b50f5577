using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;

namespace MILATOR.Wordwall.Core.Games.ImageReveal
{
	/// <summary>
	/// Similar to ImageReveal but where holding it eliminates the tile.
	/// </summary>
	class EliminateImageRevealGame : ImageRevealGame
	{
		/// <summary>
		/// Holding a tile removes it and uncovers that part of the image.
		/// </summary>
		public override int ListRanking
		{
			get { return 1; }
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new HoldToEliminateTileGestureInputBehaviour());
		}

		public override int InternalGameId
		{
			get { return (int)GameEnum.Eliminate; }
		}
	}
}
