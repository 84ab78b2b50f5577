/*
 * Builds one quiz page at a time: a question label and image from a content item, followed by up
 * to six lettered answer tiles. Build first maps the page index past a leading index page, if
 * there is one. It then looks up the item through a shuffle order created on the first call and
 * reused for every later page. The shuffle option is offered to the user only when shuffling is
 * not automatic; automatic shuffling forces it on in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel {
    internal class QuizObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour {
        private readonly CheckGameOption shuffleProperty = new CheckGameOption(Properties.Xml.ShuffleProperty, false,
            Resources.OptionShuffle, true);

        /// <summary>
        /// Created on the first in-range Build and then kept, so every page built by this instance
        /// uses the same order.
        /// </summary>
        private List<int> randomList;

        private readonly bool automaticallyShuffle;

        private readonly bool hasIndexPage;

        public QuizObjectPanelBehaviour(bool automaticallyShuffle, bool hasIndexPage) {
            this.automaticallyShuffle = automaticallyShuffle;
            if (automaticallyShuffle) {
                shuffleProperty.Value = true;
            }
            this.hasIndexPage = hasIndexPage;
        }

        #region IObjectPanelBehaviour Members

        public void Configure(IObjectPanel panel) {
        }

        public bool IsTilesVisibleAtStart {
            get { return false; }
        }

        public Type ObjectPanelType {
            get { return typeof (IQuizObjectPanel); }
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex) {
            // With an index page, page 0 is that index page, so page 3 shows the item at shuffled
            // slot 2.
            if (hasIndexPage) {
                pageIndex--;
            }
            // Pages outside the item range, including the index page itself, add nothing.
            if (pageIndex < 0 || pageIndex >= Game.ContentData.Items.Count) {
                return;
            }
            if (randomList == null) {
                // The list is seeded with the game's hash code, and the shuffle option decides
                // whether it is shuffled at all.
                randomList = BuildHelper.CreateShuffleList(Game.ContentData.Items.Count, shuffleProperty.Value, Game.GetHashCode());
            }

            Item itemRow = Game.ContentData.Items[randomList[pageIndex]];

            if (!string.IsNullOrWhiteSpace(itemRow.Text)) {
                QuizLabelData quizLabelData = new QuizLabelData {
                    Text = itemRow.Text
                };
                Game.ViewModel.Labels.Add(quizLabelData);
            }

            if (itemRow.HasParentImage) {
                QuizImageData quizImageData = new QuizImageData {
                    Image = itemRow.Image
                };
                Game.ViewModel.Images.Add(quizImageData);
            }

            // When the answers carry images the tiles are landscape; otherwise they are portrait.
            bool twoButtonStyle = itemRow.HasChildImages;

            int choice = 0;

            // If any answer is marked correct, the tiles become double-sided and interactive so
            // they can show right or wrong. If none is marked, they are plain single-sided tiles
            // with IsCorrect set to null.
            bool isAnyChildChecked = false;

            foreach (Item item in itemRow.Items) {
                if (item.IsChecked) {
                    isAnyChildChecked = true;
                    break;
                }
            }
            //一個題目裡會有0~6個項目
            for (int m = 0; m < 6; m++) {
                if (m < itemRow.Items.Count) {
                    Item child = itemRow.Items[m];
                    // An empty answer is skipped without using up a letter. For example, if the
                    // first answer is empty, the second gets choice 0 and the first letter.
                    if (!child.IsParentEmpty) {
                        QuizTileData quizTileData;
                        if (isAnyChildChecked) {
                            // The front shows the answer with a collapsed glyph; the back repeats
                            // the text and image with a correct or incorrect glyph.
                            quizTileData = new QuizTileData {
                                PrimaryText = child.Text,
                                PrimaryGlyph = GlyphEnum.Collapsed,
                                PrimaryTopText = choice.ToLetter(FontHelper.PollAlphabet),
                                SecondaryText = child.Text,
                                SecondaryGlyph = child.IsChecked ? GlyphEnum.Correct : GlyphEnum.Incorrect,
                                SecondaryTopText = choice.ToLetter(FontHelper.PollAlphabet),
                                Shape = twoButtonStyle ? TileShapeEnum.Landscape : TileShapeEnum.Portrait,
                                Choice = choice,
                                SecondaryImage = child.Image,
                                PrimaryImage = child.Image,
                                Sided = ObjectDatas.Tile.Enumerations.SidedEnum.Double,
                                IsInteractive = true,
                                IsCorrect = child.IsChecked
                            };
                        } else {
                            quizTileData = new QuizTileData {
                                PrimaryText = child.Text,
                                PrimaryTopText = choice.ToLetter(FontHelper.PollAlphabet),
                                Shape = twoButtonStyle ? TileShapeEnum.Landscape : TileShapeEnum.Portrait,
                                Choice = choice,
                                PrimaryImage = child.Image,
                                IsInteractive = false,
                                IsCorrect = null
                            };
                        }
                        Game.ViewModel.Tiles.Add(quizTileData);
                        choice++;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when shuffling is automatic.
        /// </summary>
        public IEnumerable<GameOption> GetOptions() {
            if (!automaticallyShuffle) {
                return new List<GameOption> {shuffleProperty};
            }
            return null;
        }

        #endregion

        public override ThemeCapabilities GetThemeRequirements() {
            return new ThemeCapabilities { PortraitTile = true, LabelControl = true };
        }
    }
}
