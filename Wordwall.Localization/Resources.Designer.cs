namespace MILATOR.Wordwall.Localization
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("MILATOR.Wordwall.Localization.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wordwall.
        /// </summary>
        public static string AppTitle
        {
            get { return ResourceManager.GetString("AppTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Anonymous {0}.
        /// </summary>
        public static string ClassAnonymous
        {
            get { return ResourceManager.GetString("ClassAnonymous", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Forename.
        /// </summary>
        public static string ClassForename
        {
            get { return ResourceManager.GetString("ClassForename", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Surname.
        /// </summary>
        public static string ClassSurname
        {
            get { return ResourceManager.GetString("ClassSurname", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Teacher.
        /// </summary>
        public static string ClassTeacher
        {
            get { return ResourceManager.GetString("ClassTeacher", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Featured.
        /// </summary>
        public static string CommunityHomeFeatured
        {
            get { return ResourceManager.GetString("CommunityHomeFeatured", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recent uploads.
        /// </summary>
        public static string CommunityHomeRecentUploads
        {
            get { return ResourceManager.GetString("CommunityHomeRecentUploads", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Home.
        /// </summary>
        public static string CommunityHomeTitle
        {
            get { return ResourceManager.GetString("CommunityHomeTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Top downloads.
        /// </summary>
        public static string CommunityHomeTopDownloads
        {
            get { return ResourceManager.GetString("CommunityHomeTopDownloads", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} comment.
        /// </summary>
        public static string CommunityResourceComments
        {
            get { return ResourceManager.GetString("CommunityResourceComments", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Report.
        /// </summary>
        public static string CommunityResourceFlag
        {
            get { return ResourceManager.GetString("CommunityResourceFlag", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} like.
        /// </summary>
        public static string CommunityResourceLikeCount
        {
            get { return ResourceManager.GetString("CommunityResourceLikeCount", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string CommunityResourceRemove
        {
            get { return ResourceManager.GetString("CommunityResourceRemove", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Community resources (old format).
        /// </summary>
        public static string CommunityResourcesOldFormat
        {
            get { return ResourceManager.GetString("CommunityResourcesOldFormat", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to All ages.
        /// </summary>
        public static string CommunitySearchAllAges
        {
            get { return ResourceManager.GetString("CommunitySearchAllAges", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to All subjects.
        /// </summary>
        public static string CommunitySearchAllSubjects
        {
            get { return ResourceManager.GetString("CommunitySearchAllSubjects", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to My school's activities.
        /// </summary>
        public static string CommunityUserListForLicence
        {
            get { return ResourceManager.GetString("CommunityUserListForLicence", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to My activities.
        /// </summary>
        public static string CommunityUserListForUser
        {
            get { return ResourceManager.GetString("CommunityUserListForUser", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Logged in as {0}..
        /// </summary>
        public static string CommunityUserLoggedIn
        {
            get { return ResourceManager.GetString("CommunityUserLoggedIn", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Log out.
        /// </summary>
        public static string CommunityUserLogOut
        {
            get { return ResourceManager.GetString("CommunityUserLogOut", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add category.
        /// </summary>
        public static string ContentAddCategory
        {
            get { return ResourceManager.GetString("ContentAddCategory", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string ContentBarGraphCategoryTitle
        {
            get { return ResourceManager.GetString("ContentBarGraphCategoryTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Frequency.
        /// </summary>
        public static string ContentBarGraphFrequency
        {
            get { return ResourceManager.GetString("ContentBarGraphFrequency", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Frequency.
        /// </summary>
        public static string ContentBarGraphFrequencyTitle
        {
            get { return ResourceManager.GetString("ContentBarGraphFrequencyTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Graph title.
        /// </summary>
        public static string ContentBarGraphMainTitle
        {
            get { return ResourceManager.GetString("ContentBarGraphMainTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add category.
        /// </summary>
        public static string ContentCategorizeAddCategory
        {
            get { return ResourceManager.GetString("ContentCategorizeAddCategory", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add item.
        /// </summary>
        public static string ContentCategorizeAddItem
        {
            get { return ResourceManager.GetString("ContentCategorizeAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Categories.
        /// </summary>
        public static string ContentCategorizeCategories
        {
            get { return ResourceManager.GetString("ContentCategorizeCategories", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items.
        /// </summary>
        public static string ContentCategorizeItems
        {
            get { return ResourceManager.GetString("ContentCategorizeItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string ContentCategory
        {
            get { return ResourceManager.GetString("ContentCategory", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Categories.
        /// </summary>
        public static string ContentCategoryBrainstormCategories
        {
            get { return ResourceManager.GetString("ContentCategoryBrainstormCategories", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items.
        /// </summary>
        public static string ContentConveyorItems
        {
            get { return ResourceManager.GetString("ContentConveyorItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Points.
        /// </summary>
        public static string ContentConveyorPoints
        {
            get { return ResourceManager.GetString("ContentConveyorPoints", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add word.
        /// </summary>
        public static string ContentCrosswordAddItem
        {
            get { return ResourceManager.GetString("ContentCrosswordAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Answers.
        /// </summary>
        public static string ContentCrosswordAnswers
        {
            get { return ResourceManager.GetString("ContentCrosswordAnswers", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clues.
        /// </summary>
        public static string ContentCrosswordClues
        {
            get { return ResourceManager.GetString("ContentCrosswordClues", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add card.
        /// </summary>
        public static string ContentFlipAddItem
        {
            get { return ResourceManager.GetString("ContentFlipAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string ContentFlipBack
        {
            get { return ResourceManager.GetString("ContentFlipBack", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Front.
        /// </summary>
        public static string ContentFlipFront
        {
            get { return ResourceManager.GetString("ContentFlipFront", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cards.
        /// </summary>
        public static string ContentFlipTitle
        {
            get { return ResourceManager.GetString("ContentFlipTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add group.
        /// </summary>
        public static string ContentGroupAddGroup
        {
            get { return ResourceManager.GetString("ContentGroupAddGroup", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add item.
        /// </summary>
        public static string ContentGroupAddItem
        {
            get { return ResourceManager.GetString("ContentGroupAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group {0}.
        /// </summary>
        public static string ContentGroupDefault
        {
            get { return ResourceManager.GetString("ContentGroupDefault", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Groups of items.
        /// </summary>
        public static string ContentGroupsOfItems
        {
            get { return ResourceManager.GetString("ContentGroupsOfItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add phrase.
        /// </summary>
        public static string ContentGuessTheWordAddItem
        {
            get { return ResourceManager.GetString("ContentGuessTheWordAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clues.
        /// </summary>
        public static string ContentGuessTheWordClues
        {
            get { return ResourceManager.GetString("ContentGuessTheWordClues", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phrases.
        /// </summary>
        public static string ContentGuessTheWordPhrases
        {
            get { return ResourceManager.GetString("ContentGuessTheWordPhrases", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phrases and clues.
        /// </summary>
        public static string ContentGuessTheWordTitle
        {
            get { return ResourceManager.GetString("ContentGuessTheWordTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item.
        /// </summary>
        public static string ContentHigherOrLowerItem
        {
            get { return ResourceManager.GetString("ContentHigherOrLowerItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items and values.
        /// </summary>
        public static string ContentHigherOrLowerTitle
        {
            get { return ResourceManager.GetString("ContentHigherOrLowerTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string ContentHigherOrLowerValue
        {
            get { return ResourceManager.GetString("ContentHigherOrLowerValue", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add word.
        /// </summary>
        public static string ContentImageRevealAdd
        {
            get { return ResourceManager.GetString("ContentImageRevealAdd", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Image.
        /// </summary>
        public static string ContentImageRevealImage
        {
            get { return ResourceManager.GetString("ContentImageRevealImage", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Words.
        /// </summary>
        public static string ContentImageRevealWords
        {
            get { return ResourceManager.GetString("ContentImageRevealWords", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Each frequency must be a whole number..
        /// </summary>
        public static string ContentIntegerInvalid
        {
            get { return ResourceManager.GetString("ContentIntegerInvalid", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 item.
        /// </summary>
        public static string ContentItem
        {
            get { return ResourceManager.GetString("ContentItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Paste 1 item.
        /// </summary>
        public static string ContentItemPaste
        {
            get { return ResourceManager.GetString("ContentItemPaste", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} items.
        /// </summary>
        public static string ContentItems
        {
            get { return ResourceManager.GetString("ContentItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Paste {0} items.
        /// </summary>
        public static string ContentItemsPaste
        {
            get { return ResourceManager.GetString("ContentItemsPaste", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add label.
        /// </summary>
        public static string ContentLabelAddItem
        {
            get { return ResourceManager.GetString("ContentLabelAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Place every label on the image, or none of them..
        /// </summary>
        public static string ContentLabelAllOrNothing
        {
            get { return ResourceManager.GetString("ContentLabelAllOrNothing", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Image.
        /// </summary>
        public static string ContentLabelSetImage
        {
            get { return ResourceManager.GetString("ContentLabelSetImage", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Labels.
        /// </summary>
        public static string ContentLabelSetLabels
        {
            get { return ResourceManager.GetString("ContentLabelSetLabels", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add keyword.
        /// </summary>
        public static string ContentMatchAddItem
        {
            get { return ResourceManager.GetString("ContentMatchAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Definition.
        /// </summary>
        public static string ContentMatchDefinition
        {
            get { return ResourceManager.GetString("ContentMatchDefinition", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Keyword.
        /// </summary>
        public static string ContentMatchKeyword
        {
            get { return ResourceManager.GetString("ContentMatchKeyword", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Keywords and definitions.
        /// </summary>
        public static string ContentMatchTitle
        {
            get { return ResourceManager.GetString("ContentMatchTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Answer.
        /// </summary>
        public static string ContentMathsAnswer
        {
            get { return ResourceManager.GetString("ContentMathsAnswer", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Question.
        /// </summary>
        public static string ContentMathsQuestion
        {
            get { return ResourceManager.GetString("ContentMathsQuestion", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type or paste the web address (URL) of the news feed to show..
        /// </summary>
        public static string ContentNewsInstructBody
        {
            get { return ResourceManager.GetString("ContentNewsInstructBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to News feed address.
        /// </summary>
        public static string ContentNewsInstructHeader
        {
            get { return ResourceManager.GetString("ContentNewsInstructHeader", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No content needed.
        /// </summary>
        public static string ContentNoData
        {
            get { return ResourceManager.GetString("ContentNoData", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add descriptor.
        /// </summary>
        public static string ContentOpinionAddDescriptor
        {
            get { return ResourceManager.GetString("ContentOpinionAddDescriptor", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add item.
        /// </summary>
        public static string ContentOpinionAddItem
        {
            get { return ResourceManager.GetString("ContentOpinionAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Agreement.
        /// </summary>
        public static string ContentOpinionAgreementDescriptorTitle
        {
            get { return ResourceManager.GetString("ContentOpinionAgreementDescriptorTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Totally disagree,Completely disagree,Strongly disagree,Disagree,Slightly disagree,Slightly agree,Agree,Strongly agree,Completely agree,Totally agree.
        /// </summary>
        public static string ContentOpinionAgreementDescriptors10
        {
            get { return ResourceManager.GetString("ContentOpinionAgreementDescriptors10", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disagree,Agree.
        /// </summary>
        public static string ContentOpinionAgreementDescriptors2
        {
            get { return ResourceManager.GetString("ContentOpinionAgreementDescriptors2", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disagree,Neutral,Agree.
        /// </summary>
        public static string ContentOpinionAgreementDescriptors3
        {
            get { return ResourceManager.GetString("ContentOpinionAgreementDescriptors3", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Strongly disagree,Disagree,Agree,Strongly agree.
        /// </summary>
        public static string ContentOpinionAgreementDescriptors4
        {
            get { return ResourceManager.GetString("ContentOpinionAgreementDescriptors4", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Strongly disagree,Disagree,Neutral,Agree,Strongly agree.
        /// </summary>
        public static string ContentOpinionAgreementDescriptors5
        {
            get { return ResourceManager.GetString("ContentOpinionAgreementDescriptors5", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Strongly disagree,Disagree,Slightly disagree,Slightly agree,Agree,Strongly agree.
        /// </summary>
        public static string ContentOpinionAgreementDescriptors6
        {
            get { return ResourceManager.GetString("ContentOpinionAgreementDescriptors6", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Strongly disagree,Disagree,Slightly disagree,Neutral,Slightly agree,Agree,Strongly agree.
        /// </summary>
        public static string ContentOpinionAgreementDescriptors7
        {
            get { return ResourceManager.GetString("ContentOpinionAgreementDescriptors7", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Completely disagree,Strongly disagree,Disagree,Slightly disagree,Slightly agree,Agree,Strongly agree,Completely agree.
        /// </summary>
        public static string ContentOpinionAgreementDescriptors8
        {
            get { return ResourceManager.GetString("ContentOpinionAgreementDescriptors8", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Completely disagree,Strongly disagree,Disagree,Slightly disagree,Neutral,Slightly agree,Agree,Strongly agree,Completely agree.
        /// </summary>
        public static string ContentOpinionAgreementDescriptors9
        {
            get { return ResourceManager.GetString("ContentOpinionAgreementDescriptors9", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Descriptors.
        /// </summary>
        public static string ContentOpinionDescriptors
        {
            get { return ResourceManager.GetString("ContentOpinionDescriptors", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Good or bad.
        /// </summary>
        public static string ContentOpinionGoodBadDescriptorTitle
        {
            get { return ResourceManager.GetString("ContentOpinionGoodBadDescriptorTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dreadful,Awful,Terrible,Very bad,Bad,Good,Very good,Excellent,Outstanding,Perfect.
        /// </summary>
        public static string ContentOpinionGoodBadDescriptors10
        {
            get { return ResourceManager.GetString("ContentOpinionGoodBadDescriptors10", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bad,Good.
        /// </summary>
        public static string ContentOpinionGoodBadDescriptors2
        {
            get { return ResourceManager.GetString("ContentOpinionGoodBadDescriptors2", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bad,Average,Good.
        /// </summary>
        public static string ContentOpinionGoodBadDescriptors3
        {
            get { return ResourceManager.GetString("ContentOpinionGoodBadDescriptors3", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Very bad,Bad,Good,Very good.
        /// </summary>
        public static string ContentOpinionGoodBadDescriptors4
        {
            get { return ResourceManager.GetString("ContentOpinionGoodBadDescriptors4", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Very bad,Bad,Average,Good,Very good.
        /// </summary>
        public static string ContentOpinionGoodBadDescriptors5
        {
            get { return ResourceManager.GetString("ContentOpinionGoodBadDescriptors5", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Terrible,Very bad,Bad,Good,Very good,Excellent.
        /// </summary>
        public static string ContentOpinionGoodBadDescriptors6
        {
            get { return ResourceManager.GetString("ContentOpinionGoodBadDescriptors6", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Terrible,Very bad,Bad,Average,Good,Very good,Excellent.
        /// </summary>
        public static string ContentOpinionGoodBadDescriptors7
        {
            get { return ResourceManager.GetString("ContentOpinionGoodBadDescriptors7", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Awful,Terrible,Very bad,Bad,Good,Very good,Excellent,Outstanding.
        /// </summary>
        public static string ContentOpinionGoodBadDescriptors8
        {
            get { return ResourceManager.GetString("ContentOpinionGoodBadDescriptors8", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Awful,Terrible,Very bad,Bad,Average,Good,Very good,Excellent,Outstanding.
        /// </summary>
        public static string ContentOpinionGoodBadDescriptors9
        {
            get { return ResourceManager.GetString("ContentOpinionGoodBadDescriptors9", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items.
        /// </summary>
        public static string ContentOpinionItems
        {
            get { return ResourceManager.GetString("ContentOpinionItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Like or dislike.
        /// </summary>
        public static string ContentOpinionLikeDislikeDescriptorTitle
        {
            get { return ResourceManager.GetString("ContentOpinionLikeDislikeDescriptorTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loathe,Really hate,Hate,Strongly dislike,Dislike,Like,Strongly like,Love,Really love,Adore.
        /// </summary>
        public static string ContentOpinionLikeDislikeDescriptors10
        {
            get { return ResourceManager.GetString("ContentOpinionLikeDislikeDescriptors10", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dislike,Like.
        /// </summary>
        public static string ContentOpinionLikeDislikeDescriptors2
        {
            get { return ResourceManager.GetString("ContentOpinionLikeDislikeDescriptors2", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dislike,Not sure,Like.
        /// </summary>
        public static string ContentOpinionLikeDislikeDescriptors3
        {
            get { return ResourceManager.GetString("ContentOpinionLikeDislikeDescriptors3", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Strongly dislike,Dislike,Like,Strongly like.
        /// </summary>
        public static string ContentOpinionLikeDislikeDescriptors4
        {
            get { return ResourceManager.GetString("ContentOpinionLikeDislikeDescriptors4", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Strongly dislike,Dislike,Not sure,Like,Strongly like.
        /// </summary>
        public static string ContentOpinionLikeDislikeDescriptors5
        {
            get { return ResourceManager.GetString("ContentOpinionLikeDislikeDescriptors5", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hate,Strongly dislike,Dislike,Like,Strongly like,Love.
        /// </summary>
        public static string ContentOpinionLikeDislikeDescriptors6
        {
            get { return ResourceManager.GetString("ContentOpinionLikeDislikeDescriptors6", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hate,Strongly dislike,Dislike,Not sure,Like,Strongly like,Love.
        /// </summary>
        public static string ContentOpinionLikeDislikeDescriptors7
        {
            get { return ResourceManager.GetString("ContentOpinionLikeDislikeDescriptors7", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Really hate,Hate,Strongly dislike,Dislike,Like,Strongly like,Love,Really love.
        /// </summary>
        public static string ContentOpinionLikeDislikeDescriptors8
        {
            get { return ResourceManager.GetString("ContentOpinionLikeDislikeDescriptors8", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Really hate,Hate,Strongly dislike,Dislike,Not sure,Like,Strongly like,Love,Really love.
        /// </summary>
        public static string ContentOpinionLikeDislikeDescriptors9
        {
            get { return ResourceManager.GetString("ContentOpinionLikeDislikeDescriptors9", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Likelihood.
        /// </summary>
        public static string ContentOpinionLikelihoodDescriptorTitle
        {
            get { return ResourceManager.GetString("ContentOpinionLikelihoodDescriptorTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Impossible,Almost impossible,Very unlikely,Unlikely,Slightly unlikely,Slightly likely,Likely,Very likely,Almost certain,Certain.
        /// </summary>
        public static string ContentOpinionLikelihoodDescriptors10
        {
            get { return ResourceManager.GetString("ContentOpinionLikelihoodDescriptors10", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unlikely,Likely.
        /// </summary>
        public static string ContentOpinionLikelihoodDescriptors2
        {
            get { return ResourceManager.GetString("ContentOpinionLikelihoodDescriptors2", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unlikely,Possible,Likely.
        /// </summary>
        public static string ContentOpinionLikelihoodDescriptors3
        {
            get { return ResourceManager.GetString("ContentOpinionLikelihoodDescriptors3", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Very unlikely,Unlikely,Likely,Very likely.
        /// </summary>
        public static string ContentOpinionLikelihoodDescriptors4
        {
            get { return ResourceManager.GetString("ContentOpinionLikelihoodDescriptors4", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Impossible,Unlikely,Even chance,Likely,Certain.
        /// </summary>
        public static string ContentOpinionLikelihoodDescriptors5
        {
            get { return ResourceManager.GetString("ContentOpinionLikelihoodDescriptors5", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Impossible,Very unlikely,Unlikely,Likely,Very likely,Certain.
        /// </summary>
        public static string ContentOpinionLikelihoodDescriptors6
        {
            get { return ResourceManager.GetString("ContentOpinionLikelihoodDescriptors6", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Impossible,Very unlikely,Unlikely,Even chance,Likely,Very likely,Certain.
        /// </summary>
        public static string ContentOpinionLikelihoodDescriptors7
        {
            get { return ResourceManager.GetString("ContentOpinionLikelihoodDescriptors7", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Impossible,Almost impossible,Very unlikely,Unlikely,Likely,Very likely,Almost certain,Certain.
        /// </summary>
        public static string ContentOpinionLikelihoodDescriptors8
        {
            get { return ResourceManager.GetString("ContentOpinionLikelihoodDescriptors8", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Impossible,Almost impossible,Very unlikely,Unlikely,Even chance,Likely,Very likely,Almost certain,Certain.
        /// </summary>
        public static string ContentOpinionLikelihoodDescriptors9
        {
            get { return ResourceManager.GetString("ContentOpinionLikelihoodDescriptors9", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Numbered.
        /// </summary>
        public static string ContentOpinionNumberedDescriptorTitle
        {
            get { return ResourceManager.GetString("ContentOpinionNumberedDescriptorTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quality.
        /// </summary>
        public static string ContentOpinionQualityDescriptorTitle
        {
            get { return ResourceManager.GetString("ContentOpinionQualityDescriptorTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Terrible,Very poor,Poor,Below average,Average,Above average,Good,Very good,Excellent,Outstanding.
        /// </summary>
        public static string ContentOpinionQualityDescriptors10
        {
            get { return ResourceManager.GetString("ContentOpinionQualityDescriptors10", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Poor,Good.
        /// </summary>
        public static string ContentOpinionQualityDescriptors2
        {
            get { return ResourceManager.GetString("ContentOpinionQualityDescriptors2", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Poor,Fair,Good.
        /// </summary>
        public static string ContentOpinionQualityDescriptors3
        {
            get { return ResourceManager.GetString("ContentOpinionQualityDescriptors3", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Poor,Fair,Good,Excellent.
        /// </summary>
        public static string ContentOpinionQualityDescriptors4
        {
            get { return ResourceManager.GetString("ContentOpinionQualityDescriptors4", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Very poor,Poor,Fair,Good,Excellent.
        /// </summary>
        public static string ContentOpinionQualityDescriptors5
        {
            get { return ResourceManager.GetString("ContentOpinionQualityDescriptors5", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Very poor,Poor,Fair,Good,Very good,Excellent.
        /// </summary>
        public static string ContentOpinionQualityDescriptors6
        {
            get { return ResourceManager.GetString("ContentOpinionQualityDescriptors6", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Very poor,Poor,Below average,Average,Above average,Good,Excellent.
        /// </summary>
        public static string ContentOpinionQualityDescriptors7
        {
            get { return ResourceManager.GetString("ContentOpinionQualityDescriptors7", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Very poor,Poor,Below average,Fair,Good,Very good,Excellent,Outstanding.
        /// </summary>
        public static string ContentOpinionQualityDescriptors8
        {
            get { return ResourceManager.GetString("ContentOpinionQualityDescriptors8", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Very poor,Poor,Below average,Average,Above average,Good,Very good,Excellent,Outstanding.
        /// </summary>
        public static string ContentOpinionQualityDescriptors9
        {
            get { return ResourceManager.GetString("ContentOpinionQualityDescriptors9", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Q.
        /// </summary>
        public static string ContentQuizQuestionAbbreviation
        {
            get { return ResourceManager.GetString("ContentQuizQuestionAbbreviation", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add item.
        /// </summary>
        public static string ContentRankAddItem
        {
            get { return ResourceManager.GetString("ContentRankAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Any order.
        /// </summary>
        public static string ContentRankArbitary
        {
            get { return ResourceManager.GetString("ContentRankArbitary", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item order.
        /// </summary>
        public static string ContentRankItemOrder
        {
            get { return ResourceManager.GetString("ContentRankItemOrder", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Correct order (marked).
        /// </summary>
        public static string ContentRankMarkable
        {
            get { return ResourceManager.GetString("ContentRankMarkable", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add name.
        /// </summary>
        public static string ContentSeatingAddItem
        {
            get { return ResourceManager.GetString("ContentSeatingAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sentences.
        /// </summary>
        public static string ContentSentenceMakerTitle
        {
            get { return ResourceManager.GetString("ContentSentenceMakerTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add item.
        /// </summary>
        public static string ContentSimpleAddItem
        {
            get { return ResourceManager.GetString("ContentSimpleAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items.
        /// </summary>
        public static string ContentSimpleTitle
        {
            get { return ResourceManager.GetString("ContentSimpleTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add item.
        /// </summary>
        public static string ContentWheelAddItem
        {
            get { return ResourceManager.GetString("ContentWheelAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add word.
        /// </summary>
        public static string ContentWordsearchAddItem
        {
            get { return ResourceManager.GetString("ContentWordsearchAddItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Double-tap to edit.
        /// </summary>
        public static string ControlDoubleTapToEdit
        {
            get { return ResourceManager.GetString("ControlDoubleTapToEdit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drag each pin to its answer.
        /// </summary>
        public static string ControlDragPinAnswer
        {
            get { return ResourceManager.GetString("ControlDragPinAnswer", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drag each pin to its place.
        /// </summary>
        public static string ControlDragPinLocation
        {
            get { return ResourceManager.GetString("ControlDragPinLocation", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drag to move.
        /// </summary>
        public static string ControlDragToMove
        {
            get { return ResourceManager.GetString("ControlDragToMove", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drag to spin.
        /// </summary>
        public static string ControlDragToSpin
        {
            get { return ResourceManager.GetString("ControlDragToSpin", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hold the deck to restart.
        /// </summary>
        public static string ControlHoldDeckToRestart
        {
            get { return ResourceManager.GetString("ControlHoldDeckToRestart", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hold the title to clear.
        /// </summary>
        public static string ControlHoldTitleToClear
        {
            get { return ResourceManager.GetString("ControlHoldTitleToClear", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hold to eliminate.
        /// </summary>
        public static string ControlHoldToEliminate
        {
            get { return ResourceManager.GetString("ControlHoldToEliminate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swipe for points.
        /// </summary>
        public static string ControlSwipeForPoints
        {
            get { return ResourceManager.GetString("ControlSwipeForPoints", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swipe to check.
        /// </summary>
        public static string ControlSwipeToCheck
        {
            get { return ResourceManager.GetString("ControlSwipeToCheck", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swipe to colour.
        /// </summary>
        public static string ControlSwipeToColour
        {
            get { return ResourceManager.GetString("ControlSwipeToColour", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swipe to deal.
        /// </summary>
        public static string ControlSwipeToDeal
        {
            get { return ResourceManager.GetString("ControlSwipeToDeal", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swipe to flip.
        /// </summary>
        public static string ControlSwipeToFlip
        {
            get { return ResourceManager.GetString("ControlSwipeToFlip", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swipe to turn the carousel.
        /// </summary>
        public static string ControlSwipeToMoveCarousel
        {
            get { return ResourceManager.GetString("ControlSwipeToMoveCarousel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swipe to reveal.
        /// </summary>
        public static string ControlSwipeToReveal
        {
            get { return ResourceManager.GetString("ControlSwipeToReveal", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swipe to rotate.
        /// </summary>
        public static string ControlSwipeToRotate
        {
            get { return ResourceManager.GetString("ControlSwipeToRotate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swipe to switch.
        /// </summary>
        public static string ControlSwipeToSwitch
        {
            get { return ResourceManager.GetString("ControlSwipeToSwitch", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap an answer to show its letters.
        /// </summary>
        public static string ControlTapAnswerToShowLetters
        {
            get { return ResourceManager.GetString("ControlTapAnswerToShowLetters", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap an area to zoom.
        /// </summary>
        public static string ControlTapAreaToZoom
        {
            get { return ResourceManager.GetString("ControlTapAreaToZoom", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap a chip to follow it.
        /// </summary>
        public static string ControlTapChipToFollow
        {
            get { return ResourceManager.GetString("ControlTapChipToFollow", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap a chip to zoom.
        /// </summary>
        public static string ControlTapChipToZoom
        {
            get { return ResourceManager.GetString("ControlTapChipToZoom", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap a label to reveal its answers.
        /// </summary>
        public static string ControlTapLabelToRevealAnswers
        {
            get { return ResourceManager.GetString("ControlTapLabelToRevealAnswers", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap a label to show its chips.
        /// </summary>
        public static string ControlTapLabelToShowChips
        {
            get { return ResourceManager.GetString("ControlTapLabelToShowChips", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap a side to turn the carousel.
        /// </summary>
        public static string ControlTapSideToMoveCarousel
        {
            get { return ResourceManager.GetString("ControlTapSideToMoveCarousel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap to check.
        /// </summary>
        public static string ControlTapToCheck
        {
            get { return ResourceManager.GetString("ControlTapToCheck", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap to colour.
        /// </summary>
        public static string ControlTapToColour
        {
            get { return ResourceManager.GetString("ControlTapToColour", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap to edit.
        /// </summary>
        public static string ControlTapToEdit
        {
            get { return ResourceManager.GetString("ControlTapToEdit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap to flip.
        /// </summary>
        public static string ControlTapToFlip
        {
            get { return ResourceManager.GetString("ControlTapToFlip", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap to reveal.
        /// </summary>
        public static string ControlTapToReveal
        {
            get { return ResourceManager.GetString("ControlTapToReveal", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap to zoom.
        /// </summary>
        public static string ControlTapToZoom
        {
            get { return ResourceManager.GetString("ControlTapToZoom", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Touch to draw.
        /// </summary>
        public static string ControlTouchToDraw
        {
            get { return ResourceManager.GetString("ControlTouchToDraw", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type to add.
        /// </summary>
        public static string ControlTypeToAdd
        {
            get { return ResourceManager.GetString("ControlTypeToAdd", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type to edit.
        /// </summary>
        public static string ControlTypeToEdit
        {
            get { return ResourceManager.GetString("ControlTypeToEdit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type to reveal letters.
        /// </summary>
        public static string ControlTypeToRevealLetters
        {
            get { return ResourceManager.GetString("ControlTypeToRevealLetters", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to All answers.
        /// </summary>
        public static string ConversionPickAllAnswers
        {
            get { return ResourceManager.GetString("ConversionPickAllAnswers", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Questions.
        /// </summary>
        public static string ConversionPickQuestions
        {
            get { return ResourceManager.GetString("ConversionPickQuestions", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event log.
        /// </summary>
        public static string ExcelExportEventLog
        {
            get { return ResourceManager.GetString("ExcelExportEventLog", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Summary by player.
        /// </summary>
        public static string ExcelExportSummaryByPlayer
        {
            get { return ResourceManager.GetString("ExcelExportSummaryByPlayer", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Summary by question.
        /// </summary>
        public static string ExcelExportSummaryByQuestion
        {
            get { return ResourceManager.GetString("ExcelExportSummaryByQuestion", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to All files.
        /// </summary>
        public static string FileImportAllFiles
        {
            get { return ResourceManager.GetString("FileImportAllFiles", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} could not be imported..
        /// </summary>
        public static string FileImportErrorBody
        {
            get { return ResourceManager.GetString("FileImportErrorBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import problem.
        /// </summary>
        public static string FileImportErrorHeading
        {
            get { return ResourceManager.GetString("FileImportErrorHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Image files.
        /// </summary>
        public static string FileImportImageFiles
        {
            get { return ResourceManager.GetString("FileImportImageFiles", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to All files.
        /// </summary>
        public static string FileOpenAllFiles
        {
            get { return ResourceManager.GetString("FileOpenAllFiles", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to CSV files.
        /// </summary>
        public static string FileOpenCsvFiles
        {
            get { return ResourceManager.GetString("FileOpenCsvFiles", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wordwall files.
        /// </summary>
        public static string FileOpenWordwallFiles
        {
            get { return ResourceManager.GetString("FileOpenWordwallFiles", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recovered activity .
        /// </summary>
        public static string FileRecoveryTitle
        {
            get { return ResourceManager.GetString("FileRecoveryTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add page.
        /// </summary>
        public static string GameAddPage
        {
            get { return ResourceManager.GetString("GameAddPage", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to False.
        /// </summary>
        public static string GameBooleanFalse
        {
            get { return ResourceManager.GetString("GameBooleanFalse", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to True.
        /// </summary>
        public static string GameBooleanTrue
        {
            get { return ResourceManager.GetString("GameBooleanTrue", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Correct: {0} is {1}.
        /// </summary>
        public static string GameBooleanWhackCorrect
        {
            get { return ResourceManager.GetString("GameBooleanWhackCorrect", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrong: {0} is not {1}.
        /// </summary>
        public static string GameBooleanWhackIncorrect
        {
            get { return ResourceManager.GetString("GameBooleanWhackIncorrect", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} sketches received.
        /// </summary>
        public static string GameBrainstormSketchesReceived
        {
            get { return ResourceManager.GetString("GameBrainstormSketchesReceived", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} answers received.
        /// </summary>
        public static string GameBrainstormTextsReceived
        {
            get { return ResourceManager.GetString("GameBrainstormTextsReceived", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Letters.
        /// </summary>
        public static string GameCodebreakerStyleLetters
        {
            get { return ResourceManager.GetString("GameCodebreakerStyleLetters", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Numbers.
        /// </summary>
        public static string GameCodebreakerStyleNumbers
        {
            get { return ResourceManager.GetString("GameCodebreakerStyleNumbers", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Symbols.
        /// </summary>
        public static string GameCodebreakerStyleSymbols
        {
            get { return ResourceManager.GetString("GameCodebreakerStyleSymbols", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Every group needs the same number of items..
        /// </summary>
        public static string GameCombinationRequireEqualGroups
        {
            get { return ResourceManager.GetString("GameCombinationRequireEqualGroups", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items and points.
        /// </summary>
        public static string GameConveyorContentTitle
        {
            get { return ResourceManager.GetString("GameConveyorContentTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} items to go.
        /// </summary>
        public static string GameConveyorItemsRemaining
        {
            get { return ResourceManager.GetString("GameConveyorItemsRemaining", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least {0} items need a value other than zero..
        /// </summary>
        public static string GameConveyorMinimumNonZero
        {
            get { return ResourceManager.GetString("GameConveyorMinimumNonZero", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least {0}% of the items need a value of zero..
        /// </summary>
        public static string GameConveyorNeedSomeZeros
        {
            get { return ResourceManager.GetString("GameConveyorNeedSomeZeros", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Player {0}.
        /// </summary>
        public static string GameConveyorPlayerLabel
        {
            get { return ResourceManager.GetString("GameConveyorPlayerLabel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Across.
        /// </summary>
        public static string GameCrosswordAcross
        {
            get { return ResourceManager.GetString("GameCrosswordAcross", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Down.
        /// </summary>
        public static string GameCrosswordDown
        {
            get { return ResourceManager.GetString("GameCrosswordDown", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delay (seconds).
        /// </summary>
        public static string GameDelayOnItem
        {
            get { return ResourceManager.GetString("GameDelayOnItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} submissions.
        /// </summary>
        public static string GameFeedSubmissionCount
        {
            get { return ResourceManager.GetString("GameFeedSubmissionCount", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bar graph.
        /// </summary>
        public static string GameGraphBarGraph
        {
            get { return ResourceManager.GetString("GameGraphBarGraph", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No data yet.
        /// </summary>
        public static string GameGraphNoData
        {
            get { return ResourceManager.GetString("GameGraphNoData", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pictogram.
        /// </summary>
        public static string GameGraphPictogram
        {
            get { return ResourceManager.GetString("GameGraphPictogram", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pie chart.
        /// </summary>
        public static string GameGraphPieChart
        {
            get { return ResourceManager.GetString("GameGraphPieChart", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tally table.
        /// </summary>
        public static string GameGraphTallyTable
        {
            get { return ResourceManager.GetString("GameGraphTallyTable", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Each answer needs at least {0} different letters..
        /// </summary>
        public static string GameGuessTheWordMinUniqueLetters
        {
            get { return ResourceManager.GetString("GameGuessTheWordMinUniqueLetters", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hide choices.
        /// </summary>
        public static string GameHideChoices
        {
            get { return ResourceManager.GetString("GameHideChoices", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Higher.
        /// </summary>
        public static string GameHigherOrLowerHigher
        {
            get { return ResourceManager.GetString("GameHigherOrLowerHigher", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} is higher than {1}.
        /// </summary>
        public static string GameHigherOrLowerIsHigherThan
        {
            get { return ResourceManager.GetString("GameHigherOrLowerIsHigherThan", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} is lower than {1}.
        /// </summary>
        public static string GameHigherOrLowerIsLowerThan
        {
            get { return ResourceManager.GetString("GameHigherOrLowerIsLowerThan", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lower.
        /// </summary>
        public static string GameHigherOrLowerLower
        {
            get { return ResourceManager.GetString("GameHigherOrLowerLower", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Will the next one be higher or lower?.
        /// </summary>
        public static string GameHigherOrLowerPredictNext
        {
            get { return ResourceManager.GetString("GameHigherOrLowerPredictNext", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to You said higher.
        /// </summary>
        public static string GameHigherOrLowerPredictedHigher
        {
            get { return ResourceManager.GetString("GameHigherOrLowerPredictedHigher", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to You said lower.
        /// </summary>
        public static string GameHigherOrLowerPredictedLower
        {
            get { return ResourceManager.GetString("GameHigherOrLowerPredictedLower", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add at least one label..
        /// </summary>
        public static string GameLabelLabelsRequired
        {
            get { return ResourceManager.GetString("GameLabelLabelsRequired", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pin labels to their places (marked).
        /// </summary>
        public static string GameLabelMarkable
        {
            get { return ResourceManager.GetString("GameLabelMarkable", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Labels only, no places.
        /// </summary>
        public static string GameLabelNoAnswers
        {
            get { return ResourceManager.GetString("GameLabelNoAnswers", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unsorted.
        /// </summary>
        public static string GameLabelUnsorted
        {
            get { return ResourceManager.GetString("GameLabelUnsorted", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Answer.
        /// </summary>
        public static string GameLogAnswer
        {
            get { return ResourceManager.GetString("GameLogAnswer", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} answered &quot;{1}&quot; with &quot;{2}&quot;.
        /// </summary>
        public static string GameLogAnswered
        {
            get { return ResourceManager.GetString("GameLogAnswered", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Average time.
        /// </summary>
        public static string GameLogAverageTime
        {
            get { return ResourceManager.GetString("GameLogAverageTime", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Correct.
        /// </summary>
        public static string GameLogCorrect
        {
            get { return ResourceManager.GetString("GameLogCorrect", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Game ended.
        /// </summary>
        public static string GameLogEnd
        {
            get { return ResourceManager.GetString("GameLogEnd", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event.
        /// </summary>
        public static string GameLogEvent
        {
            get { return ResourceManager.GetString("GameLogEvent", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incorrect.
        /// </summary>
        public static string GameLogIncorrect
        {
            get { return ResourceManager.GetString("GameLogIncorrect", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} lives left.
        /// </summary>
        public static string GameLogLivesRemaining
        {
            get { return ResourceManager.GetString("GameLogLivesRemaining", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Marks.
        /// </summary>
        public static string GameLogMarks
        {
            get { return ResourceManager.GetString("GameLogMarks", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} moves.
        /// </summary>
        public static string GameLogMovesMade
        {
            get { return ResourceManager.GetString("GameLogMovesMade", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Question.
        /// </summary>
        public static string GameLogQuestion
        {
            get { return ResourceManager.GetString("GameLogQuestion", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Game restarted.
        /// </summary>
        public static string GameLogRestart
        {
            get { return ResourceManager.GetString("GameLogRestart", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Game started.
        /// </summary>
        public static string GameLogStart
        {
            get { return ResourceManager.GetString("GameLogStart", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Submissions.
        /// </summary>
        public static string GameLogSubmitCount
        {
            get { return ResourceManager.GetString("GameLogSubmitCount", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} submitted &quot;{1}&quot;.
        /// </summary>
        public static string GameLogSubmitted
        {
            get { return ResourceManager.GetString("GameLogSubmitted", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string GameLogTime
        {
            get { return ResourceManager.GetString("GameLogTime", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time ran out.
        /// </summary>
        public static string GameLogTimerExpired
        {
            get { return ResourceManager.GetString("GameLogTimerExpired", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Total time.
        /// </summary>
        public static string GameLogTotalTime
        {
            get { return ResourceManager.GetString("GameLogTotalTime", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show backs.
        /// </summary>
        public static string GameMenuBacks
        {
            get { return ResourceManager.GetString("GameMenuBacks", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose items to keep.
        /// </summary>
        public static string GameMenuCherryPick
        {
            get { return ResourceManager.GetString("GameMenuCherryPick", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Don&#x27;t exit.
        /// </summary>
        public static string GameMenuDontExit
        {
            get { return ResourceManager.GetString("GameMenuDontExit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string GameMenuExit
        {
            get { return ResourceManager.GetString("GameMenuExit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show fronts.
        /// </summary>
        public static string GameMenuFronts
        {
            get { return ResourceManager.GetString("GameMenuFronts", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Game completed.
        /// </summary>
        public static string GameMenuGameCompleted
        {
            get { return ResourceManager.GetString("GameMenuGameCompleted", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Game over.
        /// </summary>
        public static string GameMenuGameOver
        {
            get { return ResourceManager.GetString("GameMenuGameOver", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Keep all items.
        /// </summary>
        public static string GameMenuKeepAll
        {
            get { return ResourceManager.GetString("GameMenuKeepAll", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Keep changes.
        /// </summary>
        public static string GameMenuKeepChanges
        {
            get { return ResourceManager.GetString("GameMenuKeepChanges", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Leaderboard.
        /// </summary>
        public static string GameMenuLeaderboard
        {
            get { return ResourceManager.GetString("GameMenuLeaderboard", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Discard changes.
        /// </summary>
        public static string GameMenuRejectChanges
        {
            get { return ResourceManager.GetString("GameMenuRejectChanges", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restart.
        /// </summary>
        public static string GameMenuRestart
        {
            get { return ResourceManager.GetString("GameMenuRestart", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore eliminated.
        /// </summary>
        public static string GameMenuRestore
        {
            get { return ResourceManager.GetString("GameMenuRestore", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore original.
        /// </summary>
        public static string GameMenuRestoreOriginal
        {
            get { return ResourceManager.GetString("GameMenuRestoreOriginal", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resume.
        /// </summary>
        public static string GameMenuResume
        {
            get { return ResourceManager.GetString("GameMenuResume", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reveal answers.
        /// </summary>
        public static string GameMenuRevealAnswers
        {
            get { return ResourceManager.GetString("GameMenuRevealAnswers", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Roam.
        /// </summary>
        public static string GameMenuRoam
        {
            get { return ResourceManager.GetString("GameMenuRoam", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} correct in {1}.
        /// </summary>
        public static string GameMenuScoreWithClock
        {
            get { return ResourceManager.GetString("GameMenuScoreWithClock", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shuffle.
        /// </summary>
        public static string GameMenuShuffle
        {
            get { return ResourceManager.GetString("GameMenuShuffle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Score: {0}.
        /// </summary>
        public static string GameMenuSoloScore
        {
            get { return ResourceManager.GetString("GameMenuSoloScore", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Spin.
        /// </summary>
        public static string GameMenuSpin
        {
            get { return ResourceManager.GetString("GameMenuSpin", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} : {1}.
        /// </summary>
        public static string GameMenuVersusScore
        {
            get { return ResourceManager.GetString("GameMenuVersusScore", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} players have joined.
        /// </summary>
        public static string GameMessagePlayersJoin
        {
            get { return ResourceManager.GetString("GameMessagePlayersJoin", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} players have picked a name.
        /// </summary>
        public static string GameMessagePlayersPick
        {
            get { return ResourceManager.GetString("GameMessagePlayersPick", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} players have typed a name.
        /// </summary>
        public static string GameMessagePlayersText
        {
            get { return ResourceManager.GetString("GameMessagePlayersText", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stop slideshow.
        /// </summary>
        public static string GameNewsSlideshowOff
        {
            get { return ResourceManager.GetString("GameNewsSlideshowOff", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start slideshow.
        /// </summary>
        public static string GameNewsSlideshowOn
        {
            get { return ResourceManager.GetString("GameNewsSlideshowOn", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} is in the lead with {1}.
        /// </summary>
        public static string GamePlayerInTheLead
        {
            get { return ResourceManager.GetString("GamePlayerInTheLead", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Poll restarted.
        /// </summary>
        public static string GamePollRestarted
        {
            get { return ResourceManager.GetString("GamePollRestarted", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Poll stopped.
        /// </summary>
        public static string GamePollStopped
        {
            get { return ResourceManager.GetString("GamePollStopped", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        public static string GamePreview
        {
            get { return ResourceManager.GetString("GamePreview", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove page.
        /// </summary>
        public static string GameRemovePage
        {
            get { return ResourceManager.GetString("GameRemovePage", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clear groups.
        /// </summary>
        public static string GameSeatingClearGroups
        {
            get { return ResourceManager.GetString("GameSeatingClearGroups", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group {0}.
        /// </summary>
        public static string GameSeatingGroup
        {
            get { return ResourceManager.GetString("GameSeatingGroup", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Put into groups.
        /// </summary>
        public static string GameSeatingPutIntoGroups
        {
            get { return ResourceManager.GetString("GameSeatingPutIntoGroups", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Return to classroom.
        /// </summary>
        public static string GameSeatingReturnToClassroom
        {
            get { return ResourceManager.GetString("GameSeatingReturnToClassroom", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to People in each group.
        /// </summary>
        public static string GameSeatingSizeOfGroups
        {
            get { return ResourceManager.GetString("GameSeatingSizeOfGroups", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show choices.
        /// </summary>
        public static string GameShowChoices
        {
            get { return ResourceManager.GetString("GameShowChoices", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Things to draw.
        /// </summary>
        public static string GameSketchContentTitle
        {
            get { return ResourceManager.GetString("GameSketchContentTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of letters.
        /// </summary>
        public static string GameWordFinderLetterCount
        {
            get { return ResourceManager.GetString("GameWordFinderLetterCount", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Suggest {0} words.
        /// </summary>
        public static string GameWordFinderSuggest
        {
            get { return ResourceManager.GetString("GameWordFinderSuggest", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of suggestions.
        /// </summary>
        public static string GameWordFinderSuggestOption
        {
            get { return ResourceManager.GetString("GameWordFinderSuggestOption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to You came {0}.
        /// </summary>
        public static string GameWordpadRank
        {
            get { return ResourceManager.GetString("GameWordpadRank", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Words.
        /// </summary>
        public static string GameWordsearchContentTitle
        {
            get { return ResourceManager.GetString("GameWordsearchContentTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Forgotten password.
        /// </summary>
        public static string LoginForgotten
        {
            get { return ResourceManager.GetString("LoginForgotten", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type your email address and we will send you a link to reset your password..
        /// </summary>
        public static string LoginForgottenInstructions
        {
            get { return ResourceManager.GetString("LoginForgottenInstructions", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restart timer.
        /// </summary>
        public static string MenuRestartTimer
        {
            get { return ResourceManager.GetString("MenuRestartTimer", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show results.
        /// </summary>
        public static string MenuShowResults
        {
            get { return ResourceManager.GetString("MenuShowResults", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you: your report has been sent..
        /// </summary>
        public static string MessageActivityIssueBodySuffix
        {
            get { return ResourceManager.GetString("MessageActivityIssueBodySuffix", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Report a problem.
        /// </summary>
        public static string MessageActivityIssueHeading
        {
            get { return ResourceManager.GetString("MessageActivityIssueHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Go back to the start? The current content will be lost..
        /// </summary>
        public static string MessageBackToStartBody
        {
            get { return ResourceManager.GetString("MessageBackToStartBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Back to start.
        /// </summary>
        public static string MessageBackToStartHeading
        {
            get { return ResourceManager.GetString("MessageBackToStartHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to This activity could not be opened..
        /// </summary>
        public static string MessageBadActivityBodyDefault
        {
            get { return ResourceManager.GetString("MessageBadActivityBodyDefault", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Activity problem.
        /// </summary>
        public static string MessageBadActivityHeading
        {
            get { return ResourceManager.GetString("MessageBadActivityHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter a valid email address..
        /// </summary>
        public static string MessageBadEmail
        {
            get { return ResourceManager.GetString("MessageBadEmail", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The email address or password is not right. Please try again..
        /// </summary>
        public static string MessageBadLoginBody
        {
            get { return ResourceManager.GetString("MessageBadLoginBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Log in failed.
        /// </summary>
        public static string MessageBadLoginHeading
        {
            get { return ResourceManager.GetString("MessageBadLoginHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to This account has been blocked. Please contact support..
        /// </summary>
        public static string MessageBlockedBody
        {
            get { return ResourceManager.GetString("MessageBlockedBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Account blocked.
        /// </summary>
        public static string MessageBlockedHeading
        {
            get { return ResourceManager.GetString("MessageBlockedHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string MessageCancel
        {
            get { return ResourceManager.GetString("MessageCancel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The language will change the next time Wordwall starts..
        /// </summary>
        public static string MessageChangeLocaleBody
        {
            get { return ResourceManager.GetString("MessageChangeLocaleBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change language.
        /// </summary>
        public static string MessageChangeLocaleHeading
        {
            get { return ResourceManager.GetString("MessageChangeLocaleHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The clipboard does not fit.
        /// </summary>
        public static string MessageClipboardWrongSizeTitle
        {
            get { return ResourceManager.GetString("MessageClipboardWrongSizeTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you for your feedback..
        /// </summary>
        public static string MessageCommunityFeedbackBody
        {
            get { return ResourceManager.GetString("MessageCommunityFeedbackBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Feedback.
        /// </summary>
        public static string MessageCommunityFeedbackTitle
        {
            get { return ResourceManager.GetString("MessageCommunityFeedbackTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wordwall could not connect to the internet. Please check your connection..
        /// </summary>
        public static string MessageConnectionErrorBody
        {
            get { return ResourceManager.GetString("MessageConnectionErrorBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connection problem.
        /// </summary>
        public static string MessageConnectionErrorHeading
        {
            get { return ResourceManager.GetString("MessageConnectionErrorHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please choose which items to convert..
        /// </summary>
        public static string MessageConversionSelectionRequiredBody
        {
            get { return ResourceManager.GetString("MessageConversionSelectionRequiredBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose what to convert.
        /// </summary>
        public static string MessageConversionSelectionRequiredHeading
        {
            get { return ResourceManager.GetString("MessageConversionSelectionRequiredHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The file could not be opened..
        /// </summary>
        public static string MessageFileErrorBody
        {
            get { return ResourceManager.GetString("MessageFileErrorBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to File problem.
        /// </summary>
        public static string MessageFileErrorHeading
        {
            get { return ResourceManager.GetString("MessageFileErrorHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to This older Wordwall file could not be opened..
        /// </summary>
        public static string MessageFileErrorWwfBody
        {
            get { return ResourceManager.GetString("MessageFileErrorWwfBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to This activity uses templates, games or themes that your licence does not include..
        /// </summary>
        public static string MessageFileLicenceWarning
        {
            get { return ResourceManager.GetString("MessageFileLicenceWarning", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware version {0} needs upgrading to version {1}..
        /// </summary>
        public static string MessageFirmwareUpgrade
        {
            get { return ResourceManager.GetString("MessageFirmwareUpgrade", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Report this activity as unsuitable?.
        /// </summary>
        public static string MessageFlagBody
        {
            get { return ResourceManager.GetString("MessageFlagBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Report activity.
        /// </summary>
        public static string MessageFlagHeading
        {
            get { return ResourceManager.GetString("MessageFlagHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to This receiver is not supported..
        /// </summary>
        public static string MessageHardwareBlackDeviceWarning
        {
            get { return ResourceManager.GetString("MessageHardwareBlackDeviceWarning", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Receiver problem.
        /// </summary>
        public static string MessageHardwareErrorHeading
        {
            get { return ResourceManager.GetString("MessageHardwareErrorHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Wordpad receiver is not answering. Please unplug it and plug it in again..
        /// </summary>
        public static string MessageHardwareErrorNoResponseBody
        {
            get { return ResourceManager.GetString("MessageHardwareErrorNoResponseBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to There is too much to send to the Wordpads at once..
        /// </summary>
        public static string MessageHardwareErrorOverrunBody
        {
            get { return ResourceManager.GetString("MessageHardwareErrorOverrunBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No Wordpad receiver is plugged in..
        /// </summary>
        public static string MessageHardwareNoDeviceWarning
        {
            get { return ResourceManager.GetString("MessageHardwareNoDeviceWarning", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Licence key problem.
        /// </summary>
        public static string MessageKeyErrorHeading
        {
            get { return ResourceManager.GetString("MessageKeyErrorHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your licence key could not be checked. Please connect to the internet and try again..
        /// </summary>
        public static string MessageKeyValidationBody
        {
            get { return ResourceManager.GetString("MessageKeyValidationBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose at least one item whose order matters..
        /// </summary>
        public static string MessageNoArbitaryBody
        {
            get { return ResourceManager.GetString("MessageNoArbitaryBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No licence key has been found. Please reinstall Wordwall with your key..
        /// </summary>
        public static string MessageNoKeyBody
        {
            get { return ResourceManager.GetString("MessageNoKeyBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to This file already exists. Replace it?.
        /// </summary>
        public static string MessageOverwriteBody
        {
            get { return ResourceManager.GetString("MessageOverwriteBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Replace file.
        /// </summary>
        public static string MessageOverwriteHeading
        {
            get { return ResourceManager.GetString("MessageOverwriteHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your licence key has been refused..
        /// </summary>
        public static string MessageRefusedKeyBody
        {
            get { return ResourceManager.GetString("MessageRefusedKeyBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Registration did not succeed. Please try again..
        /// </summary>
        public static string MessageRegistrationErrorBody
        {
            get { return ResourceManager.GetString("MessageRegistrationErrorBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Registration problem.
        /// </summary>
        public static string MessageRegistrationErrorHeading
        {
            get { return ResourceManager.GetString("MessageRegistrationErrorHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove this activity from the community?.
        /// </summary>
        public static string MessageRemoveActivityBody
        {
            get { return ResourceManager.GetString("MessageRemoveActivityBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove activity.
        /// </summary>
        public static string MessageRemoveActivityTitle
        {
            get { return ResourceManager.GetString("MessageRemoveActivityTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you want to save the changes to {0}?.
        /// </summary>
        public static string MessageSaveBody
        {
            get { return ResourceManager.GetString("MessageSaveBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save {0}?.
        /// </summary>
        public static string MessageSaveHeading
        {
            get { return ResourceManager.GetString("MessageSaveHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Share this activity with the community?.
        /// </summary>
        public static string MessageSharePromptBody
        {
            get { return ResourceManager.GetString("MessageSharePromptBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sound could not be started; games will play silently..
        /// </summary>
        public static string MessageSoundErrorBody
        {
            get { return ResourceManager.GetString("MessageSoundErrorBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sound problem.
        /// </summary>
        public static string MessageSoundErrorHeading
        {
            get { return ResourceManager.GetString("MessageSoundErrorHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to These items cannot be swapped..
        /// </summary>
        public static string MessageSwapErrorBody
        {
            get { return ResourceManager.GetString("MessageSwapErrorBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swap.
        /// </summary>
        public static string MessageSwapErrorHeading
        {
            get { return ResourceManager.GetString("MessageSwapErrorHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please choose the ages this activity is for..
        /// </summary>
        public static string MessageUploadAgeBody
        {
            get { return ResourceManager.GetString("MessageUploadAgeBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ages.
        /// </summary>
        public static string MessageUploadAgeTitle
        {
            get { return ResourceManager.GetString("MessageUploadAgeTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Share this activity with the community?.
        /// </summary>
        public static string MessageUploadBody
        {
            get { return ResourceManager.GetString("MessageUploadBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to This activity has been shared before..
        /// </summary>
        public static string MessageUploadClashBody
        {
            get { return ResourceManager.GetString("MessageUploadClashBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        public static string MessageUploadClashOption1Button
        {
            get { return ResourceManager.GetString("MessageUploadClashOption1Button", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Replace the shared activity with this one..
        /// </summary>
        public static string MessageUploadClashOption1Text
        {
            get { return ResourceManager.GetString("MessageUploadClashOption1Text", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Share new.
        /// </summary>
        public static string MessageUploadClashOption2Button
        {
            get { return ResourceManager.GetString("MessageUploadClashOption2Button", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Share this as a new activity..
        /// </summary>
        public static string MessageUploadClashOption2Text
        {
            get { return ResourceManager.GetString("MessageUploadClashOption2Text", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string MessageUploadClashOption3Button
        {
            get { return ResourceManager.GetString("MessageUploadClashOption3Button", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;{0}&quot; was changed by {1} {2}..
        /// </summary>
        public static string MessageUploadClashOption3Text
        {
            get { return ResourceManager.GetString("MessageUploadClashOption3Text", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;{0}&quot; was changed by you {1}..
        /// </summary>
        public static string MessageUploadClashOption3TextYou
        {
            get { return ResourceManager.GetString("MessageUploadClashOption3TextYou", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string MessageUploadClashOption4Button
        {
            get { return ResourceManager.GetString("MessageUploadClashOption4Button", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do not share..
        /// </summary>
        public static string MessageUploadClashOption4Text
        {
            get { return ResourceManager.GetString("MessageUploadClashOption4Text", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Already shared.
        /// </summary>
        public static string MessageUploadClashTitle
        {
            get { return ResourceManager.GetString("MessageUploadClashTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please add a description..
        /// </summary>
        public static string MessageUploadDescriptionBody
        {
            get { return ResourceManager.GetString("MessageUploadDescriptionBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string MessageUploadDescriptionTitle
        {
            get { return ResourceManager.GetString("MessageUploadDescriptionTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Share.
        /// </summary>
        public static string MessageUploadHeading
        {
            get { return ResourceManager.GetString("MessageUploadHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please choose a subject..
        /// </summary>
        public static string MessageUploadSubjectBody
        {
            get { return ResourceManager.GetString("MessageUploadSubjectBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Subject.
        /// </summary>
        public static string MessageUploadSubjectTitle
        {
            get { return ResourceManager.GetString("MessageUploadSubjectTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please add a title..
        /// </summary>
        public static string MessageUploadTitleBody
        {
            get { return ResourceManager.GetString("MessageUploadTitleBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string MessageUploadTitleTitle
        {
            get { return ResourceManager.GetString("MessageUploadTitleTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Each question needs at least {0} answers..
        /// </summary>
        public static string MessageValidationAnswersPerQuestion
        {
            get { return ResourceManager.GetString("MessageValidationAnswersPerQuestion", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Answers must follow on without gaps..
        /// </summary>
        public static string MessageValidationContinuousAnswers
        {
            get { return ResourceManager.GetString("MessageValidationContinuousAnswers", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to An image is required..
        /// </summary>
        public static string MessageValidationImageRequired
        {
            get { return ResourceManager.GetString("MessageValidationImageRequired", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No more than {0} characters..
        /// </summary>
        public static string MessageValidationMaximumCharacters
        {
            get { return ResourceManager.GetString("MessageValidationMaximumCharacters", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No more than {0} items..
        /// </summary>
        public static string MessageValidationMaximumItems
        {
            get { return ResourceManager.GetString("MessageValidationMaximumItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No more than {0} words..
        /// </summary>
        public static string MessageValidationMaximumWords
        {
            get { return ResourceManager.GetString("MessageValidationMaximumWords", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least {0} categories are needed..
        /// </summary>
        public static string MessageValidationMinimumCategories
        {
            get { return ResourceManager.GetString("MessageValidationMinimumCategories", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least {0} descriptors are needed..
        /// </summary>
        public static string MessageValidationMinimumDescriptors
        {
            get { return ResourceManager.GetString("MessageValidationMinimumDescriptors", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least {0} groups are needed..
        /// </summary>
        public static string MessageValidationMinimumGroups
        {
            get { return ResourceManager.GetString("MessageValidationMinimumGroups", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least one item is needed..
        /// </summary>
        public static string MessageValidationMinimumItem
        {
            get { return ResourceManager.GetString("MessageValidationMinimumItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least {0} items are needed..
        /// </summary>
        public static string MessageValidationMinimumItems
        {
            get { return ResourceManager.GetString("MessageValidationMinimumItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least {0} names are needed..
        /// </summary>
        public static string MessageValidationMinimumNames
        {
            get { return ResourceManager.GetString("MessageValidationMinimumNames", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least {0} places are needed..
        /// </summary>
        public static string MessageValidationMinimumPlaces
        {
            get { return ResourceManager.GetString("MessageValidationMinimumPlaces", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Something is missing.
        /// </summary>
        public static string MessageValidationMissingHeading
        {
            get { return ResourceManager.GetString("MessageValidationMissingHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to There are {0} names and {1} places..
        /// </summary>
        public static string MessageValidationNamesAndPlaces
        {
            get { return ResourceManager.GetString("MessageValidationNamesAndPlaces", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please add an image..
        /// </summary>
        public static string MessageValidationNeedImage
        {
            get { return ResourceManager.GetString("MessageValidationNeedImage", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items must not repeat..
        /// </summary>
        public static string MessageValidationNoDuplicates
        {
            get { return ResourceManager.GetString("MessageValidationNoDuplicates", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mark at least one answer as correct..
        /// </summary>
        public static string MessageValidationNoneCorrect
        {
            get { return ResourceManager.GetString("MessageValidationNoneCorrect", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter a number..
        /// </summary>
        public static string MessageValidationNumeric
        {
            get { return ResourceManager.GetString("MessageValidationNumeric", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;{0}&quot; may contain letters only..
        /// </summary>
        public static string MessageValidationOnlyLetters
        {
            get { return ResourceManager.GetString("MessageValidationOnlyLetters", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Some items still hold their default text..
        /// </summary>
        public static string MessageValidationStillDefaults
        {
            get { return ResourceManager.GetString("MessageValidationStillDefaults", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The values must not all be the same..
        /// </summary>
        public static string MessageValidationValuesNotTheSame
        {
            get { return ResourceManager.GetString("MessageValidationValuesNotTheSame", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The values should be different..
        /// </summary>
        public static string MessageValidationValuesShouldBeDifferent
        {
            get { return ResourceManager.GetString("MessageValidationValuesShouldBeDifferent", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plug in the Wordpad receiver to play with Wordpads..
        /// </summary>
        public static string MessageWordpadReceiverMissingBody
        {
            get { return ResourceManager.GetString("MessageWordpadReceiverMissingBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No receiver.
        /// </summary>
        public static string MessageWordpadReceiverMissingHeading
        {
            get { return ResourceManager.GetString("MessageWordpadReceiverMissingHeading", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string OptionAll
        {
            get { return ResourceManager.GetString("OptionAll", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Allow reverse words.
        /// </summary>
        public static string OptionAllowReverseWords
        {
            get { return ResourceManager.GetString("OptionAllowReverseWords", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Auto.
        /// </summary>
        public static string OptionAuto
        {
            get { return ResourceManager.GetString("OptionAuto", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Block repeat attempts.
        /// </summary>
        public static string OptionBlockRepeatAttempts
        {
            get { return ResourceManager.GetString("OptionBlockRepeatAttempts", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Case sensitive.
        /// </summary>
        public static string OptionCaseSensitive
        {
            get { return ResourceManager.GetString("OptionCaseSensitive", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Character limit.
        /// </summary>
        public static string OptionCharacterLimit
        {
            get { return ResourceManager.GetString("OptionCharacterLimit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Colours.
        /// </summary>
        public static string OptionColours
        {
            get { return ResourceManager.GetString("OptionColours", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Columns.
        /// </summary>
        public static string OptionColumns
        {
            get { return ResourceManager.GetString("OptionColumns", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Correct answers to flip.
        /// </summary>
        public static string OptionCorrectAnswersToFlip
        {
            get { return ResourceManager.GetString("OptionCorrectAnswersToFlip", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Correct answers before game over.
        /// </summary>
        public static string OptionCorrectAnswersToGameOver
        {
            get { return ResourceManager.GetString("OptionCorrectAnswersToGameOver", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Count down.
        /// </summary>
        public static string OptionCountDown
        {
            get { return ResourceManager.GetString("OptionCountDown", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Easy.
        /// </summary>
        public static string OptionDifficultyEasy
        {
            get { return ResourceManager.GetString("OptionDifficultyEasy", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hard.
        /// </summary>
        public static string OptionDifficultyHard
        {
            get { return ResourceManager.GetString("OptionDifficultyHard", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Medium.
        /// </summary>
        public static string OptionDifficultyMedium
        {
            get { return ResourceManager.GetString("OptionDifficultyMedium", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Display words.
        /// </summary>
        public static string OptionDisplayWords
        {
            get { return ResourceManager.GetString("OptionDisplayWords", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Players finished to end game.
        /// </summary>
        public static string OptionGameOverLimit
        {
            get { return ResourceManager.GetString("OptionGameOverLimit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrong answers before game over.
        /// </summary>
        public static string OptionIncorrectAnswersToGameOver
        {
            get { return ResourceManager.GetString("OptionIncorrectAnswersToGameOver", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lives.
        /// </summary>
        public static string OptionLives
        {
            get { return ResourceManager.GetString("OptionLives", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lower case.
        /// </summary>
        public static string OptionLowerCase
        {
            get { return ResourceManager.GetString("OptionLowerCase", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Maximum items.
        /// </summary>
        public static string OptionMaxItems
        {
            get { return ResourceManager.GetString("OptionMaxItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pages.
        /// </summary>
        public static string OptionPages
        {
            get { return ResourceManager.GetString("OptionPages", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rows.
        /// </summary>
        public static string OptionRows
        {
            get { return ResourceManager.GetString("OptionRows", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show numbers.
        /// </summary>
        public static string OptionShowNumbers
        {
            get { return ResourceManager.GetString("OptionShowNumbers", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show values.
        /// </summary>
        public static string OptionShowValues
        {
            get { return ResourceManager.GetString("OptionShowValues", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shuffle.
        /// </summary>
        public static string OptionShuffle
        {
            get { return ResourceManager.GetString("OptionShuffle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Answers per player.
        /// </summary>
        public static string OptionTotalSubmitLimit
        {
            get { return ResourceManager.GetString("OptionTotalSubmitLimit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unlimited.
        /// </summary>
        public static string OptionUnlimited
        {
            get { return ResourceManager.GetString("OptionUnlimited", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Untitled.
        /// </summary>
        public static string PickUntitled
        {
            get { return ResourceManager.GetString("PickUntitled", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please choose at least one age group..
        /// </summary>
        public static string RegistrationPreferencesMissingAgeBand
        {
            get { return ResourceManager.GetString("RegistrationPreferencesMissingAgeBand", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please choose your job..
        /// </summary>
        public static string RegistrationPreferencesMissingJob
        {
            get { return ResourceManager.GetString("RegistrationPreferencesMissingJob", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please choose at least one subject..
        /// </summary>
        public static string RegistrationPreferencesMissingSubject
        {
            get { return ResourceManager.GetString("RegistrationPreferencesMissingSubject", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter the district..
        /// </summary>
        public static string RegistrationSchoolMissingDistrict
        {
            get { return ResourceManager.GetString("RegistrationSchoolMissingDistrict", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter the school name..
        /// </summary>
        public static string RegistrationSchoolMissingName
        {
            get { return ResourceManager.GetString("RegistrationSchoolMissingName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter the postcode..
        /// </summary>
        public static string RegistrationSchoolMissingPostcode
        {
            get { return ResourceManager.GetString("RegistrationSchoolMissingPostcode", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your school.
        /// </summary>
        public static string RegistrationStageSchool
        {
            get { return ResourceManager.GetString("RegistrationStageSchool", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to About you.
        /// </summary>
        public static string RegistrationStageUser
        {
            get { return ResourceManager.GetString("RegistrationStageUser", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to That email address is not valid..
        /// </summary>
        public static string RegistrationUserBadEmail
        {
            get { return ResourceManager.GetString("RegistrationUserBadEmail", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The passwords do not match..
        /// </summary>
        public static string RegistrationUserBadPassword
        {
            get { return ResourceManager.GetString("RegistrationUserBadPassword", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter your email address..
        /// </summary>
        public static string RegistrationUserMissingEmail
        {
            get { return ResourceManager.GetString("RegistrationUserMissingEmail", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter your forename..
        /// </summary>
        public static string RegistrationUserMissingForename
        {
            get { return ResourceManager.GetString("RegistrationUserMissingForename", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter a password..
        /// </summary>
        public static string RegistrationUserMissingPassword
        {
            get { return ResourceManager.GetString("RegistrationUserMissingPassword", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter your surname..
        /// </summary>
        public static string RegistrationUserMissingSurname
        {
            get { return ResourceManager.GetString("RegistrationUserMissingSurname", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event log.
        /// </summary>
        public static string ResultsEventLog
        {
            get { return ResourceManager.GetString("ResultsEventLog", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Results by answer.
        /// </summary>
        public static string ResultsGroupByAnswer
        {
            get { return ResourceManager.GetString("ResultsGroupByAnswer", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Results by player.
        /// </summary>
        public static string ResultsGroupByPlayer
        {
            get { return ResourceManager.GetString("ResultsGroupByPlayer", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Results by question.
        /// </summary>
        public static string ResultsGroupByQuestion
        {
            get { return ResourceManager.GetString("ResultsGroupByQuestion", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to All {0} items.
        /// </summary>
        public static string ReviewConversionAllItems
        {
            get { return ResourceManager.GetString("ReviewConversionAllItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items under {0}.
        /// </summary>
        public static string ReviewConversionChildrenOf
        {
            get { return ResourceManager.GetString("ReviewConversionChildrenOf", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items on level {0}.
        /// </summary>
        public static string ReviewConversionOnLevel
        {
            get { return ResourceManager.GetString("ReviewConversionOnLevel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Include.
        /// </summary>
        public static string ReviewConvertInclude
        {
            get { return ResourceManager.GetString("ReviewConvertInclude", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Share with the community.
        /// </summary>
        public static string ReviewShareLongTitle
        {
            get { return ResourceManager.GetString("ReviewShareLongTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Brainstorm.
        /// </summary>
        public static string TemplateBrainstormTitle
        {
            get { return ResourceManager.GetString("TemplateBrainstormTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Category brainstorm.
        /// </summary>
        public static string TemplateCategoryBrainstormTitle
        {
            get { return ResourceManager.GetString("TemplateCategoryBrainstormTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Check.
        /// </summary>
        public static string TemplateCheckTitle
        {
            get { return ResourceManager.GetString("TemplateCheckTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flip.
        /// </summary>
        public static string TemplateFlipTitle
        {
            get { return ResourceManager.GetString("TemplateFlipTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string TemplateGroupTitle
        {
            get { return ResourceManager.GetString("TemplateGroupTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label.
        /// </summary>
        public static string TemplateLabelTitle
        {
            get { return ResourceManager.GetString("TemplateLabelTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Match.
        /// </summary>
        public static string TemplateMatchTitle
        {
            get { return ResourceManager.GetString("TemplateMatchTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Opinion.
        /// </summary>
        public static string TemplateOpinionTitle
        {
            get { return ResourceManager.GetString("TemplateOpinionTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quiz.
        /// </summary>
        public static string TemplateQuizTitle
        {
            get { return ResourceManager.GetString("TemplateQuizTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rank.
        /// </summary>
        public static string TemplateRankTitle
        {
            get { return ResourceManager.GetString("TemplateRankTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Simple.
        /// </summary>
        public static string TemplateSimpleTitle
        {
            get { return ResourceManager.GetString("TemplateSimpleTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sketch.
        /// </summary>
        public static string TemplateSketchTitle
        {
            get { return ResourceManager.GetString("TemplateSketchTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connection lost.
        /// </summary>
        public static string WebgameConnectionError
        {
            get { return ResourceManager.GetString("WebgameConnectionError", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string WebgameConnectionOk
        {
            get { return ResourceManager.GetString("WebgameConnectionOk", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Put each item in its group.
        /// </summary>
        public static string WebgameGroupInstruction
        {
            get { return ResourceManager.GetString("WebgameGroupInstruction", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to You buzzed first!.
        /// </summary>
        public static string WebgameInstructionBuzzFirst
        {
            get { return ResourceManager.GetString("WebgameInstructionBuzzFirst", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Too late.
        /// </summary>
        public static string WebgameInstructionBuzzLate
        {
            get { return ResourceManager.GetString("WebgameInstructionBuzzLate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrong answer.
        /// </summary>
        public static string WebgameInstructionBuzzWrong
        {
            get { return ResourceManager.GetString("WebgameInstructionBuzzWrong", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Complete.
        /// </summary>
        public static string WebgameInstructionComplete
        {
            get { return ResourceManager.GetString("WebgameInstructionComplete", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to You are in the lead.
        /// </summary>
        public static string WebgameInstructionInTheLead
        {
            get { return ResourceManager.GetString("WebgameInstructionInTheLead", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to You have lost the lead.
        /// </summary>
        public static string WebgameInstructionLostTheLead
        {
            get { return ResourceManager.GetString("WebgameInstructionLostTheLead", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Game over.
        /// </summary>
        public static string WebgameInstructionOver
        {
            get { return ResourceManager.GetString("WebgameInstructionOver", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Paused.
        /// </summary>
        public static string WebgameInstructionPaused
        {
            get { return ResourceManager.GetString("WebgameInstructionPaused", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Voting has stopped.
        /// </summary>
        public static string WebgameInstructionPollingStopped
        {
            get { return ResourceManager.GetString("WebgameInstructionPollingStopped", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pick the right answer.
        /// </summary>
        public static string WebgameInstructionQuiz
        {
            get { return ResourceManager.GetString("WebgameInstructionQuiz", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Put the items in order.
        /// </summary>
        public static string WebgameInstructionRank
        {
            get { return ResourceManager.GetString("WebgameInstructionRank", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to You came {0}.
        /// </summary>
        public static string WebgameInstructionRanking
        {
            get { return ResourceManager.GetString("WebgameInstructionRanking", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Draw your answer.
        /// </summary>
        public static string WebgameInstructionSketch
        {
            get { return ResourceManager.GetString("WebgameInstructionSketch", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap a card to flip it.
        /// </summary>
        public static string WebgameInstructionTapFlip
        {
            get { return ResourceManager.GetString("WebgameInstructionTapFlip", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap an answer.
        /// </summary>
        public static string WebgameInstructionTapSimple
        {
            get { return ResourceManager.GetString("WebgameInstructionTapSimple", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time is up.
        /// </summary>
        public static string WebgameInstructionTimeOut
        {
            get { return ResourceManager.GetString("WebgameInstructionTimeOut", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} buzzed first.
        /// </summary>
        public static string WebgameInstructionWhoBuzzFirst
        {
            get { return ResourceManager.GetString("WebgameInstructionWhoBuzzFirst", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Match each keyword to its definition.
        /// </summary>
        public static string WebgameMatchInstruction
        {
            get { return ResourceManager.GetString("WebgameMatchInstruction", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can send {0} answers.
        /// </summary>
        public static string WebgameMaximumSubmits
        {
            get { return ResourceManager.GetString("WebgameMaximumSubmits", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port {0} is in use or blocked; pupils cannot join..
        /// </summary>
        public static string WebgameMessagePortBlockedBody
        {
            get { return ResourceManager.GetString("WebgameMessagePortBlockedBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port blocked.
        /// </summary>
        public static string WebgameMessagePortBlockedTitle
        {
            get { return ResourceManager.GetString("WebgameMessagePortBlockedTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start a new session? Pupils will need to join again..
        /// </summary>
        public static string WebgameMessageSessionRestartBody
        {
            get { return ResourceManager.GetString("WebgameMessageSessionRestartBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to New session.
        /// </summary>
        public static string WebgameMessageSessionRestartTitle
        {
            get { return ResourceManager.GetString("WebgameMessageSessionRestartTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Give your opinion.
        /// </summary>
        public static string WebgameOpinionInstruction
        {
            get { return ResourceManager.GetString("WebgameOpinionInstruction", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vote for an answer.
        /// </summary>
        public static string WebgamePollSimpleInstruction
        {
            get { return ResourceManager.GetString("WebgamePollSimpleInstruction", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port {0} is in use or blocked; pupils cannot join..
        /// </summary>
        public static string WebgamePortBlockBody
        {
            get { return ResourceManager.GetString("WebgamePortBlockBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port blocked.
        /// </summary>
        public static string WebgamePortBlockTitle
        {
            get { return ResourceManager.GetString("WebgamePortBlockTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Teacher.
        /// </summary>
        public static string WebgameTeacherUnknown
        {
            get { return ResourceManager.GetString("WebgameTeacherUnknown", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type your answer.
        /// </summary>
        public static string WebgameTextInstruction
        {
            get { return ResourceManager.GetString("WebgameTextInstruction", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string WordpadCommandReset
        {
            get { return ResourceManager.GetString("WordpadCommandReset", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string WordpadHandsetBack
        {
            get { return ResourceManager.GetString("WordpadHandsetBack", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to First!.
        /// </summary>
        public static string WordpadHandsetBuzzFirst
        {
            get { return ResourceManager.GetString("WordpadHandsetBuzzFirst", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missed.
        /// </summary>
        public static string WordpadHandsetBuzzMiss
        {
            get { return ResourceManager.GetString("WordpadHandsetBuzzMiss", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ready.
        /// </summary>
        public static string WordpadHandsetBuzzReady
        {
            get { return ResourceManager.GetString("WordpadHandsetBuzzReady", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string WordpadHandsetEdit
        {
            get { return ResourceManager.GetString("WordpadHandsetEdit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Game over.
        /// </summary>
        public static string WordpadHandsetGameOver
        {
            get { return ResourceManager.GetString("WordpadHandsetGameOver", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pick a group.
        /// </summary>
        public static string WordpadHandsetGroupInstruction
        {
            get { return ResourceManager.GetString("WordpadHandsetGroupInstruction", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type your name.
        /// </summary>
        public static string WordpadHandsetNameEntry
        {
            get { return ResourceManager.GetString("WordpadHandsetNameEntry", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name picked.
        /// </summary>
        public static string WordpadHandsetNamePicked
        {
            get { return ResourceManager.GetString("WordpadHandsetNamePicked", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string WordpadHandsetNext
        {
            get { return ResourceManager.GetString("WordpadHandsetNext", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nothing chosen.
        /// </summary>
        public static string WordpadHandsetNoSelection
        {
            get { return ResourceManager.GetString("WordpadHandsetNoSelection", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Give your opinion.
        /// </summary>
        public static string WordpadHandsetOpinionInstruction
        {
            get { return ResourceManager.GetString("WordpadHandsetOpinionInstruction", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pick your name.
        /// </summary>
        public static string WordpadHandsetPickName
        {
            get { return ResourceManager.GetString("WordpadHandsetPickName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vote.
        /// </summary>
        public static string WordpadHandsetPollInstruction
        {
            get { return ResourceManager.GetString("WordpadHandsetPollInstruction", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Put in order.
        /// </summary>
        public static string WordpadHandsetRankInstruction
        {
            get { return ResourceManager.GetString("WordpadHandsetRankInstruction", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restart.
        /// </summary>
        public static string WordpadHandsetRestart
        {
            get { return ResourceManager.GetString("WordpadHandsetRestart", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search by number.
        /// </summary>
        public static string WordpadHandsetSearchById
        {
            get { return ResourceManager.GetString("WordpadHandsetSearchById", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search by name.
        /// </summary>
        public static string WordpadHandsetSearchByName
        {
            get { return ResourceManager.GetString("WordpadHandsetSearchByName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search:.
        /// </summary>
        public static string WordpadHandsetSearchPrompt
        {
            get { return ResourceManager.GetString("WordpadHandsetSearchPrompt", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        public static string WordpadHandsetSelect
        {
            get { return ResourceManager.GetString("WordpadHandsetSelect", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Special.
        /// </summary>
        public static string WordpadHandsetSpecial
        {
            get { return ResourceManager.GetString("WordpadHandsetSpecial", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string WordpadHandsetStart
        {
            get { return ResourceManager.GetString("WordpadHandsetStart", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Send.
        /// </summary>
        public static string WordpadHandsetSubmit
        {
            get { return ResourceManager.GetString("WordpadHandsetSubmit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text is full.
        /// </summary>
        public static string WordpadHandsetTextLimitReached
        {
            get { return ResourceManager.GetString("WordpadHandsetTextLimitReached", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Wordpads have been reset..
        /// </summary>
        public static string WordpadMessageReset
        {
            get { return ResourceManager.GetString("WordpadMessageReset", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Players stay anonymous..
        /// </summary>
        public static string WordpadNameModeAnonBody
        {
            get { return ResourceManager.GetString("WordpadNameModeAnonBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Anonymous.
        /// </summary>
        public static string WordpadNameModeAnonTitle
        {
            get { return ResourceManager.GetString("WordpadNameModeAnonTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Players pick their names from the class list..
        /// </summary>
        public static string WordpadNameModePickBody
        {
            get { return ResourceManager.GetString("WordpadNameModePickBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pick names.
        /// </summary>
        public static string WordpadNameModePickTitle
        {
            get { return ResourceManager.GetString("WordpadNameModePickTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Players type their names..
        /// </summary>
        public static string WordpadNameModeTextBody
        {
            get { return ResourceManager.GetString("WordpadNameModeTextBody", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type names.
        /// </summary>
        public static string WordpadNameModeTextTitle
        {
            get { return ResourceManager.GetString("WordpadNameModeTextTitle", resourceCulture); }
        }
    }
}
