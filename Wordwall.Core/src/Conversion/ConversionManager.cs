/*
 * Converts the content of one game template into the data shape another template needs, and
 * reports whether and how that conversion may happen. The static constructor fills a two-level
 * table keyed first by source data type and then by target data type. The source key is a concrete
 * type or one of three interfaces, and each entry holds an allowed rule, a converter and, for
 * selection conversions, a pick-list builder. GetConversionStatus looks an entry up, using the
 * game's log as the source when one is present and convertible. GetConversionAllowed then
 * trial-runs CreateConvertedTemplate, which applies the converter and copies the result into a
 * fresh target template. The integer pick-list index chosen from a builder's list is decoded by
 * the matching converter, so list order and index decoding must change together.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Core.Templates.Conversion;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Conversion
{
    /// <summary>
    /// Holds no instance state; the only shared state is the type table built once in the static
    /// constructor, which the shown code only reads after that.
    /// </summary>
    public static class ConversionManager
    {
        #region pick list functions

        /// <summary>
        /// dataSourceType is StaticSourceDataType, and we are going to modify this so it's SingleData, and have this to select which side we want for all items
        /// PickList will come from the TemplateType
        /// </summary>
        private static IEnumerable<string> PickList_DoubleToSingle(Template sourceTemplate)
        {
            // Matches on the template's exact runtime type, so a subclass of a listed template
            // reaches the NotImplementedException at the end. Position 0 labels the first side
            // (Text and Image) and position 1 the second side (Text1 and Image1), which is how
            // Convert_DoubleToSingle decodes the chosen index.
            if (sourceTemplate.GetType() == typeof(FlipTemplate))
            {
                return new List<string>
                {
                    Resources.ContentFlipFront,
                    Resources.ContentFlipBack,
                };
            }
            if (sourceTemplate.GetType() == typeof(MatchTemplate))
            {
                return new List<string>
                {
                    Resources.ContentMatchKeyword,
                    Resources.ContentMatchDefinition,
                };
            }
            if (sourceTemplate.GetType() == typeof(MathsTemplate))
            {
                return new List<string>
                {
                    Resources.ContentMathsQuestion,
                    Resources.ContentMathsAnswer,
                };
            }
            if (sourceTemplate.GetType() == typeof(CrosswordTemplate))
            {
                return new List<string>
                {
                    Resources.ContentCrosswordAnswers,
                    Resources.ContentCrosswordClues,
                };
            }
            if (sourceTemplate.GetType() == typeof(ConveyorTemplate))
            {
                return new List<string>
                {
                    Resources.ContentConveyorItems,
                    Resources.ContentConveyorPoints,
                };
            }
            if (sourceTemplate.GetType() == typeof(GraphTemplate))
            {
                return new List<string>
                {
                    Resources.ContentCategory,
                    Resources.ContentBarGraphFrequency,
                };
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// Names the two positions of the list above; the converters compare the raw index with 0
        /// and 1 instead of using these names.
        /// </summary>
        private enum PickListDoubleToSingleEnum
        {
            Primary = 0,
            Secondary = 1,
        }

        /// <summary>
        /// dataSourceType is GroupData, and we are going to copy this into a SingleData, and have this to select which group or all items we wish to use
        /// PickList will come from the user
        /// </summary>
        private static IEnumerable<string> PickList_GroupToSingle(Template sourceTemplate)
        {
            // Position 0 selects the category names, position 1 every child item, and each later
            // position one category. Category labels are numbered from 1 while they sit from index
            // 2, and GroupToISingle subtracts 2 to get back to the category. Example: with
            // categories A and B the list is [category, all items, "1 - A", "2 - B"], and index 3
            // picks B.
            var pickList = new List<string>();
            pickList.Add(Resources.ContentCategory);
            pickList.Add(Resources.ReviewConversionAllItems);
            int i = 1;
            foreach (var item in sourceTemplate.ContentData.Items)
            {
                pickList.Add(i.ToString() + " - " + item.Text.StripTags());
                i++;
            }
            return pickList;
        }
        /// <summary>
        /// Covers only the two fixed positions; indexes from 2 upward name single categories and
        /// have no member here.
        /// </summary>
        private enum PickListGroupToSingleEnum
        {
            Categories = 0,
            AllItems = 1,
        }

        /// <summary>
        /// dataSourceType is QuizData, and we are going to project this into a SingleData, and have this to select which fraction of data we wish to use
        /// PickList will come from the TemplateType
        /// </summary>
        private static IEnumerable<string> PickList_QuizToSingle(Template sourceTemplate)
        {
            // The order must match PickListQuizToSingleEnum, because QuizToISingle casts the
            // chosen index straight to that enum.
            return new List<string>
            {
                Resources.ConversionPickQuestions,
                Resources.ConversionPickAllAnswers,
                Resources.GameLogCorrect,
                Resources.GameLogIncorrect,
            };
        }
        /// <summary>
        /// Values are the positions in PickList_QuizToSingle; QuizToISingle switches on them.
        /// </summary>
        private enum PickListQuizToSingleEnum
        {
            Questions = 0,
            AllAnswers = 1,
            CorrectAnswers = 2,
            IncorrectAnswers = 3,
        }

        /// <summary>
        /// tree-level pick list
        /// </summary>
        private static IEnumerable<string> PickList_TreeToSingle(Template sourceTemplate)
        {
            // Builds three runs of entries whose positions TreeToISingle decodes. Index 0 is all
            // items, indexes 1 to MaximumNesting−1 are tree levels, and after them come the
            // parents found by GetTreeParents except the first one. Example: with MaximumNesting 3
            // and parents [root, A, B], the list is [all, level 1, level 2, children of A,
            // children of B], and TreeToISingle maps index 3 to parents[1], which is A.
            var pickList = new List<string>();
            var parents = new List<Item>();
            GetTreeParents(sourceTemplate.ContentData.Items, ref parents);
            var maxLevel = ((TreeData)sourceTemplate.ContentData).MaximumNesting;
            var allItemsCount = ((TreeData)sourceTemplate.ContentData).TotalItemCount;
            var i = 0;
            pickList.Add(string.Format(Resources.ReviewConversionAllItems + " ({0})", allItemsCount));
            for (var level = 1; level < maxLevel; level++)
            {
                var items = new List<Item>();
                GetTreeItemsOnLevel(sourceTemplate.ContentData, level, ref items);
                // The level number fills {0} in the localized text and the item count fills the
                // appended {1}.
                pickList.Add(string.Format(Resources.ReviewConversionOnLevel + " ({1})", level, items.Count));
            }
            foreach (var parent in parents)
            {
                // The first parent in depth-first order is left out, and TreeToISingle adds 1 to
                // its offset to skip the same entry, so both places must change together.
                if (i != 0)
                {
                    pickList.Add(string.Format(Resources.ReviewConversionChildrenOf + " ({1})", parent.Text.StripTags(), parent.Items.Count));
                }
                i++;
            }
            return pickList;
        }

        /// <summary>
        /// SingleData or LogData source
        /// </summary>
        private static IEnumerable<string> PickList_SingleAndLogToSingle(Template sourceTemplate)
        {
            // Index 0 stands for every item and each item follows at its 1-based position, so list
            // index n refers to Items[n−1].
            var pickList = new List<string>();
            pickList.Add(Resources.ReviewConversionAllItems);
            int i = 1;
            foreach (var item in sourceTemplate.ContentData.Items)
            {
                pickList.Add(i.ToString() + " - " + item.Text.StripTags());
                i++;
            }
            return pickList;
        }
        #endregion

        #region convert data functions
        /// <summary>
        /// Returns the source instance itself; CreateConvertedTemplate copies its items into the
        /// new template with CopyItems rather than keeping this object.
        /// </summary>
        private static ContentData Convert_NoChange(ContentData sourceData, int? pickListIndex)
        {
            return sourceData;
        }

        #region single source
        /// <summary>
        /// The single-source converters below hand the source items across without Clone and differ
        /// only in which target class and collection receive them.
        /// </summary>
        private static ContentData Convert_SingleToSingle(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleData();
            targetData.SingleItems.AddRange(((ISingleData)sourceData).SingleItems);
            return targetData;
        }

        /// <summary>
        /// Joins the text of every non-blank item into the one text of the target. If the source
        /// has more than 8 items in total, with blank ones included in that count, the parts are
        /// joined by spaces, otherwise by CRLF line breaks. Trim then removes the trailing
        /// separator. Example: items "a", "", "b" give "a\r\nb".
        /// </summary>
        private static ContentData Convert_SingleToSoloWithMarkup(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SoloWithMarkupData();
            var all = string.Empty;
            var sep = ((ISingleData)sourceData).SingleItems.Count > 8 ? " " : "\r\n";
            foreach (var item in ((ISingleData)sourceData).SingleItems)
            {
                if (!string.IsNullOrWhiteSpace(item.Text))
                {
                    all += item.Text.StripTags() + sep;
                }
            }
            // Writes into the first item of the freshly created data, so that type must start with
            // at least one item.
            targetData.Items[0].Text = all.Trim();
            return targetData;
        }

        /// <summary>
        /// Single items fill the pair list as they are; the conversion is registered below as
        /// MoreDataRequired.
        /// </summary>
        private static ContentData Convert_SingleToDouble(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new DoubleData();
            targetData.DoubleItems.AddRange(((ISingleData)sourceData).SingleItems);
            return targetData;
        }
        /// <summary>
        /// Puts every item under one new root item that has no text, giving a tree one level below
        /// the root.
        /// </summary>
        private static ContentData Convert_SingleToTree(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new TreeData();
            var parent = new Item();
            targetData.Items.Add(parent);
            parent.Items.AddRange(((ISingleData)sourceData).SingleItems);
            return targetData;
        }

        private static ContentData Convert_SingleToDoubleWithLabels(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new DoubleWithLabelsData();
            targetData.DoubleItems.AddRange(((ISingleData)sourceData).SingleItems);
            return targetData;
        }
        private static ContentData Convert_SingleToSingleWithCheck(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleWithCheckData();
            targetData.SingleItems.AddRange(((ISingleData)sourceData).SingleItems);
            return targetData;
        }
        /// <summary>
        /// Only PrimaryItems is filled.
        /// </summary>
        private static ContentData Convert_SingleToTwin(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new TwinData();
            targetData.PrimaryItems.AddRange(((ISingleData)sourceData).SingleItems);
            return targetData;
        }


        /// <summary>
        /// Items become the NameItems of the seating data.
        /// </summary>
        private static ContentData Convert_SingleToSeating(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SeatingData();
            targetData.NameItems.AddRange(((ISingleData)sourceData).SingleItems);
            return targetData;
        }

        private static ContentData Convert_SingleToSingleWithImage(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleWithImageData();
            targetData.SingleItems.AddRange(((ISingleData)sourceData).SingleItems);
            return targetData;
        }
        #endregion

        #region double source
        /// <summary>
        /// Copies the pair list into a new DoubleData without cloning the pairs.
        /// </summary>
        private static ContentData Convert_DoubleToDouble(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new DoubleData();
            targetData.DoubleItems.AddRange(((IDoubleData)sourceData).DoubleItems);
            return targetData;
        }
        private static ContentData Convert_DoubleToSingle(ContentData sourceData, int? pickListIndex)
        {
            // A missing index means side 0.
            if (!pickListIndex.HasValue) pickListIndex = 0;
            var targetData = new SingleData();
            foreach (var item in ((IDoubleData)sourceData).DoubleItems)
            {
                Item targetItem;
                // Index 0 copies Text and Image; every other value, not only 1, copies Text1 and
                // Image1. New items are built, so other fields of the pair, such as IsChecked, are
                // not carried.
                if (pickListIndex == 0)
                {
                    targetItem = new Item
                    {
                        Text = item.Text,
                        Image = item.Image,
                    };
                }
                else
                {
                    targetItem = new Item
                    {
                        Text = item.Text1,
                        Image = item.Image1,
                    };

                }
                targetData.Items.Add(targetItem);
            }
            return targetData;
        }

        private static ContentData Convert_DoubleToDoubleWithLabels(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new DoubleWithLabelsData();
            targetData.DoubleItems.AddRange(((IDoubleData)sourceData).DoubleItems);
            return targetData;
        }

        /// <summary>
        /// Goes through SingleData first, so the side picked by the index decides which half
        /// survives before the check-data step.
        /// </summary>
        private static ContentData Convert_DoubleToSingleWithCheck(ContentData sourceData, int? pickListIndex)
        {
            var single = Convert_DoubleToSingle(sourceData, pickListIndex);
            return Convert_SingleToSingleWithCheck(single, pickListIndex);
        }
        private static ContentData Convert_DoubleToSingleWithImage(ContentData sourceData, int? pickListIndex)
        {
            var single = Convert_DoubleToSingle(sourceData, pickListIndex);
            return Convert_SingleToSingleWithImage(single, pickListIndex);
        }
        /// <summary>
        /// Turns each pair into a question. Its answers are its own second side, checked, plus the
        /// second sides of other pairs drawn at random, unchecked, and the answers are then
        /// shuffled. maxChecked caps the answer count at the number of pairs or 4, whichever is
        /// smaller. Example: with 3 pairs, each question gets 3 answers, its own and the other two.
        /// </summary>
        private static ContentData Convert_DoubleToQuiz(ContentData sourceData, int? pickListIndex)
        {
            var maxChecked = Math.Min(sourceData.Items.Count, 4);
            var targetData = new QuizData();
            foreach (var item in ((IDoubleData)sourceData).DoubleItems)
            {
                var question = new Item
                {
                    Text = item.Text,
                    Image = item.Image,
                };
                targetData.Items.Add(question);
                var answers = new List<Item>();
                // used starts with the question's own pair, so that pair is never drawn as a wrong
                // answer and no pair is drawn twice.
                var used = new List<Item>();
                var correctAnswer = new Item
                {
                    Text = item.Text1,
                    Image = item.Image1,
                    IsChecked = true,
                };
                answers.Add(correctAnswer);
                used.Add(item);
                var random = new Random();
                var count = 0;
                do
                {
                    // Draws an index below Items.Count but reads DoubleItems, so both lists need
                    // the same length and order.
                    var incorrectItem = ((IDoubleData)sourceData).DoubleItems[random.Next(sourceData.Items.Count)];

                    if (!used.Contains(incorrectItem))
                    {
                        used.Add(incorrectItem);
                        var incorrectAnswer = new Item
                        {
                            Text = incorrectItem.Text1,
                            Image = incorrectItem.Image1,
                            IsChecked = false,
                        };
                        answers.Add(incorrectAnswer);
                    }
                }
                while (answers.Count < maxChecked && count < 10000);
                // Shuffled so the checked answer need not stay in first place.
                answers.Shuffle();
                question.Items.AddRange(answers);
            }

            return targetData;
        }
        /// <summary>
        /// Same shape as single to tree: one empty root with every pair beneath it.
        /// </summary>
        private static ContentData Convert_DoubleToTree(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new TreeData();
            var parent = new Item();
            targetData.Items.Add(parent);
            parent.Items.AddRange(((IDoubleData)sourceData).DoubleItems);
            return targetData;
        }

        /// <summary>
        /// Creates one category per distinct second side from GetGroups, then files each pair's
        /// first side and image under the category whose name equals its Text1, ignoring case.
        /// Pairs with blank Text1 are dropped. Example: pairs (dog, Animal), (oak, tree), (cat,
        /// animal) give Animal: dog, cat and tree: oak.
        /// </summary>
        private static ContentData Convert_DoubleToGroup(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new GroupData();
            var groups = GetGroups((IDoubleData)sourceData);

            foreach (var group in groups)
            {
                targetData.Items.Add(new Item { Text = group });
            }

            foreach (var item in sourceData.Items)
            {
                for (var n = 0; n < groups.Count; n++)
                {
                    // Category n was added in the same order as groups, so index n in
                    // targetData.Items is the matching category. GetGroups holds no duplicates
                    // that differ only by case, so each pair lands in one category.
                    if (!string.IsNullOrWhiteSpace(item.Text1) && string.Equals(item.Text1, groups[n], StringComparison.InvariantCultureIgnoreCase))
                    {
                        targetData.Items[n].Items.Add(new Item { Text = item.Text, Image = item.Image });
                    }
                }
            }
            return targetData;
        }


        /// <summary>
        /// A missing index means 0. Index 0 clones each whole pair into PrimaryItems; index 1
        /// clones only the pair's first child item and skips pairs that have none; any other index
        /// leaves the result empty.
        /// </summary>
        private static ContentData Convert_DoubleToTwinData(ContentData sourceData, int? pickListIndex)
        {
            if (!pickListIndex.HasValue) pickListIndex = 0;
            var targetData = new TwinData();
            foreach (var item in ((IDoubleData)sourceData).DoubleItems)
            {
                if (pickListIndex.Value == 0)
                {
                    targetData.PrimaryItems.Add(item.Clone());
                }
                if (1 == pickListIndex.Value && item.Items.Count > 0)
                {
                    targetData.PrimaryItems.Add(item.Items[0].Clone());
                }
            }
            return targetData;
        }
        #endregion

        #region group source
        /// <summary>
        /// Flattens categories into pairs. Each child is cloned and its second side is set to the
        /// category's text and image. Example: category Fruit holding apple and pear gives (apple,
        /// Fruit) and (pear, Fruit).
        /// </summary>
        private static ContentData Convert_GroupToDouble(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new DoubleData();
            foreach (var item in sourceData.Items)
            {
                foreach (var childItem in item.Items)
                {
                    var targetItem = childItem.Clone();
                    targetItem.Text1 = item.Text;
                    targetItem.Image1 = item.Image;
                    targetData.Items.Add(targetItem);
                }
            }
            return targetData;
        }

        /// <summary>
        /// Every child across all categories becomes a question, in shuffled order. Every category
        /// becomes an answer to each question, checked only for the category whose Items list
        /// contains that child. Example: with A holding x and B holding y, question x gets answers
        /// A checked and B unchecked.
        /// </summary>
        private static ContentData Convert_GroupToQuiz(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new QuizData();
            var allItems = new List<Item>();
            foreach (var item in sourceData.Items)
            {
                allItems.AddRange(item.Items);
            }
            allItems.Shuffle();
            foreach (var item in allItems)
            {
                var question = new Item
                {
                    Text = item.Text,
                    Image = item.Image,
                };
                targetData.Items.Add(question);

                foreach (var answer in sourceData.Items)
                {
                    var targetItem = new Item
                    {
                        Text = answer.Text,
                        Image = answer.Image,
                        IsChecked = answer.Items.Contains(item),
                    };
                    question.Items.Add(targetItem);
                }
            }
            return targetData;
        }

        /// <summary>
        /// Decodes the index from PickList_GroupToSingle: null or 0 gives the category names, 1
        /// gives every child in category order, and n of 2 or more gives the children of category
        /// n−2. An index past the last category, or a negative one, makes the Items lookup throw.
        /// </summary>
        private static void GroupToISingle(ContentData sourceData, ISingleData targetData, int? pickListIndex)
        {
            if (!pickListIndex.HasValue) pickListIndex = 0;
            if (pickListIndex.Value == 0)  //PickListGroupToSingleEnum.Categories
            {
                foreach (var item in sourceData.Items)
                {
                    targetData.SingleItems.Add(new Item { Text = item.Text, Image = item.Image });
                }
            }
            else if (1 == pickListIndex.Value)  //PickListGroupToSingleEnum.AllItems
            {
                foreach (var item in sourceData.Items)
                {
                    // Children are added as they are, not cloned, unlike the category branch,
                    // which builds new items.
                    targetData.SingleItems.AddRange(item.Items);
                }
            }
            else
            {
                targetData.SingleItems.AddRange(sourceData.Items[pickListIndex.Value - 2].Items);
            }
        }
        /// <summary>
        /// The Convert_GroupTo single wrappers share GroupToISingle and differ only in the target
        /// class they fill.
        /// </summary>
        private static ContentData Convert_GroupToSingle(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleData();
            GroupToISingle(sourceData, targetData, pickListIndex);
            return targetData;
        }
        private static ContentData Convert_GroupToSingleWithCheck(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleWithCheckData();
            GroupToISingle(sourceData, targetData, pickListIndex);
            return targetData;
        }
        private static ContentData Convert_GroupToSingleWithImage(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleWithImageData();
            GroupToISingle(sourceData, targetData, pickListIndex);
            return targetData;
        }
        /// <summary>
        /// The group's items are copied into a new tree with CopyItems before ClearImages runs, so
        /// that call acts on the new tree rather than on the source.
        /// </summary>
        private static ContentData Convert_GroupToTree(ContentData sourceData, int? pickListIndex)
        {
            var theData = new TreeData();
            theData.CopyItems(sourceData);
            theData.ClearImages();
            return theData;
        }
        /// <summary>
        /// Same decoding as the single targets; the picked items go into the twin data through its
        /// ISingleData view.
        /// </summary>
        private static ContentData Convert_GroupToTwinData(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new TwinData();
            GroupToISingle(sourceData, targetData, pickListIndex);
            return targetData;
        }
        #endregion

        #region quiz source
        /// <summary>
        /// Each question becomes a pair. The first side is the question; the second side is all
        /// checked answers joined by " / ", with the image of the first checked answer. Example:
        /// checked answers 4 and four give "4 / four"; with no checked answer, Text1 stays null.
        /// </summary>
        private static ContentData Convert_QuizToDouble(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new DoubleData();
            foreach (var item in sourceData.Items)
            {
                string allAnswers = null;
                IImageResource image = null;
                foreach (var childItem in item.Items)
                {
                    if (childItem.IsChecked)
                    {
                        // The first checked answer sets the text and each later one is appended
                        // after the separator.
                        if (allAnswers == null) allAnswers = childItem.Text;
                        else allAnswers = allAnswers + " / " + childItem.Text;
                        if (image == null) image = childItem.Image;
                    }
                }
                var convertedItem = new Item { Text = item.Text, Text1 = allAnswers, Image = item.Image, Image1 = image };
                targetData.DoubleItems.Add(convertedItem);
            }
            return targetData;
        }
        /// <summary>
        /// Decodes the PickList_QuizToSingle index into a filter over questions and answers; each
        /// match becomes a new item that carries only text and image.
        /// </summary>
        private static void QuizToISingle(QuizData sourceData, ISingleData targetData, int? pickListIndex)
        {
            // No selection defaults to 0, and an index of 4 or more matches no case and adds
            // nothing.
            switch ((PickListQuizToSingleEnum)pickListIndex.GetValueOrDefault())
            {
                case PickListQuizToSingleEnum.Questions:
                    foreach (var item in sourceData.Items)
                    {
                        var addItem = new Item { Text = item.Text, Image = item.Image };
                        targetData.SingleItems.Add(addItem);
                    }
                    break;
                // Takes every non-empty answer of every question, whether checked or not.
                case PickListQuizToSingleEnum.AllAnswers:
                    foreach (var item in sourceData.Items)
                    {
                        foreach (var childItem in item.Items)
                        {
                            if (!childItem.IsEmpty)
                            {
                                var addItem = new Item { Text = childItem.Text, Image = childItem.Image };
                                targetData.SingleItems.Add(addItem);
                            }
                        }
                    }
                    break;
                // Takes only non-empty checked answers.
                case PickListQuizToSingleEnum.CorrectAnswers:
                    foreach (var item in sourceData.Items)
                    {
                        foreach (var childItem in item.Items)
                        {
                            if (!childItem.IsEmpty && childItem.IsChecked)
                            {
                                var addItem = new Item { Text = childItem.Text, Image = childItem.Image };
                                targetData.SingleItems.Add(addItem);
                            }
                        }
                    }
                    break;
                // Adds the non-empty unchecked answers, but only from questions that have at least
                // one non-empty checked answer. Example: answers A checked, B and C give B and C,
                // while a question with no checked answer contributes nothing.
                case PickListQuizToSingleEnum.IncorrectAnswers:
                    foreach (var item in sourceData.Items)
                    {
                        // Set when a non-empty checked answer is found; the scan stops at the
                        // first one.
                        var hasIncorrect = false;
                        foreach (var childItem in item.Items)
                        {
                            if (!childItem.IsEmpty && childItem.IsChecked)
                            {
                                hasIncorrect = true;
                                break;
                            }
                        }
                        if (hasIncorrect)
                        {
                            foreach (var childItem in item.Items)
                            {
                                if (!childItem.IsEmpty && !childItem.IsChecked)
                                {
                                    var addItem = new Item { Text = childItem.Text, Image = childItem.Image };
                                    targetData.SingleItems.Add(addItem);
                                }
                            }
                        }
                    }
                    break;
            }
        }
        private static ContentData Convert_QuizToSingle(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleData();
            QuizToISingle((QuizData)sourceData, targetData, pickListIndex);
            return targetData;
        }
        private static ContentData Convert_QuizToSingleWithCheck(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleWithCheckData();
            QuizToISingle((QuizData)sourceData, targetData, pickListIndex);
            return targetData;
        }
        private static ContentData Convert_QuizToSingleWithImage(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleWithImageData();
            QuizToISingle((QuizData)sourceData, targetData, pickListIndex);
            return targetData;
        }
        /// <summary>
        /// Builds one empty root with each question beneath it and the question's non-empty answers
        /// beneath that, keeping text only, so images and checked flags are not carried.
        /// </summary>
        private static ContentData Convert_QuizToTree(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new TreeData();
            var parentItem = new Item();
            targetData.Items.Add(parentItem);
            foreach (var item in sourceData.Items)
            {

                var question = new Item
                {
                    Text = item.Text,
                };
                parentItem.Items.Add(question);
                foreach (var childItem in item.Items)
                {
                    if (!childItem.IsEmpty)
                    {
                        var targetItem = new Item
                        {
                            Text = childItem.Text,
                        };
                        question.Items.Add(targetItem);
                    }
                }
            }
            return targetData;
        }
        private static ContentData Convert_QuizToTwin(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new TwinData();
            QuizToISingle((QuizData)sourceData, targetData, pickListIndex);
            return targetData;
        }

        #endregion

        #region tree source
        /// <summary>
        /// Each parent found by GetTreeParents, at any depth, becomes a category listing the text
        /// of its direct children. A child that is itself a parent appears both in its parent's
        /// category and as a category of its own. Example: root → A → x gives root: A and A: x.
        /// </summary>
        private static ContentData Convert_TreeToGroup(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new GroupData();
            var parents = new List<Item>();
            GetTreeParents(sourceData.Items, ref parents);

            foreach (var parent in parents)
            {
                var category = new Item
                {
                    Text = parent.Text,
                };
                targetData.GroupItems.Add(category);
                foreach (var item in parent.Items)
                {
                    category.Items.Add(new Item { Text = item.Text });
                }
            }
            return targetData;
        }

        #region tree functions
        /// <summary>
        /// returns all items on a level
        /// </summary>
        private static void GetTreeItemsOnLevel(ContentData data, int desiredLevel, ref List<Item> outItems)
        {
            // Starts at level 0, which is the top-level list of the data.
            GetTreeItemsOnLevel(data.Items, desiredLevel, 0, ref outItems);
        }
        /// <summary>
        /// Moves down one level per call and adds the whole list once the wanted depth is reached;
        /// a wanted level above the current one adds nothing. Example: wanted level 2 collects the
        /// grandchildren of every top-level item.
        /// </summary>
        private static void GetTreeItemsOnLevel(List<Item> inItems, int desiredLevel, int actualLevel, ref List<Item> outItems)
        {

            if (desiredLevel == actualLevel)
            {
                outItems.AddRange(inItems);
            }
            else if (desiredLevel > actualLevel)
            {
                foreach (var item in inItems)
                {
                    GetTreeItemsOnLevel(item.Items, desiredLevel, actualLevel + 1, ref outItems);
                }
            }
        }

        /// <summary>
        /// Collects every item that has children, depth-first, each parent before its descendants;
        /// leaves are never added. This order fixes the parent positions used by
        /// PickList_TreeToSingle and TreeToISingle.
        /// </summary>
        private static void GetTreeParents(List<Item> inItems, ref List<Item> outItems)
        {
            foreach (var item in inItems)
            {
                if (item.Items.Count > 0)
                {
                    outItems.Add(item);
                    GetTreeParents(item.Items, ref outItems);
                }
            }
        }

        /// <summary>
        /// Collects every item, leaves included, in the same depth-first order, each before its
        /// children.
        /// </summary>
        private static void GetTreeAll(List<Item> inItems, ref List<Item> outItems)
        {
            foreach (var item in inItems)
            {
                outItems.Add(item);
                GetTreeAll(item.Items, ref outItems);
            }
        }
        #endregion

        /// <summary>
        /// Decodes the PickList_TreeToSingle index: null or 0 gives every item, 1 to
        /// MaximumNesting−1 gives that level, and larger values give the children of one parent.
        /// Only text is copied into new items.
        /// </summary>
        private static void TreeToISingle(TreeData sourceData, ISingleData targetData, int? pickListIndex)
        {
            if (!pickListIndex.HasValue) pickListIndex = 0;
            if (pickListIndex == 0)
            {
                var items = new List<Item>();
                GetTreeAll(sourceData.Items, ref items);
                foreach (var item in items)
                {
                    // Only this all-items branch drops items whose text is blank after StripTags;
                    // the level and parent branches keep them.
                    if (!string.IsNullOrWhiteSpace(item.Text.StripTags()))
                    {
                        targetData.SingleItems.Add(new Item { Text = item.Text });
                    }
                }
            }
            else
            {
                var maxLevel = sourceData.MaximumNesting;

                if (pickListIndex >= maxLevel)
                {
                    var parents = new List<Item>();
                    GetTreeParents(sourceData.Items, ref parents);
                    // Moves the index back past the all-items entry and the level entries, then
                    // forward by one for the parent the pick list leaves out. Example: with
                    // MaximumNesting 3, index 4 gives parents[2].
                    var selectedParent = parents[pickListIndex.Value - maxLevel + 1];
                    foreach (var item in selectedParent.Items)
                    {
                        targetData.SingleItems.Add(new Item { Text = item.Text });
                    }
                }
                else
                {
                    // The index equals the level number because pick-list entry n, counted from 1,
                    // was built for level n.
                    var level = pickListIndex.Value;
                    var items = new List<Item>();
                    GetTreeItemsOnLevel(sourceData, level, ref items);
                    foreach (var item in items)
                    {
                        targetData.SingleItems.Add(new Item { Text = item.Text });
                    }
                }
            }
        }

        /// <summary>
        /// The Convert_TreeTo wrappers share TreeToISingle and differ only in the target class they
        /// fill.
        /// </summary>
        private static ContentData Convert_TreeToSingle(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleData();
            TreeToISingle((TreeData)sourceData, targetData, pickListIndex);
            return targetData;
        }
        private static ContentData Convert_TreeToSingleWithCheck(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleWithCheckData();
            TreeToISingle((TreeData)sourceData, targetData, pickListIndex);
            return targetData;
        }
        private static ContentData Convert_TreeToSingleWithImage(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new SingleWithImageData();
            TreeToISingle((TreeData)sourceData, targetData, pickListIndex);
            return targetData;
        }
        private static ContentData Convert_TreeToTwin(ContentData sourceData, int? pickListIndex)
        {
            var targetData = new TwinData();
            TreeToISingle((TreeData)sourceData, targetData, pickListIndex);
            return targetData;
        }
        #endregion
        #endregion

        #region create allowed functions
        #region group to double
        /// <summary>
        /// Allows the split only when items divided by distinct groups, using integer division,
        /// gives more than 1 per group and there are at most 6 groups. Example: 12 items in 3
        /// groups give 4 and pass; 5 items in 3 groups give 1 and are refused; 14 items in 7 groups
        /// are refused by the group limit.
        /// </summary>
        private static ConversionAllowedEnum ConversionAllowed_DoubleToGroup(ContentData sourceData)
        {
            var groups = GetGroups((IDoubleData)sourceData);
            var allCount = sourceData.Items.Count;
            var groupCount = groups.Count;
            var groupSize = allCount / groupCount;
            if (groupSize <= 1 || groupCount > 6)
            {
                return ConversionAllowedEnum.NotAllowed;
            }
            return ConversionAllowedEnum.NoProblem;
        }
        #endregion

        #region log to single
        /// <summary>
        /// A log with more than one context needs the user to pick one; a null or single context
        /// needs nothing.
        /// </summary>
        private static ConversionAllowedEnum ConversionAllowed_LogToSingle(LogData sourceData)
        {
            if (sourceData.Contexts != null && sourceData.Contexts.Count > 1)
            {
                return ConversionAllowedEnum.SelectionRequired;
            }
            return ConversionAllowedEnum.NoProblem;
        }
        /// <summary>
        /// Same context test, but the result also asks for more data in both cases.
        /// </summary>
        private static ConversionAllowedEnum ConversionAllowed_LogToSingleWith(LogData sourceData)
        {
            if (sourceData.Contexts != null && sourceData.Contexts.Count > 1)
            {
                return ConversionAllowedEnum.SelectionAndMoreDataRequired;
            }
            return ConversionAllowedEnum.MoreDataRequired;
        }
        #endregion
        #endregion

        /// <summary>
        /// Null templates give false. Otherwise any status except NotAllowed counts as allowed,
        /// including those that ask for a selection or more data.
        /// </summary>
        public static bool IsConversionAllowed(Template sourceTemplate, WordwallGame sourceGame, Template targetTemplate, ConvertSourceEnum source = ConvertSourceEnum.Auto)
        {
            if (sourceTemplate == null || targetTemplate == null)
            {
                return false;
            }
            var conversionAllowed = GetConversionAllowed(sourceTemplate, sourceGame, targetTemplate, source).Allowed;
            return conversionAllowed != ConversionAllowedEnum.NotAllowed;
        }

        /// <summary>
        /// First rejects a target of the same template type and unavailable targets. For anything
        /// the table allows, it runs a full trial conversion with no pick-list index and rejects
        /// the conversion if that returns null or the result's validity blocks conversion. Only
        /// then does StatusToAllowed turn the table status into the returned value.
        /// </summary>
        public static ConversionAllowed GetConversionAllowed(Template sourceTemplate, WordwallGame sourceGame, Template targetTemplate, ConvertSourceEnum source = ConvertSourceEnum.Auto)
        {
            try
            {
                if (sourceTemplate.GetType() == targetTemplate.GetType())
                {
                    return ConversionAllowed.NotAllowed;
                }
                if (!targetTemplate.IsAvailable)
                {
                    return ConversionAllowed.NotAllowed;
                }

                var status = GetConversionStatus(sourceTemplate, sourceGame, targetTemplate, source);

                if (status.Allowed != ConversionAllowedEnum.NotAllowed)
                {
                    // The trial passes a null index, which the shown decoders treat as 0, so a
                    // selection conversion is checked only for its first choice.
                    var convertedTemplate = CreateConvertedTemplate(sourceTemplate, sourceGame, targetTemplate, source);

                    if (convertedTemplate == null || convertedTemplate.ValidityStatus == ValidityEnum.BlockProgressAndConversion || convertedTemplate.ValidityStatus == ValidityEnum.OKButBlockConversion)
                    {
                        return ConversionAllowed.NotAllowed;
                    }
                }
                var conversionAllowed = ConversionStatus.StatusToAllowed(status, sourceTemplate, sourceGame);
                return conversionAllowed;
            }
            catch (Exception)
            {
                // some weird new template type can't be converted, so convertedTemplate for validation is null and this will error
                return ConversionAllowed.NotAllowed;
            }
        }

        /// <summary>
        /// Makes a new instance of the target's exact type, which needs a public parameterless
        /// constructor. Its input is the log, converted by the log's own function, when the status
        /// sets UseLog, and the source template's content otherwise. The converter's result is
        /// copied in, pruned and checked against entry modes; null comes back if they cannot be
        /// made compatible. The pick-list index passes unchanged to both the log and data
        /// converters.
        /// </summary>
        public static Template CreateConvertedTemplate(Template sourceTemplate, WordwallGame sourceGame, Template targetTemplate, ConvertSourceEnum source, int? pickListIndex = null)
        {
            var convertedTemplate = (Template)Activator.CreateInstance(targetTemplate.GetType());
            var status = GetConversionStatus(sourceTemplate, sourceGame, targetTemplate, source);
            // A status without a converter stops here, whatever its Allowed value says.
            if (status.DataConvertFunction == null)
            {
                throw new NotImplementedException("must define DataConvertFunction");
            }
            ContentData logData;
            if (status.UseLog)
            {
                // The log converter receives the target data type and the pick-list index.
                logData = sourceGame.Log.ConvertFunc(sourceGame.Log, targetTemplate.ContentData.GetType(), pickListIndex);
            }
            else
            {
                logData = sourceTemplate.ContentData;
            }

            var convertedData = status.DataConvertFunction(logData, pickListIndex);
            // Copies into the new template's own ContentData instead of assigning the converter's
            // result to it.
            convertedTemplate.ContentData.CopyItems(convertedData);
            // ReSharper disable once CSharpWarnings::CS0618
            convertedTemplate.Prune();
            // GetConversionAllowed treats this null result as NotAllowed.
            if (!convertedTemplate.MakeEntryModesCompatibleWithData())
            {
                return null;
            }
            return convertedTemplate;
        }

        #region add conversion functions
        #region single source
        /// <summary>
        /// Fallback keys tried in this order when the exact data type has no entry; a type that
        /// implements several of them uses the first one that has a matching target.
        /// </summary>
        private static readonly Type[] dataInterfaces = new[]
        {
            typeof (IGroupData), typeof(IDoubleData), typeof(ISingleData)
        };

        /// <summary>
        /// Maps source type to target type to status; only the static constructor fills it, through
        /// AddAllowedConversion.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Type, ConversionStatus>> DataConversionAllowedDictionary = new Dictionary<Type, Dictionary<Type, ConversionStatus>>();

        /// <summary>
        /// Registers a fixed allowed value; a later call for the same pair replaces the earlier
        /// entry.
        /// </summary>
        private static void AddAllowedConversion(Type from, Type to, ConversionAllowedEnum allowed, Func<ContentData, int?, ContentData> dataConvertFunc, Func<Template, IEnumerable<string>> pickListFunc = null)
        {
            Dictionary<Type, ConversionStatus> targets;
            if (!DataConversionAllowedDictionary.TryGetValue(@from, out targets))
            {
                targets = new Dictionary<Type, ConversionStatus>();
                DataConversionAllowedDictionary[@from] = targets;
            }
            targets[to] = new ConversionStatus(allowed, dataConvertFunc, pickListFunc);
        }
        /// <summary>
        /// Same as above, except that allowedFunc computes the allowed value from the source data
        /// when asked.
        /// </summary>
        private static void AddAllowedConversion(Type from, Type to, Func<ContentData, ConversionAllowedEnum> allowedFunc, Func<ContentData, int?, ContentData> dataConvertFunc, Func<Template, IEnumerable<string>> pickListFunc = null)
        {
            Dictionary<Type, ConversionStatus> targets;
            if (!DataConversionAllowedDictionary.TryGetValue(@from, out targets))
            {
                targets = new Dictionary<Type, ConversionStatus>();
                DataConversionAllowedDictionary[@from] = targets;
            }
            targets[to] = new ConversionStatus(allowedFunc, dataConvertFunc, pickListFunc);
        }

        /// <summary>
        /// Registers every supported pairing. Most sources are interface keys reached through
        /// dataInterfaces, while GroupData, QuizData and TreeData are concrete keys found by the
        /// exact lookup first. Same-shape pairs use Convert_NoChange. Each entry whose status asks
        /// for a selection is registered with the pick-list builder whose positions its converter
        /// decodes.
        /// </summary>
        static ConversionManager()
        {
            #region single to type
            AddAllowedConversion(typeof(ISingleData), typeof(DoubleData), ConversionAllowedEnum.MoreDataRequired,
                Convert_SingleToDouble);
            AddAllowedConversion(typeof(ISingleData), typeof(DoubleWithLabelsData),
                ConversionAllowedEnum.MoreDataRequired, Convert_SingleToDoubleWithLabels);
            AddAllowedConversion(typeof(ISingleData), typeof(SeatingData), ConversionAllowedEnum.MoreDataRequired,
                Convert_SingleToSeating);
            AddAllowedConversion(typeof(ISingleData), typeof(SingleData), ConversionAllowedEnum.NoProblem,
                Convert_SingleToSingle);
            AddAllowedConversion(typeof(ISingleData), typeof(SingleWithCheckData),
                ConversionAllowedEnum.MoreDataRequired, Convert_SingleToSingleWithCheck);
            AddAllowedConversion(typeof(ISingleData), typeof(SingleWithImageData),
                ConversionAllowedEnum.MoreDataRequired, Convert_SingleToSingleWithImage);
            AddAllowedConversion(typeof(ISingleData), typeof(SoloWithMarkupData),
                ConversionAllowedEnum.MoreDataRequired, Convert_SingleToSoloWithMarkup);
            AddAllowedConversion(typeof(ISingleData), typeof(TreeData), ConversionAllowedEnum.MoreDataRequired,
                Convert_SingleToTree);
            AddAllowedConversion(typeof(ISingleData), typeof(TwinData), ConversionAllowedEnum.MoreDataRequired,
                Convert_SingleToTwin);
            #endregion

            #region double to type
            AddAllowedConversion(typeof(IDoubleData), typeof(DoubleData), ConversionAllowedEnum.NoProblem,
                Convert_DoubleToDouble);
            AddAllowedConversion(typeof(IDoubleData), typeof(GroupData), ConversionAllowed_DoubleToGroup,
                Convert_DoubleToGroup);
            AddAllowedConversion(typeof(IDoubleData), typeof(QuizData), ConversionAllowedEnum.NoProblem,
                Convert_DoubleToQuiz);
            AddAllowedConversion(typeof(IDoubleData), typeof(SingleData), ConversionAllowedEnum.SelectionRequired,
                Convert_DoubleToSingle, PickList_DoubleToSingle);
            AddAllowedConversion(typeof(IDoubleData), typeof(SingleWithCheckData), ConversionAllowedEnum.SelectionRequired,
                Convert_DoubleToSingleWithCheck, PickList_DoubleToSingle);
            AddAllowedConversion(typeof(IDoubleData), typeof(SingleWithImageData),
                ConversionAllowedEnum.SelectionAndMoreDataRequired, Convert_DoubleToSingleWithImage, PickList_DoubleToSingle);
            AddAllowedConversion(typeof(IDoubleData), typeof(TreeData), ConversionAllowedEnum.NoProblem,
                Convert_DoubleToTree);
            AddAllowedConversion(typeof(IDoubleData), typeof(TwinData),
                ConversionAllowedEnum.SelectionAndMoreDataRequired, Convert_DoubleToTwinData, PickList_DoubleToSingle);
            #endregion

            #region group to type
            AddAllowedConversion(typeof(IGroupData), typeof(DoubleData), ConversionAllowedEnum.NoProblem,
                Convert_GroupToDouble);
            // Keyed on the concrete GroupData, so the exact lookup finds it before any IGroupData
            // entry is tried.
            AddAllowedConversion(typeof(GroupData), typeof(GroupData), ConversionAllowedEnum.NoProblem,
                Convert_NoChange);
            AddAllowedConversion(typeof(IGroupData), typeof(QuizData), ConversionAllowedEnum.NoProblem,
                Convert_GroupToQuiz);
            AddAllowedConversion(typeof(IGroupData), typeof(SingleData), ConversionAllowedEnum.SelectionRequired,
                Convert_GroupToSingle, PickList_GroupToSingle);
            AddAllowedConversion(typeof(IGroupData), typeof(SingleWithCheckData),
                ConversionAllowedEnum.SelectionRequired, Convert_GroupToSingleWithCheck, PickList_GroupToSingle);
            AddAllowedConversion(typeof(IGroupData), typeof(SingleWithImageData),
                ConversionAllowedEnum.SelectionAndMoreDataRequired, Convert_GroupToSingleWithImage, PickList_GroupToSingle);
            AddAllowedConversion(typeof(IGroupData), typeof(TreeData), ConversionAllowedEnum.NoProblem,
                Convert_GroupToTree);
            AddAllowedConversion(typeof(IGroupData), typeof(TwinData), ConversionAllowedEnum.SelectionAndMoreDataRequired,
                Convert_GroupToTwinData, PickList_GroupToSingle);
            #endregion

            #region quiz to type
            AddAllowedConversion(typeof(QuizData), typeof(DoubleData), ConversionAllowedEnum.NoProblem,
                Convert_QuizToDouble);
            AddAllowedConversion(typeof(QuizData), typeof(QuizData), ConversionAllowedEnum.NoProblem,
                Convert_NoChange);
            AddAllowedConversion(typeof(QuizData), typeof(SingleData), ConversionAllowedEnum.SelectionRequired,
                Convert_QuizToSingle, PickList_QuizToSingle);
            AddAllowedConversion(typeof(QuizData), typeof(SingleWithCheckData), ConversionAllowedEnum.SelectionRequired,
                Convert_QuizToSingleWithCheck, PickList_QuizToSingle);
            AddAllowedConversion(typeof(QuizData), typeof(SingleWithImageData),
                ConversionAllowedEnum.SelectionAndMoreDataRequired, Convert_QuizToSingleWithImage, PickList_QuizToSingle);
            AddAllowedConversion(typeof(QuizData), typeof(TreeData), ConversionAllowedEnum.NoProblem,
                Convert_QuizToTree);
            AddAllowedConversion(typeof(QuizData), typeof(TwinData), ConversionAllowedEnum.SelectionAndMoreDataRequired,
                Convert_QuizToTwin, PickList_QuizToSingle);
            #endregion

            #region tree to type
            AddAllowedConversion(typeof(TreeData), typeof(GroupData), ConversionAllowedEnum.NoProblem,
                Convert_TreeToGroup);
            AddAllowedConversion(typeof(TreeData), typeof(SingleData), ConversionAllowedEnum.SelectionRequired,
                Convert_TreeToSingle, PickList_TreeToSingle);
            AddAllowedConversion(typeof(TreeData), typeof(SingleWithCheckData), ConversionAllowedEnum.SelectionRequired,
                Convert_TreeToSingleWithCheck, PickList_TreeToSingle);
            AddAllowedConversion(typeof(TreeData), typeof(SingleWithImageData), ConversionAllowedEnum.SelectionRequired,
                Convert_TreeToSingleWithImage, PickList_TreeToSingle);
            AddAllowedConversion(typeof(TreeData), typeof(TreeData), ConversionAllowedEnum.NoProblem,
                Convert_NoChange);
            AddAllowedConversion(typeof(TreeData), typeof(TwinData), ConversionAllowedEnum.SelectionRequired,
                Convert_TreeToTwin, PickList_TreeToSingle);
            #endregion
            #endregion
        }

        /// <summary>
        /// A log counts only when the game, its log and IsConvertable are all present and true.
        /// Auto prefers such a log and falls back to the template content, Content ignores any log,
        /// and Log refuses when there is none.
        /// </summary>
        private static ConversionStatus GetConversionStatus(Template sourceTemplate, WordwallGame sourceGame, Template targetTemplate, ConvertSourceEnum source)
        {
            var hasLog = sourceGame != null && sourceGame.Log != null && sourceGame.Log.IsConvertable;
            switch (source)
            {
                case ConvertSourceEnum.Auto:
                    if (hasLog)
                    {
                        return GetLogConversionStatus(sourceGame.Log, targetTemplate);
                    }
                    return GetConversionStatus(sourceTemplate.ContentData.GetType(), targetTemplate.ContentData.GetType());
                case ConvertSourceEnum.Content:
                    return GetConversionStatus(sourceTemplate.ContentData.GetType(), targetTemplate.ContentData.GetType());
                case ConvertSourceEnum.Log:
                    if (hasLog)
                    {
                        return GetLogConversionStatus(sourceGame.Log, targetTemplate);
                    }
                    return ConversionStatus.NotAllowed;
                default:
                    throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Asks the log which data type it can offer for the target, looks that pairing up, then
        /// adapts a copy. When the log supplies its own pick list, the status becomes a selection
        /// one using that list. UseLog tells CreateConvertedTemplate to run the log's converter
        /// first. Example: a NoProblem entry becomes SelectionRequired once the log provides a
        /// list.
        /// </summary>
        private static ConversionStatus GetLogConversionStatus(LogData log, Template targetTemplate)
        {
            var targetType = targetTemplate.ContentData.GetType();
            //Get conversion status first 
            var logStatus = GetConversionStatus(log.ConvertTypeFunc(targetType), targetType);
            // A plain refusal is returned as it is; one with an allowed function goes on, since
            // that function decides from the data.
            if (logStatus.Allowed == ConversionAllowedEnum.NotAllowed && logStatus.AllowedFunction == null)
            {
                return logStatus;
            }
            logStatus = new ConversionStatus(logStatus); //copy to avoid changing type map
            IEnumerable<string> pickList = null;
            if (log.ConvertPickListFunc != null)
            {
                pickList = log.ConvertPickListFunc(log, targetTemplate.ContentData.GetType());
            }

            if (pickList != null)
            {
                // A table entry that already has its own pick list cannot take the log's as well,
                // so that pairing is refused.
                if (logStatus.PickListFunction != null)
                {
                    return ConversionStatus.NotAllowed;
                }
                // The lambda ignores its template argument and returns the list fetched from the
                // log above.
                logStatus.PickListFunction = template => pickList;
                // Adds the selection step to whatever the entry already asked for:
                // MoreDataRequired becomes SelectionAndMoreDataRequired and NoProblem becomes
                // SelectionRequired.
                if (logStatus.Allowed == ConversionAllowedEnum.MoreDataRequired)
                {
                    logStatus.Allowed = ConversionAllowedEnum.SelectionAndMoreDataRequired;
                }
                if (logStatus.Allowed == ConversionAllowedEnum.NoProblem)
                {
                    logStatus.Allowed = ConversionAllowedEnum.SelectionRequired;
                }
            }
            logStatus.UseLog = true;

            return logStatus;
        }

        /// <summary>
        /// Tries the exact source type first, then the interfaces in dataInterfaces order, and
        /// returns the shared NotAllowed status when nothing matches. Example: QuizData hits its
        /// own row, while a type implementing only IDoubleData reaches the IDoubleData row.
        /// </summary>
        private static ConversionStatus GetConversionStatus(Type sourceContentDataType, Type targetContentDataType)
        {
            Dictionary<Type, ConversionStatus> targets = null;

            ConversionStatus status;
            if (DataConversionAllowedDictionary.TryGetValue(sourceContentDataType, out targets))
            {
                if (targets.TryGetValue(targetContentDataType, out status))
                {
                    return status;
                }
            }
            foreach (Type type in dataInterfaces)
            {
                if (type.IsAssignableFrom(sourceContentDataType))
                {
                    if (DataConversionAllowedDictionary.TryGetValue(type, out targets))
                    {
                        if (targets.TryGetValue(targetContentDataType, out status))
                        {
                            return status;
                        }
                    }
                }
            }
            return ConversionStatus.NotAllowed;
        }
        #endregion

        /// <summary>
        /// Returns the distinct non-blank second sides in first-seen order, compared ignoring case
        /// and keeping the first spelling. Example: Animal, tree, animal give [Animal, tree].
        /// </summary>
        private static List<string> GetGroups(IDoubleData theData)
        {
            var groups = new List<string>();
            foreach (var item in theData.DoubleItems)
            {
                if (!string.IsNullOrWhiteSpace(item.Text1) && !groups.Contains(t => string.Equals(t, item.Text1, StringComparison.InvariantCultureIgnoreCase)))
                {
                    groups.Add(item.Text1);
                }
            }
            return groups;
        }
    }
}
