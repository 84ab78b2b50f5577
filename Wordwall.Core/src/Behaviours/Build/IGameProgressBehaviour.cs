/*
 * Declares a score-keeping behaviour that raises, lowers, shifts by a delta and resets its score,
 * and reacts to page changes.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    internal interface IGameProgressBehaviour : IBehaviour
    {
        void Initialize();
        void IncreaseScore();
        void DecreaseScore();
        void ChangeScore(int delta);
        void ResetScore();

        int Score { get; }

        void OnPageChange();
    }
}
