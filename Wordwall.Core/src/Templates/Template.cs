using System;
using System.Collections.Generic;
using System.Reflection;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.ContentToolbars;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;
using System.Linq;
using System.Xml;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates
{
    /// <summary>
    /// Represents one entity of game content from which individual games can be derived. 
    /// </summary>
    public abstract class Template
    {
        #region Constants (protected)
        /// <summary>
        /// Template ids are saved in XML and fold into global game ids, so existing values must not
        /// be renumbered or reused.
        /// </summary>
        protected const int Flip = 1;
        protected const int Group = 2;
        protected const int Match = 3;
        protected const int Opinion = 4;
        protected const int Quiz = 5;
        protected const int Rank = 6;
        protected const int Simple = 7;
        protected const int Wheel = 8;
        protected const int SentenceMaker = 9;
        protected const int Wordsearch = 10;
        protected const int Crossword = 11;
        protected const int OldSeating = 12;
        protected const int WordMaker = 13;
        protected const int Row = 14;
        protected const int ImageReveal = 15;
        protected const int Connect = 16;
        protected const int Brainstorm = 17;
        protected const int CategoryBrainstorm = 18;
        protected const int CircleTime = 19;
        protected const int Spider = 20;
        protected const int Sketch = 21;
        protected const int Label = 22;
        protected const int OldConveyor = 23;
        protected const int TallyTable = 24;
        protected const int Pairs = 25;
        protected const int BarGraph = 26;
        protected const int Twitter = 27;
        protected const int Pickup = 28;
        protected const int News = 29;
        protected const int Number = 30;
        protected const int Maths = 31;
        protected const int Stack = 32;
        protected const int Pad = 33;
        protected const int Check = 34;
        protected const int Boolean = 35;
        protected const int MissingWord = 36;
        protected const int Categorize = 37;
        protected const int GuessTheWord = 38;
        protected const int Combination = 39;
        protected const int HigherOrLower = 40;
        protected const int WordFinder = 41;
        protected const int Graph = 42;
        protected const int Conveyor = 43;
        protected const int Seating = 44;
        #endregion
        #region Properties (abstract)
        /// <summary>
        /// The type of page used by this instance to allow the teacher to input data for this game.
        /// </summary>
        public abstract Type ContentEditorType { get; }
        /// <summary>
        /// Populates the content page with controls, labels, and images saying how to input data for this game.
        /// </summary>
        /// <param name="editor">This template's content page in a content wizard.</param>
        public abstract void ConfigureContentEditor(IContentEditor editor);
        /// <summary>
        /// A number unique to this kind of game.
        /// </summary>
        public abstract int TemplateId { get; }
        /// <summary>
        /// The type of data object that stores the content created with the content editor.
        /// </summary>
        protected abstract Type ContentDataType { get; }
        /// <summary>
        /// Whether or not content entered by the teacher meets this game's minimum data requirements.
        /// </summary>
        public abstract ValidityEnum ValidityStatus { get; }
        public abstract bool MakeEntryModesCompatibleWithData();
        #endregion
        #region Properties (non-virtual)
        public ContentData ContentData { get; private set; }
        /// <summary>
        /// Whether or not there are sufficient resources and data to create games from this template.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                // Availability is stored per concrete type in a shared static map, so all
                // instances of one template share it; types never set count as available.
                if (availabiltyDictionary.TryGetValue(this.GetType(), out var availability))
                    return availability;
                return true;
            }
            set => availabiltyDictionary[GetType()] = value;
        }
        /// <summary>
        /// Whether at least one game created from this template requires no teacher input via a content wizard.
        /// </summary>
        public bool IsContentEntrySkipped
        {
            // A null editor type means the template takes no teacher input.
            get { return this.ContentEditorType == null; }
        }
        public virtual bool IsShareable => true;
        /// <summary>
        /// The most recently selected game in this template and therefore the best one to remember as a setting in a user's device.
        /// </summary>     
        public WordwallGame SelectedGame { get; set; }
        /// <summary>
        /// Every game derived from this template.
        /// </summary>
        public List<WordwallGame> Games { get; private set; }
        /// <summary>
        /// Selects one particular game in <code>Games</code> for player purposes.
        /// </summary>
        /// <param name="typeOfGame"></param>
        public void SelectGameByType(Type typeOfGame)
        {
            // Picks the first game of exactly that type; no match leaves SelectedGame as it was.
            foreach (var game in this.Games)
            {
                if (game.GetType() == typeOfGame)
                {
                    this.SelectedGame = game;
                    break;
                }
            }
        }
        /// <summary>
        /// Name of this template's type without its Template suffix.
        /// </summary>
        public string InternalName
        {
            get
            {
                // remove Template suffix: SimpleTemplate=>Simple
                var name = this.GetType().Name;
                // Assumes the type name ends in Template; a shorter name makes Substring throw.
                return name.Substring(0, name.Length - "Template".Length);
            }
        }
        /// <summary>
        /// Plaintext name of this template, translated if possible.
        /// </summary>
        public string ReadableName
        {
            get
            {
                var title = Resources.ResourceManager.GetString("Template" + this.InternalName + "Title");
                if (title == null)
                {
                    // A missing resource gives the bracketed internal name instead of null.
                    return "[" + this.InternalName + "]";
                }
                return title;
            }
        }
        public override string ToString()
        {
            return this.ReadableName;
        }
        /// <summary>
        /// Plaintext description of this template, translated if possible.
        /// </summary>
        public string ReadableDescription
        {
            get
            {
                return (Resources.ResourceManager.GetString("Template" + this.InternalName + "Description"));
            }
        }
        #endregion
        #region Methods
        protected void PruneSingleImages()
        {
            // Each prune helper casts ContentData to one shape and throws if this template's data
            // is of another kind.
            foreach (var item in ((ISingleData)ContentData).SingleItems)
            {
                item.Image = null;
                item.Sketch = null;
            }
        }
        protected void PruneAllDoubleImages()
        {
            foreach (var item in ((IDoubleData)ContentData).DoubleItems)
            {
                item.Image = null;
                item.Sketch = null;
                item.Image1 = null;
            }
        }
        protected void PrunePrimaryTwinImages()
        {
            foreach (var item in ((TwinData)ContentData).PrimaryItems)
            {
                item.Image = null;
                item.Sketch = null;
            }
        }
        protected void PruneSecondaryTwinImages()
        {
            foreach (var item in ((TwinData)ContentData).SecondaryItems)
            {
                item.Image = null;
                item.Sketch = null;
            }
        }
        protected void PrunePrimaryDoubleImages()
        {
            foreach (var item in ((IDoubleData)ContentData).DoubleItems)
            {
                item.Image = null;
                item.Sketch = null;
            }
        }
        protected void PruneSecondaryDoubleImages()
        {
            // Only the second image is cleared; Sketch stays because it goes with the primary
            // image.
            foreach (var item in ((IDoubleData)ContentData).DoubleItems)
            {
                item.Image1 = null;
            }
        }
        /// <summary>
        /// Deletes every image in <code>ContentData</code>
        /// </summary>
        protected void PruneTreeImages()
        {
            PruneTreeImages(ContentData.Items);
        }
        private void PruneTreeImages(List<Item> items)
        {
            // Recursion stops at items with no child list.
            if (items == null) return;
            foreach (Item item in items)
            {
                item.Image = null;
                item.Sketch = null;
                PruneTreeImages(item.Items);
            }
        }
        public virtual void Prune()
        {
            if (this.ContentData != null)
            {
                this.ContentData.Prune();
            }
        }
        #endregion
        #region Methods (validity)
        public string ValidityError { get; protected set; }
        protected ValidityEnum GetOnlyLettersValidityStatus()
        {
            foreach (var item in ContentData.Items)
            {
                if (item.Text != null)
                {
                    var plainText = item.Text.StripTags();
                    foreach (var letter in plainText)
                    {
                        if (!Char.IsLetter(letter))
                        {
                            // The first item with any non-letter, spaces included, blocks progress
                            // and names that item's plain text.
                            ValidityError = Resources.MessageValidationOnlyLetters.Replace("{0}", plainText);
                            return ValidityEnum.BlockProgress;
                        }
                    }
                }
            }
            return ValidityEnum.OK;
        }
        protected ValidityEnum GetOnlyLettersOrSpacesValidityStatus()
        {
            foreach (var item in ContentData.Items)
            {
                if (item.Text != null)
                {
                    var plainText = item.Text.StripTags();
                    foreach (var letter in plainText)
                    {
                        // Separators such as spaces are allowed here in addition to letters.
                        if (!Char.IsLetter(letter) && !Char.IsSeparator(letter))
                        {
                            ValidityError = String.Format(Resources.MessageValidationOnlyLetters, plainText);
                            return ValidityEnum.BlockProgress;
                        }
                    }
                }
            }
            return ValidityEnum.OK;
        }
        protected ValidityEnum GetMaximumCharactersPerItemValidityStatus(int maximumCharacters)
        {
            foreach (var item in ContentData.Items)
            {
                if (item.Text != null)
                {
                    var plainText = item.Text.StripTags();
                    if (plainText.Length > maximumCharacters)
                    {
                        ValidityError = Resources.MessageValidationMaximumCharacters.Replace("{0}", maximumCharacters.ToString());
                        return ValidityEnum.BlockProgress;
                    }
                }
            }
            return ValidityEnum.OK;
        }
        protected ValidityEnum GetItemRangeValidityStatus(ObservableList<Item> items, int minimumItems, int maxItems)
        {
            // Only non-empty items count towards both limits.
            var noNulls = 0;
            foreach (var it in items)
            {
                if (it.IsEmpty == false)
                    noNulls++;
            }

            if (noNulls < minimumItems)
            {
                if (minimumItems == 1)
                {
                    ValidityError = Resources.MessageValidationMinimumItem;
                }
                else
                {
                    ValidityError = Resources.MessageValidationMinimumItems.Replace("{0}", minimumItems.ToString());
                }
                // Both range failures block conversion as well as progress.
                return ValidityEnum.BlockProgressAndConversion;
            }
            if (noNulls > maxItems)
            {
                ValidityError = Resources.MessageValidationMaximumItems.Replace("{0}", maxItems.ToString());
                return ValidityEnum.BlockProgressAndConversion;
            }
            return ValidityEnum.OK;
        }
        protected ValidityEnum GetItemRangeValidityStatus(int minItems, int maxItems)
        {
            return GetItemRangeValidityStatus(ContentData.Items, minItems, maxItems);
        }
        protected ValidityEnum GetDuplicatesValidityStatus()
        {
            foreach (var it in ((ISingleData)this.ContentData).SingleItems)
            {
                // Duplicates are found case-insensitively after tags are stripped; each pair is
                // checked twice, so cost grows with the square of the count.
                var text = it.Text != null ? it.Text.StripTags().ToLower() : string.Empty;
                foreach (var ot in ((ISingleData)this.ContentData).SingleItems)
                {
                    var otherText = ot.Text != null ? ot.Text.StripTags().ToLower() : string.Empty;
                    // Reference comparison keeps an item from matching itself while equal text in
                    // two items still does.
                    if (!object.ReferenceEquals(ot, it))
                    {
                        if (text == otherText)
                        {
                            this.ValidityError = "No duplicates are allowed";
                            return ValidityEnum.BlockProgressAndConversion;
                        }
                    }
                }
            }
            return ValidityEnum.OK;
        }
        protected ValidityEnum GetMinimumItemsValidityStatus(int minimumItems)
        {
            var okay = ContentData.NotEmptyItemCount >= minimumItems;
            if (okay == false)
            {
                if (minimumItems == 1)
                {
                    ValidityError = Resources.MessageValidationMinimumItem;
                }
                else
                {
                    ValidityError = Resources.MessageValidationMinimumItems.Replace("{0}", minimumItems.ToString());
                }
            }
            return okay ? ValidityEnum.OK : ValidityEnum.BlockProgressAndConversion;
        }
        protected ValidityEnum GetMaximumItemsValidityStatus(int maximumItems)
        {
            var okay = ContentData.NotEmptyItemCount <= maximumItems;
            if (okay == false)
            {
                ValidityError = String.Format("There can't be more than {0} items.", maximumItems);
                // Too many items blocks only progress, unlike the range check, which also blocks
                // conversion.
                return ValidityEnum.BlockProgress;
            }
            else
            {
                return ValidityEnum.OK;
            }
        }
        #endregion
        #region Methods (conversion)
        /// <summary>
        /// Whether or not this template may convert data from one game intended for a different game template.
        /// </summary>
        /// <param name="templateId">The way to describe that other game template.</param>
        public virtual bool CanImport(int templateId)
        {
            return false;
        }
        /// <summary>
        /// Instructs this template how to interpret a set of game content taken from a ContentData instance for another game template.
        /// </summary>
        public virtual void ConvertImportedData(int templateId)
        {
        }
        #endregion
        #region IXmlReadWrite

        /// <summary>
        /// Combines each game's own id with this template's id into a global game id.
        /// </summary>
        public void CalculateGlobalGameIds()
        {
            foreach (var game in Games)
            {
                // Template id is scaled by the constant 20, e.g. game 3 in template 9 gives 183,
                // so ids stay distinct only while internal game ids are below 20.
                game.GlobalGameId = game.InternalGameId + Template.Spider * this.TemplateId;
            }
        }
        /// <summary>
        /// Creates <code>ContentData</code> and all games using it.
        /// </summary>
        protected Template()
        {
            // ContentData must exist before the games, because each game is created with it.
            this.ContentData = (ContentData)System.Activator.CreateInstance(ContentDataType);
            this.Games = new List<WordwallGame>();
            // Games are found by reflection in a namespace named after the template; a type is
            // taken when it is concrete and its name ends with InternalName plus Game.
            var types = Assembly.GetExecutingAssembly().GetTypes().Where(t => string.Equals(t.Namespace, "MILATOR.Wordwall.Core.Games." + this.InternalName, StringComparison.Ordinal));
            foreach (var type in types)
            {
                if (!type.IsAbstract && type.Name.EndsWith(this.InternalName + "Game"))
                {
                    var game = WordwallGame.Create(type, this.ContentData);
                    this.Games.Add(game);
                }
            }
            this.SortGames();
        }
        public void SortGames()
        {
            this.Games.Sort((g1, g2) =>
            {
                // webgame = 1, wordpad = -1, others = 0
                int v1 = (g1.PlayerMode == PlayerModeEnum.Webgame ? 1 : 0) - (g1.PlayerMode == PlayerModeEnum.Wordpad ? 1 : 0);
                int v2 = (g2.PlayerMode == PlayerModeEnum.Webgame ? 1 : 0) - (g2.PlayerMode == PlayerModeEnum.Wordpad ? 1 : 0);
                int x = v1.CompareTo(v2);
                // Then by list ranking, then by readable name.
                if (x == 0) x = CompareListRanking(g1.ListRanking, g2.ListRanking);
                if (x == 0) x = g1.ReadableName.CompareTo(g2.ReadableName);
                return x;
            });
        }

        private int CompareListRanking(int? game1ListRanking, int? game2ListRanking)
        {
            if (!game1ListRanking.HasValue && !game2ListRanking.HasValue) return 0;
            // A game with no ranking sorts before any ranked game.
            if (!game1ListRanking.HasValue) return -1;
            if (!game2ListRanking.HasValue) return 1;
            return game1ListRanking.Value.CompareTo(game2ListRanking.Value);
        }

        /// <summary>
        /// Creates a template for each kind of game in the core assembly.
        /// </summary>
        public static List<Template> GetTemplates()
        {
            var templates = new List<Template>();
            var types = Assembly.GetExecutingAssembly().GetTypes().Where(t => string.Equals(t.Namespace, "MILATOR.Wordwall.Core.Templates", StringComparison.Ordinal));
            foreach (var type in types)
            {
                // Every concrete type in this namespace ending in Template is built through its
                // parameterless constructor.
                if (!type.IsAbstract && type.Name.EndsWith("Template"))
                {
                    templates.Add((Template)System.Activator.CreateInstance(type));
                }
            }
            return templates;
        }
        /// <summary>
        /// Populates a content toolbar with controls to help content entry into an editor.
        /// </summary>
        /// <param name="toolbar"></param>
        /// <param name="index"></param>
        public virtual void ConfigureContentToolbar(IContentToolbar toolbar, int index)
        {
        }

        private static readonly Dictionary<Type, bool> availabiltyDictionary = new Dictionary<Type, bool>();
        public void Write(XmlTextWriter xml)
        {
            xml.WriteStartElement(Xml.TemplateElement);
            xml.WriteAttributeString(Xml.TypeAttribute, this.TemplateId.ToString());
            // write content data
            ContentData.Write(xml);
            // write selected settings for all games
            if (Games != null)
            {
                foreach (var game in this.Games)
                {
                    // Games whose options are all default are not written; on read they keep their
                    // defaults.
                    if (!game.AreAllOptionsDefault)
                    {
                        game.Write(xml);
                    }
                }
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Loads both a set of game content and whatever game settings were selected by the teacher when they saved the former.
        /// </summary>
        public void Read(XmlTextReader xml)
        {
            // Reads at most 100 child elements, which stops a runaway loop on malformed input.
            for (int i = 0; i < 100; i++)
            {
                var element = xml.GoToElement(null, Xml.TemplateElement);
                // A null element means the template element has ended.
                if (element == null) break;

                bool read = false;
                if (!read && element == Xml.OptionElement)
                {
                    // legacy - options no longer exist
                    read = true;
                }
                if (!read && element == Xml.GameElement)
                {
                    // find the selected game to load, if it's present
                    var gameIdString = xml.GetAttribute(Xml.TypeAttribute);
                    int gameId;
                    if (int.TryParse(gameIdString, out gameId))
                    {
                        foreach (var game in this.Games)
                        {
                            // Game settings whose id matches no current game are skipped without
                            // error.
                            if (game.InternalGameId == gameId)
                            {
                                game.Read(xml);
                                break;
                            }
                        }
                    }
                    read = true;
                }
                if (!read && element == Xml.DataElement)
                {
                    ContentData.Read(xml);
                    read = true;
                }

                // Any unknown child element aborts the whole load.
                if (!read) throw new XmlException("element <" + element + "> not recognised");
            }
        }
        public ViewModel ViewModel { get; set; }
        #endregion
    }
}
