/*
 * Builds the sorting board for a missing-word game from the first content item's marked-up text.
 * An unsorted place and its label go in first. The words from MissingWordHelper are then walked in
 * order: marked words become an empty place plus a tile, and the other words become fixed labels.
 * Null entries are not placed; they only flag the next word as preceded by a space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    class MissingWordSortObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            var item = Game.ContentData.Items[0];
            // Nothing is added when the first item's text is null or whitespace; Items must hold
            // at least one entry.
            if (String.IsNullOrWhiteSpace(item.Text))
            {
                return;
            }

            // The unsorted holding area and its caption use -1 for both indices, so they match no
            // word position.
            Game.ViewModel.Places.Add(new MissingWordSortPlaceData(true, -1, -1, false));
            Game.ViewModel.Labels.Add(new MissingWordSortLabelData(true, Resources.GameLabelUnsorted, -1, false));

            MissingWordInfo words = MissingWordHelper.CreateWords((SoloWithMarkupData)Game.ContentData);

            int markupIndex = 0;
            int allIndex = 0;
            // Holds one entry per markup word, read by markupIndex to give each tile its starting
            // position.
            List<int> shuffles = BuildHelper.CreateShuffleList(words.MarkupWords.Count, true);
            bool isSpace=false;

            foreach (var word in words.AllWords)
            {
                if (word == null)
                {
                    isSpace = true;
                    continue;
                }

                // allIndex advances only for non-null words. With words "The", null, "[cat]", and
                // position 1 a markup position, "[cat]" gets a place at (markup 0, all 1, space
                // true) and a tile reading "cat".
                if (words.IsMarkupPosition(allIndex))
                {
                    // Add missing word
                    Game.ViewModel.Places.Add(new MissingWordSortPlaceData(false, markupIndex, allIndex, isSpace));
                    int shufflePosition = shuffles[markupIndex];
                    Game.ViewModel.Tiles.Add(new MissingWordSortTileData(RemoveBrackets(word), shufflePosition, markupIndex, allIndex));
                    markupIndex++;
                }
                else
                {
                    // Add interword
                    Game.ViewModel.Labels.Add(new MissingWordSortLabelData(false, RemoveBrackets(word), allIndex, isSpace));
                }
                allIndex++;
                // The space flag applies to one word only.
                isSpace = false;

            }
        }

        private String RemoveBrackets(string text)
        {
            if (text == null)
            {
                return null;
            }
            // Strips every square bracket wherever it sits: "[cat]" becomes "cat".
            return text.Replace("[", String.Empty).Replace("]", String.Empty);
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


        public Type ObjectPanelType
        {
            get { return typeof(IMissingWordSortObjectPanel); }
        }


        public bool IsTilesVisibleAtStart
        {
            get { return false; }
        }

    }
}
