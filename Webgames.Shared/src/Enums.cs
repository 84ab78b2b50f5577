using System;

namespace MILATOR.Webgames.Shared
{
    /// <summary>
    /// Round outcomes to use when animating or sending to server
    /// </summary>
    public enum GameStatusEnum
    {
        // Object statuses
        Success = 0,
        /// <summary>
        /// Values are grouped by tens per category, which leaves room to add members without
        /// renumbering.
        /// </summary>
        Neutral = 1,
        Failure = 2,
        TimeOut = 3,
        // Player actions
        Pause = 10,
        Resume = 11,
        Quit = 20,
        // Round transitions
        Stopped = 30,
        RestartAll = 31,
        RestartPage = 32,
        // Buzzerquiz usage
        BuzzLate = 40,
        BuzzFirst = 41,
        BuzzWrong = 42,
        InTheLead = 50,
        LostTheLead = 51,
        // For possible use with a leaderboard overlay
        // !! WARNING: It would be easy to conflate these with placements in a round (which the gamesheet passes as ints),
        // Hence they start at an arbitrary, wrong-looking index
        Leaderboard1= 101, Leaderboard99= 199
    }

    /// <summary>
    /// Different levels of UI for naming, depending on object contents
    /// </summary>
    public enum NameModeEnum
    {
        /// <summary>
        /// These members take implicit values 0, 1 and 2 in declaration order, so inserting or
        /// reordering members changes the values of the ones after it.
        /// </summary>
        Anon,
        Text,
        Pick,
    }

    /// <summary>
    /// Used to animate an object
    /// </summary>
    public enum ObjectStatusEnum
    {
        /// <summary>
        /// Values are implicit, from HoverTowardFront = 0 to Obscure = 3. Adding a member anywhere but the
        /// end shifts the later values.
        /// </summary>
        HoverTowardFront,
        Hidden, // Disappear with no animation
        HoverTowardBack, // To conceal the answer or simply open
        Obscure // Cross out with a line
    }

    public static class WebgameIds
    {
        /// <summary>
        /// Ids 0 and 1 exist only as identifiers. Neither one is a playable game.
        /// </summary>
        public const int NoGame= 0;                 // Not playable, aside from having a webgame id
        public const int Preloaded= 1;              // Not playable, but used by server for preloaded images

        public const int TextBrainstorm= 10;
        public const int SketchBrainstorm= 11;
        public const int TextCategoryBrainstorm= 20;
        public const int SketchCategoryBrainstorm= 21;
        public const int PollSimple= 30;
        public const int TapSimple= 31;
        public const int PollFlip= 40;
        public const int TapFlip= 41;
        public const int TapAnswerFlip= 42;
        public const int PollQuiz= 50;
        public const int SelfQuiz= 51;
        public const int BuzzerQuiz= 52;

        public const int Opinion= 60;
        public const int Match= 70;
        public const int Rank= 80;
        public const int Group= 90;
        /// <summary>
        /// Sorting sits among the tens but is 160. Each id is set explicitly, so its place in this
        /// list changes nothing, but a new id must not reuse a value already taken.
        /// </summary>
        public const int Sorting= 160;
        public const int Circle= 100;
        public const int PollBarGraph= 110;
        public const int PollTally= 120;
        public const int SketchPad= 130;
        public const int Check = 140;
        public const int AnswerLabel = 150;
        public const int NoAnswerLabel = 151;
    }

    public enum SketchEnum
    {
        /// <summary>
        /// White is 0 and Black is 1 by declaration order.
        /// </summary>
        White, // Drawn from scratch
        Black // Continue old reinterpretation
    }

    public interface IThemeSetter
    {
        void SetLabelInfo(string image, string font, string color, IntRect area, Double split, Double topGap, Double bottomGap);
        void SetBackInfo(string imageOrColor);
        void SetForeInfo(string image, string font, string color, IntRect area, IntPoint fitMargin, Double size);
    }
}
