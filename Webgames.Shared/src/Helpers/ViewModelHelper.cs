/*
 * Creates the view model for a game id and formats ranks as ordinals for the current UI culture.
 * CreateModel picks the concrete WebgameViewModel subclass by id, builds it from the options and
 * theme, and then resets its paging. FormatAsRank turns a zero-based position into a one-based
 * ordinal string and hands it to a per-language formatter.
 */
using System;
using MILATOR.Webgames.Shared.ViewModels;
using System.Threading;

namespace MILATOR.Webgames.Shared.Helpers
{
    public static class ViewModelHelper
    {
        /// <summary>
        /// Unknown ids throw ArgumentException. After construction, Page is forced to 0 and a Pages
        /// value of 0 is raised to 1, so a model whose constructor left Pages at 0 still reports
        /// one page.
        /// </summary>
        public static WebgameViewModel CreateModel(int webgameId, OptionValue[] options, string theme)
        {
            WebgameViewModel retVal;
            switch (webgameId)
            {
                //  Quiz games
                case WebgameIds.TextBrainstorm: retVal = new TextBrainstormViewModel(options, theme); break;
                case WebgameIds.SketchBrainstorm: retVal = new SketchBrainstormViewModel(options, theme); break;
                case WebgameIds.TextCategoryBrainstorm: retVal = new TextCategoryBrainstormViewModel(options, theme); break;
                case WebgameIds.SketchCategoryBrainstorm: retVal = new SketchCategoryBrainstormViewModel(options, theme); break;
                case WebgameIds.PollSimple: retVal = new PollSimpleViewModel(options, theme); break;
                case WebgameIds.TapSimple: retVal = new TapSimpleViewModel(options, theme); break;
                case WebgameIds.TapAnswerFlip: retVal = new TapFlipViewModel(options, theme); break;
                case WebgameIds.PollQuiz: retVal = new PollQuizViewModel(options, theme); break;
                case WebgameIds.SelfQuiz: retVal = new SelfQuizViewModel(options, theme); break;
                case WebgameIds.BuzzerQuiz: retVal = new BuzzerQuizViewModel(options, theme); break;
                case WebgameIds.Opinion: retVal = new OpinionViewModel(options, theme); break;
                case WebgameIds.Match: retVal = new MatchViewModel(options, theme); break;
                case WebgameIds.Rank: retVal = new RankViewModel(options, theme); break;
                case WebgameIds.Group: retVal = new GroupViewModel(options, theme); break;
                case WebgameIds.PollTally: retVal = new PollTallyViewModel(options, theme); break;
                case WebgameIds.SketchPad: retVal = new SketchPadViewModel(options, theme); break;
                case WebgameIds.Check: retVal = new CheckViewModel(options, theme); break;

                //Label games
                case WebgameIds.AnswerLabel: retVal = new AnswerLabelViewModel(options, theme); break;
                case WebgameIds.NoAnswerLabel: retVal = new NoAnswerLabelViewModel(options, theme); break;
                case WebgameIds.Sorting: retVal = new SortingViewModel(options, theme); break;

                default: throw new ArgumentException("templateId not supported");
            }

            retVal.Page = 0;
            if (retVal.Pages == 0)
                retVal.Pages = 1;

            return retVal;
        }

        public static string FormatAsRank(int zeroBasedIndex)
        {
            // The index is made one-based here, so index 0 becomes "1st" in English and "1." in an
            // unlisted culture.
            int i = zeroBasedIndex + 1;

            // The branch is chosen by the calling thread's UI culture LCID, so the same index can
            // format differently on different threads. Unlisted cultures get the number followed
            // by a full stop, for example "4.".
            switch (Thread.CurrentThread.CurrentUICulture.LCID)
            {
                case (int)MILATOR.Webgames.Shared.LanguageCodesLCID.en_US:
                case (int)MILATOR.Webgames.Shared.LanguageCodesLCID.en_GB:
                case 4105: // en-CA
                    return FormatAsRank_English(i);
                case (int)MILATOR.Webgames.Shared.LanguageCodesLCID.ru_RU:
                    return FormatAsRank_Russian(i);
                case (int)MILATOR.Webgames.Shared.LanguageCodesLCID.sv_SE:
                    return FormatAsRank_Swedish(i);
                default:
                    return i.ToString() + ".";
            }
        }

        private static string FormatAsRank_Russian(int oneBasedIndex)
        {
            string osn = oneBasedIndex.ToString();

            // The same suffix is appended for every number, for example 3 gives "3-й".
            return osn + "-й";
        }

        private static string FormatAsRank_Swedish(int oneBasedIndex)
        {
            string osn = oneBasedIndex.ToString();

            // Only the last digit is checked: 1 and 2 take ":a", which gives 1:a and 22:a and also
            // 11:a and 12:a, and every other digit takes ":e".
            switch (oneBasedIndex % 10)
            {
                case 1:
                case 2:
                    return osn + ":a";
                default:
                    return osn + ":e";
            }
        }

        private static string FormatAsRank_English(int oneBasedIndex)
        {
            string osn = oneBasedIndex.ToString();

            // 11, 12 and 13, and likewise 111, 212 and so on, are checked first because they take
            // "th" whatever their last digit. So 112 gives "112th" while 102 gives "102nd".
            switch (oneBasedIndex % 100)
            {
                case 11: case 12: case 13: 
                    return osn + "th";
            }

            // Otherwise the last digit picks the suffix, for example 21 gives "21st", 23 gives
            // "23rd" and 40 gives "40th".
            switch (oneBasedIndex % 10)
            {
                case 1:
                    return osn + "st";
                case 2:
                    return osn + "nd";
                case 3:
                    return osn + "rd";
                default:
                    return osn + "th";
            }            
        }
    }
}
