/*
 * Immutable pair of correct and incorrect counts returned by the tracker's GetAnswerStats; later
 * tracker changes leave a returned copy untouched.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Boolean
{
    public struct WhackAnswerStats
    {
        public readonly int CorrectAnswers;
        public readonly int IncorrectAnswers;

        public WhackAnswerStats(int correctAnswers, int incorrectAnswers)
        {
            CorrectAnswers = correctAnswers;
            IncorrectAnswers = incorrectAnswers;
        }
    }
}
