/*
 * Plain data-transfer classes that carry service results for activities, users, licences, schools,
 * comments, news and searches, with no behaviour beyond IdNamePair's constructors and ToString.
 * Classes marked [DataContract] expose only their [DataMember] properties to
 * DataContractSerializer, so a property added without that attribute is left out of the serialized
 * form. CommentItem and IdNamePair carry no contract attributes; they are serialized through their
 * public read-write properties and appear as element types inside CommentListResponse,
 * UserLogin2Response, SchoolSearchResponse and UserPreferencesResponse. Every property is an
 * auto-property that stays null, zero or false until it is set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MILATOR.Wordwall.Services
{
    /// <summary>
    /// Describes one activity together with its counts and four moderation flags; SubjectIds and
    /// AgeBandIds are bare id arrays that stay null, not empty, when never assigned.
    /// </summary>
    [DataContract]
    public class ActivityResponse
    {
        [DataMember]
        public int ActivityId { get; set; }
        [DataMember]
        public string ActivityUrl { get; set; }
        [DataMember]
        public string ImageUrl { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int TemplateId { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public int LikeCount { get; set; }
        [DataMember]
        public int DownloadCount { get; set; }
        [DataMember]
        public int CommentCount { get; set; }
        [DataMember]
        public DateTime SubmissionTime { get; set; }
        [DataMember]
        public int[] SubjectIds { get; set; }
        [DataMember]
        public int[] AgeBandIds { get; set; }
        [DataMember]
        public bool IsHidden { get; set; }
        [DataMember]
        public bool IsCommentBlocked { get; set; }
        [DataMember]
        public bool IsEditBlocked { get; set; }
        [DataMember]
        public bool IsFlagBlocked { get; set; }

    }

    /// <summary>
    /// Every statistic is typed as a string rather than a number, so the contract fixes no numeric
    /// format and consumers receive whatever text the producer put in.
    /// </summary>
    [DataContract]
    public class AdminStatsResponse
    {
        [DataMember]
        public string NewUsers { get; set; }
        [DataMember]
        public string CrashReports { get; set; }
        [DataMember]
        public string UserLogins { get; set; }
        [DataMember]
        public string ActivityUsages { get; set; }
        [DataMember]
        public string ActivityDownloads { get; set; }
        [DataMember]
        public string ActivityUploads { get; set; }
        [DataMember]
        public string SuperUsers { get; set; }
    }

    /// <summary>
    /// Feed header text plus its entries; an Items list that was never assigned is serialized as
    /// null rather than as an empty list.
    /// </summary>
    [DataContract]
    public class CommunityFeedResponse
    {
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public List<FeedItem> Items { get; set; }
    }

    /// <summary>
    /// ResponseCode gives the outcome, the user and licence fields identify the account, the three
    /// Message strings carry an optional notice, and Templates, Themes, Games, Features and Locales
    /// are each a single string rather than an array.
    /// </summary>
    [DataContract]
    public class UserLogin2Response
    {
        [DataMember]
        public LoginResponseCodeEnum ResponseCode { get; set; }
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public int LicenceId { get; set; }
        [DataMember]
        public string Forename { get; set; }
        [DataMember]
        public string Surname { get; set; }
        [DataMember]
        public string LicenceName { get; set; }
        [DataMember]
        public bool ForceRegister { get; set; }

        [DataMember]
        public string MessageBody { get; set; }
        [DataMember]
        public string MessageHeader { get; set; }
        [DataMember]
        public string MessageUrl { get; set; }

        [DataMember]
        public IdNamePair[] Subjects { get; set; }
        [DataMember]
        public IdNamePair[] AgeBands { get; set; }

        [DataMember]
        public string Templates { get; set; }

        [DataMember]
        public string Themes { get; set; }

        [DataMember]
        public string Games { get; set; }

        [DataMember]
        public string Features { get; set; }

        [DataMember]
        public string Locales { get; set; }

        /// <summary>
        /// Each OptionValue is identified by its TemplateId and GameId plus a Tag;
        /// SecurityHelper.CreateSecurityToken reads only the Tag of such entries.
        /// </summary>
        [DataMember]
        public OptionValue[] Options { get; set; }
    }

    [DataContract]
    public class LicenceResponse
    {
        [DataMember]
        public KeyLookupEnum Action { get; set; }
        [DataMember]
        public string Error { get; set; }
        [DataMember]
        public int KeyId { get; set; }
        [DataMember]
        public KeyTypeEnum KeyType { get; set; }
        [DataMember]
        public int LicenceId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string District { get; set; }
        [DataMember]
        public string Postcode { get; set; }
    }

    [DataContract]
    public class SchoolSearchResponse
    {
        [DataMember]
        public IdNamePair[] Schools { get; set; }
    }

    /// <summary>
    /// Pairs a LicenceId and KeyId with three Error strings for a header, a body and a link.
    /// </summary>
    [DataContract]
    public class SchoolSelectResponse
    {
        [DataMember]
        public int LicenceId { get; set; }
        [DataMember]
        public int KeyId { get; set; }

        [DataMember]
        public string ErrorHeader { get; set; }
        [DataMember]
        public string ErrorBody { get; set; }
        [DataMember]
        public string ErrorUrl { get; set; }
    }

    /// <summary>
    /// JobId, SubjectIds and AgeBandIds hold chosen ids, alongside IdNamePair lists for the same
    /// three categories.
    /// </summary>
    [DataContract]
    public class UserPreferencesResponse
    {
        [DataMember]
        public int JobId { get; set; }
        [DataMember]
        public int[] SubjectIds { get; set; }
        [DataMember]
        public int[] AgeBandIds { get; set; }

        [DataMember]
        public IdNamePair[] Jobs { get; set; }
        [DataMember]
        public IdNamePair[] Subjects { get; set; }
        [DataMember]
        public IdNamePair[] AgeBands { get; set; }
    }

    [DataContract]
    public class ActivityRevisionResponse
    {
        [DataMember]
        public int ActivityId { get; set; }
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public DateTime TimeStamp { get; set; }
    }

    /// <summary>
    /// SearchItem carries only summary fields and counts, not the full ActivityResponse, next to a
    /// SearchId and a separate Document string.
    /// </summary>
    [DataContract]
    public class ActivitySearchResponse
    {
        [DataMember]
        public string Document { get; set; }

        [DataMember]
        public SearchItem[] Items { get; set; }
        [DataMember]
        public int SearchId { get; set; }
    }

    /// <summary>
    /// Without [DataContract] this type is serialized through all its public read-write properties,
    /// Status included, when it appears in CommentListResponse.Comments.
    /// </summary>
    public class CommentItem
    {
        public int CommentId { get; set; }
        public string Text { get; set; }
        public DateTime TimeStamp { get; set; }
        public string UserName { get; set; }
        public int UserId { get; set; }
        public CommentStatusEnum Status { get; set; }
    }

    [DataContract]
    public class FeedItem
    {
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Url { get; set; }
    }

    [DataContract]
    public class OptionValue
    {
        [DataMember]
        public int TemplateId { get; set; }
        [DataMember]
        public int GameId { get; set; }
        [DataMember]
        public string Tag { get; set; }
        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// Id and Name a commonly used container
    /// for holding multiple id name pair
    /// </summary>
    public class IdNamePair
    {
        /// <summary>
        /// Keeping a parameterless constructor alongside the two-argument one lets code and
        /// serializers create an empty pair and set Id and Name afterwards.
        /// </summary>
        public IdNamePair() { }
        public IdNamePair(int id, string name)
        {
            this.Id = id;
            this.Name = name;
        }
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Returning Name means printing or list-binding a pair shows its name, or nothing when
        /// Name was never set.
        /// </summary>
        public override string ToString() { return this.Name; }
    }

    [DataContract]
    public class CommentListResponse
    {
        [DataMember]
        public CommentItem[] Comments { get; set; }
    }

    /// <summary>
    /// Layout hints (ItemWidth, ImagePosition, ImageWidth, ImageHeight) travel with the content;
    /// the contract gives the widths and heights as plain ints with no unit.
    /// </summary>
    [DataContract]
    public class NewsItem
    {
        [DataMember]
        public int ItemWidth { get; set; }
        [DataMember]
        public NewsPositionEnum ImagePosition { get; set; }
        [DataMember]
        public DateTime TimeStamp { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Body { get; set; }
        [DataMember]
        public string Link { get; set; }
        [DataMember]
        public string ImageUrl { get; set; }
        [DataMember]
        public int ImageWidth { get; set; }
        [DataMember]
        public int ImageHeight { get; set; }
    }

    [DataContract]
    public class NewsLink
    {
        [DataMember]
        public string Url { get; set; }
        [DataMember]
        public string Text { get; set; }
    }

    [DataContract]
    public class CommunityNewsResponse
    {
        [DataMember]
        public List<NewsItem> Items { get; set; }
    }

    [DataContract]
    public class ForgotPasswordResponse
    {
        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// Comments here is an int count, unlike CommentListResponse.Comments, which is an array of
    /// CommentItem.
    /// </summary>
    [DataContract]
    public class SearchItem
    {
        [DataMember]
        public int ActivityId { get; set; }
        [DataMember]
        public string ThumbUrl { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int TemplateId { get; set; }
        [DataMember]
        public int Likes { get; set; }
        [DataMember]
        public int Comments { get; set; }
    }
}
