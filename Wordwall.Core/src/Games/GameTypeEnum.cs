namespace MILATOR.Wordwall.Core.Games
{
    /// <summary>
    /// Internal ids of further games, saved like GameEnum ids and never to be changed.
    /// MissingWordGeneric is the editor's preview game, which is never listed.
    /// </summary>
    public enum GameTypeEnum
    {
        // MissingWord (1 taken)
        MissingWordSort = 2,
        MissingWordUnscramble = 3,
        MissingWordGeneric = 4,

        // Opinion (1-4 taken)
        OpinionWebgame = 5,

        // Quiz (1-6 taken)
        QuizSelfWebgame = 7,
    }
}
