/*
 * Turns marked-up text into a fill-in-the-gaps board. Every plain word becomes a label, and every
 * marked word gets a slot plus a draggable answer tile. The helper splits the text into words,
 * with null entries standing for separators, and records which word positions are marked. Build
 * walks that sequence, and the answer order follows a shuffle list built for the marked words.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    using System;
    using Behaviours.Helpers;
    using ContentDatas;
    using ObjectDatas.Label;
    using ObjectDatas.Place;
    using ObjectDatas.Tile;
    using ObjectDatas.Tile.Enumerations;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using View;

    internal class MissingWordObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        private readonly FaceEnum frontOrBack;
        private readonly ShuffleEnum shuffleMode;

        public MissingWordObjectPanelBehaviour(FaceEnum frontOrBack, ShuffleEnum shuffleMode)
        {
            this.frontOrBack = frontOrBack;
            this.shuffleMode = shuffleMode;
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            var wordInfo = MissingWordHelper.CreateWords((SoloWithMarkupData)Game.ContentData);

            int missingWordIndex = 0, wordIndex = 0;

            // The list has one entry for each marked word, and missingWordIndex walks through it
            // in text order.
            var shuffleList = BuildHelper.CreateShuffleList(wordInfo.MarkupWords.Count, shuffleMode, 0);
            var prefixedBySeparator = false;
            foreach (string word in wordInfo.AllWords)
            {
                // A null entry adds nothing itself. It only flags the next real word as preceded
                // by a separator, and it does not advance wordIndex.
                if (word == null)
                {
                    prefixedBySeparator = true;
                    continue;
                }

                if (wordInfo.IsMarkupPosition(wordIndex))
                {
                    Game.ViewModel.Places.Add(new MissingWordPlaceData(missingWordIndex, wordIndex, prefixedBySeparator));

                    // The shuffled entry picks which recorded markup position this tile is given,
                    // so tiles reach the view model in a mixed answer order.
                    int answerIndex = shuffleList[missingWordIndex];

                    Game.ViewModel.Tiles.Add(new MissingWordTileData(RemoveBrackets(word), answerIndex, missingWordIndex, wordInfo.PositionOfMarkup[answerIndex], wordIndex, frontOrBack));

                    missingWordIndex++;
                }
                else
                {
                    Game.ViewModel.Labels.Add(new MissingWordLabelData(RemoveBrackets(word), wordIndex, prefixedBySeparator));
                }
                
                wordIndex++;
                // The separator flag is reset after every real word, so it applies only to the
                // word right after a null entry.
                prefixedBySeparator = false;
            }
        }

        /// <summary>
        /// Strips every square bracket from the word and passes null through unchanged.
        /// </summary>
        string RemoveBrackets(string text)
        {
            if (text == null)
                return null;

            return text.Replace("[", string.Empty).Replace("]", string.Empty);
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities()
            {
                LetterboxTile = true,
                LabelControl = true,
                PlaceControl = true
            };
        }

        public void Configure(IObjectPanel panel)
        {

        }

        public Type ObjectPanelType => typeof(IMissingWordObjectPanel);
        public bool IsTilesVisibleAtStart => false;
    }
}
