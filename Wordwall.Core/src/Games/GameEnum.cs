namespace MILATOR.Wordwall.Core.Games
{
    /// <summary>
    /// Internal ids of the games whose class names no literal id. An id is saved in activity
    /// files and, as global id (id + 20 × template id), sent to servers, so a value must never
    /// change; each is below 20 and distinct from the other ids of its template.
    /// </summary>
    public enum GameEnum
    {
        // Flip (1-4 taken)
        AnswerFlip_Webgame = 6,

        // Group (5, 6 taken)
        SortByGroup = 1,
        ScrambleGroupOrder = 2,
        RevealGroupOrder = 3,

        // Quiz (1, 2, 3, 5 taken)
        QuizPollWebgame = 4,
        QuizBuzzerWebgame = 6,

        // Rank (2-5 taken)
        RankingWebgame = 6,

        // Crossword
        RevealCrosswordWords = 1,
        RevealCrosswordLetters = 2,
        QuickCrossword = 3,

        // ImageReveal
        Eliminate = 1,
        TimedEliminate = 2,

        // Label (4 taken)
        Label = 1,
        CreateLabel = 2,

        // Spider (1, 3 taken)
        TextSpiderWebgame = 2,

        // Categorize (1, 3 taken)
        CategorizeWebgame = 2,

        // GuessTheWord (2 taken)
        Anagram = 1,
        CodeBreaker = 3,
    }
}
