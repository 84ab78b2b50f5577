/*
 * Declares the WCF web contract that the client calls for admin, user, activity, comment, report,
 * community, licence and school requests. Each operation is either a GET whose query-string values
 * bind to parameters by matching names, or a POST whose wrapped JSON body carries one member per
 * parameter. Every operation outside the admin group and the licence debug call takes a
 * securityToken as its final parameter. All but the licence debug call return JSON. The response
 * types and SourceEnum are declared alongside this contract.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace MILATOR.Wordwall.Services
{
    /// <summary>
    /// ServiceContract exposes only the members marked OperationContract, and every member here has
    /// one. WebInvoke gives each member an HTTP method and URI template. Renaming a parameter
    /// without changing its template placeholder, or its JSON body member, stops that value from
    /// binding.
    /// </summary>
    [ServiceContract]
    public interface IWordwallService
    {
        //////////////////////////////
        // Admin messages
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/admin/test/?sleep={sleep}&calc={calc}")]
        string RequestAdminTest(int sleep, int calc);

        /// <summary>
        /// The period is a path segment rather than a query value. WCF requires path-segment
        /// template variables to be strings, so it arrives as text. The repeats count comes from
        /// the query string and is converted to int.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/admin/stats/{period}/?reps={repeats}")]
        AdminStatsResponse RequestAdminStats(string period, int repeats);

        /// <summary>
        /// This member takes no parameters, so the template is a fixed path with no query string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/admin/invites/")]
        string RequestAdminInvites();

        //////////////////////////////
        // User messages
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/add/?locale={localeId}&licence={licenceId}&forename={forename}&surname={surname}&email={email}&password={hashedPassword}&machine={machineId}&key={keyId}&security={securityToken}")]
        int RequestUserAdd(int localeId, int licenceId, string forename, string surname, string email, string hashedPassword, string machineId, int keyId, string securityToken);

        /// <summary>
        /// GET carries the new forename and surname in the query string. Callers must URL-encode
        /// them so that characters such as &amp; or spaces do not split or corrupt the query.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/name/edit/?user={userId}&forename={forename}&surname={surname}&security={securityToken}")]
        bool RequestUserNameEdit(int userId, string forename, string surname, string securityToken);

        /// <summary>
        /// Both the new and the old password hash travel as query values. The old hash is named
        /// "old" in the URL, while the new hash uses the "password" key.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/password/edit/?user={userId}&password={hashedNewPassword}&old={hashedOldPassword}&security={securityToken}")]
        bool RequestUserPasswordEdit(int userId, string hashedNewPassword, string hashedOldPassword, string securityToken);

        /// <summary>
        /// The template key is "localeId" here, not "locale" as in most other user templates. A
        /// client that builds the URL by hand must use this exact key.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/preferences/?user={userId}&localeId={localeId}&security={securityToken}")]
        UserPreferencesResponse RequestUserPreferences(int userId, int localeId, string securityToken);

        /// <summary>
        /// Uses POST because the subject and age-band id arrays cannot be bound from a query
        /// string. A body for this member looks like
        /// {"userId":5,"localeId":1,"jobId":2,"subjectIds":[3,4],"ageBandIds":[1],"securityToken":"…"},
        /// with member names matching the parameter names.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest, UriTemplate = "/user/preferences/edit/")]
        bool RequestUserPreferencesEdit(int userId, int localeId, int jobId, int[] subjectIds, int[] ageBandIds, string securityToken);

        /// <summary>
        /// Binding is by name, not position, so the query keys may appear in any order. Here
        /// email=a&amp;password=h&amp;machine=m maps to email, hashedPassword and machineId
        /// regardless of where each key sits in the URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/login/?email={email}&password={hashedPassword}&machine={machineId}&locale={localeId}&version={versionText}&key={licenceKey}&sid={windowsSid}&security={securityToken}")]
        UserLoginResponse RequestUserLogin(string email, string hashedPassword, string machineId, int localeId, string versionText, string licenceKey, string windowsSid, string securityToken);

        /// <summary>
        /// Takes the same inputs as the GET login plus a devices string, but sends them all in a
        /// wrapped JSON POST body. The result is UserLogin2Response rather than UserLoginResponse.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest, UriTemplate = "/user/login2/")]
        UserLogin2Response RequestUserLogin2(string email, string hashedPassword, string machineId, int localeId, string versionText, string licenceKey, string windowsSid, string devices, string securityToken);

        /// <summary>
        /// Only the email and token are sent. The bool result is the sole feedback the client
        /// receives.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/password/forgot/?email={email}&security={securityToken}")]
        bool RequestUserPasswordForgot(string email, string securityToken);

        /// <summary>
        /// Shares its parameter shape with RequestUserRememberRemove, so a client can build both
        /// URLs the same way and change only the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/remember/add/?user={userId}&sid={securityIdentifier}&security={securityToken}")]
        bool RequestUserRememberAdd(int userId, string securityIdentifier, string securityToken);

        /// <summary>
        /// Mirrors RequestUserRememberAdd with the same user, sid and security keys under the
        /// remove path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/remember/remove/?user={userId}&sid={securityIdentifier}&security={securityToken}")]
        bool RequestUserRememberRemove(int userId, string securityIdentifier, string securityToken);

        /// <summary>
        /// The Windows user value is bound from the query key "sid". The parameter is named
        /// windowsUser, unlike the windowsSid parameter in the login calls.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/register/?email={email}&password={hashedPassword}&locale={localeId}&machine={machineId}&key={keyId}&sid={windowsUser}&security={securityToken}")]
        int RequestUserRegister(string email, string hashedPassword, int localeId, string machineId, int keyId, string windowsUser, string securityToken);

        /// <summary>
        /// All three ids are ints parsed from query text. A non-numeric value fails conversion
        /// before the operation is invoked.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/attach/?user={userId}&key={keyId}&licence={licenceId}&security={securityToken}")]
        bool RequestUserAttach(int userId, int keyId, int licenceId, string securityToken);

        /// <summary>
        /// Returns an array of OptionValue serialised as a JSON array. Template and game ids
        /// identify which options are requested.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/user/options/?user={userId}&template={templateId}&game={gameId}&security={securityToken}")]
        OptionValue[] RequestUserOptions(int userId, int templateId, int gameId, string securityToken);

        /// <summary>
        /// Uses POST because an OptionValue array cannot be expressed as query-string parameters.
        /// The body wraps userId, options and securityToken as named JSON members.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest, UriTemplate = "/user/options/edit/")]
        bool RequestUserOptionsEdit(int userId, OptionValue[] options, string securityToken);

        //////////////////////////////
        // Activity messages
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/?activity={activityId}&user={userId}&search={searchId}&source={source}&security={securityToken}")]
        ActivityResponse RequestActivity(int activityId, int userId, int searchId, SourceEnum source, string securityToken);

        /// <summary>
        /// Takes the same inputs as RequestActivity but returns void, so no JSON result value is
        /// produced. The source value is converted from query text into SourceEnum, so it must be a
        /// member name such as Search or a number.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/download/?activity={activityId}&user={userId}&search={searchId}&source={source}&security={securityToken}")]
        void RequestActivityDownload(int activityId, int userId, int searchId, SourceEnum source, string securityToken);

        /// <summary>
        /// Ten values come from the query string. The client's own id is bound from the "client"
        /// key, while "user" filters by the activity's owner; page and max are both ints.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/search/?query={queryText}&locale={filterbyLocaleId}&age={filterByAgeBandId}&subject={filterBySubjectId}&licence={filterByLicenceId}&user={filterByUserId}&client={userId}&page={page}&max={maxItems}&security={securityToken}")]
        ActivitySearchResponse RequestActivitySearch(string queryText, int filterByLocaleId, int filterByAgeBandId, int filterBySubjectId, int filterByLicenceId, int filterByUserId, int userId, int page, int maxItems, string securityToken);

        /// <summary>
        /// Paired with RequestActivityUndelete below, which takes the identical activity, user and
        /// security keys.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/delete/?activity={activityId}&user={userId}&security={securityToken}")]
        bool RequestActivityDelete(int activityId, int userId, string securityToken);

        /// <summary>
        /// Mirrors RequestActivityDelete and uses the same parameter shape.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/undelete/?activity={activityId}&user={userId}&security={securityToken}")]
        bool RequestActivityUndelete(int activityId, int userId, string securityToken);

        /// <summary>
        /// Paired with RequestActivityUnlike and uses the same parameter shape.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/like/?activity={activityId}&user={userId}&security={securityToken}")]
        bool RequestActivityLike(int activityId, int userId, string securityToken);

        /// <summary>
        /// Mirrors RequestActivityLike with the same activity, user and security keys.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/unlike/?activity={activityId}&user={userId}&security={securityToken}")]
        bool RequestActivityUnlike(int activityId, int userId, string securityToken);

        /// <summary>
        /// Uses POST because the subject and age-band arrays need a JSON body. The parameter
        /// spelled ageBandsIds binds from a body member with that same spelling.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest, UriTemplate = "/activity/edit/")]
        bool RequestActivityEdit(int activityId, string title, string description, int[] subjectIds, int[] ageBandsIds, string securityToken);

        /// <summary>
        /// The activity is identified by a Guid rather than an int id. The query value is parsed
        /// into System.Guid, so it must be in a Guid text format.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/revision/?activity={activityGuid}&security={securityToken}")]
        ActivityRevisionResponse RequestActivityRevision(System.Guid activityGuid, string securityToken);

        /// <summary>
        /// Uses POST so that the id arrays and the activity and screen payloads travel as JSON body
        /// members instead of in the URL. The int result is returned as a bare JSON number.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest, UriTemplate = "/activity/upload/")]
        int RequestActivityUpload(System.Guid activityGuid, int userId, string title, string description, int localeId, string appVersion, int templateId, int[] ageBandIds, int[] subjectIds, string activity, string screen, string securityToken);

        /// <summary>
        /// Returns void. The useful flag is parsed from query text as a bool, so it must be true or
        /// false.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/usefulness/set/?activityId={activityId}&userId={userId}&useful={isUseful}&security={securityToken}")]
        void RequestActivitySetUsefulness(int activityId, int userId, bool isUseful, string securityToken);

        /// <summary>
        /// The nullable bool result lets the response be JSON true, false or null, so a third state
        /// can be reported besides the two flag values.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/usefulness/get/?activityId={activityId}&userId={userId}&security={securityToken}")]
        bool? RequestActivityGetUsefulness(int activityId, int userId, string securityToken);

        /// <summary>
        /// The query keys are "start" and "range", bound to startId and range. Both are ints, so a
        /// non-numeric value fails conversion.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/activity/list/?start={startId}&range={range}&security={securityToken}")]
        ActivityListResponse RequestActivityList(int startId, int range, string securityToken);

        /// <summary>
        /// Uses POST so the screen and thumbnail strings travel in the JSON body rather than the
        /// URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest, UriTemplate = "/activity/screenshot/")]
        bool RequestActivityUploadScreenshotAndThumbnail(int activityId, string screen, string thumb, string securityToken);

        //////////////////////////////
        // Comment messages
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/comment/list/?activity={activityId}&security={securityToken}")]
        CommentListResponse RequestCommentList(int activityId, string securityToken);

        /// <summary>
        /// Uses POST so the comment text travels in the JSON body. The attribute arguments appear
        /// in a different order from the other POST members, which has no effect on behaviour.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/comment/add/", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        bool RequestCommentAdd(int activityId, int userId, string commentText, string securityToken);

        /// <summary>
        /// Paired with RequestCommentUnflag, and both are keyed by comment id and user id.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/comment/flag/?comment={commentId}&user={userId}&security={securityToken}")]
        bool RequestCommentFlag(int commentId, int userId, string securityToken);

        /// <summary>
        /// Mirrors RequestCommentFlag with the same comment, user and security keys.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/comment/unflag/?comment={commentId}&user={userId}&security={securityToken}")]
        bool RequestCommentUnflag(int commentId, int userId, string securityToken);

        //////////////////////////////
        // Report messages
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest, UriTemplate = "/report/error/", RequestFormat = WebMessageFormat.Json)]
        bool RequestReportError(int userId, string exception, string OSversion, string appVersion, int gameId, int templateId, int themeId, bool isTerminating, string securityToken);

        /// <summary>
        /// Uses POST so the free-text issue and version strings travel in the JSON body. The
        /// parameter spelled OSVersion here is spelled OSversion in RequestReportError, and each
        /// binds only from a body member with its own spelling.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/report/issue/", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        bool RequestReportIssue(int userId, int localeId, string issue, string OSVersion, string appVersion, string securityToken);

        /// <summary>
        /// Returns void. Every value is a query parameter: the activity is a Guid, and commands and
        /// duration are ints.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/report/usage/?activity={activityGuid}&user={userId}&theme={themeId}&template={templateId}&game={gameId}&commands={commands}&duration={duration}&security={securityToken}")]
        void RequestReportUsage(System.Guid activityGuid, int userId, int themeId, int templateId, int gameId, int commands, int duration, string securityToken);

        //////////////////////////////
        // Community messages
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/community/news/?user={userId}&licence={licenceId}&security={securityToken}")]
        CommunityNewsResponse RequestCommunityNews(int userId, int licenceId, string securityToken);

        /// <summary>
        /// The content URI is itself a query value, so it must be URL-encoded. Otherwise its own ?
        /// and &amp; characters would be read as part of this request's query.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/community/document/?uri={contentUri}&user={userId}&licence={licenceId}&locale={localeId}&security={securityToken}")]
        string RequestCommunityDocument(string contentUri, int userId, int licenceId, int localeId, string securityToken);

        /// <summary>
        /// The template is identified by name as a string, unlike other members that take an int
        /// template id.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/community/feed/?template={templateName}&user={userId}&licence={licenceId}&locale={localeId}&security={securityToken}")]
        CommunityFeedResponse RequestCommunityFeed(string templateName, int userId, int licenceId, int localeId, string securityToken);

        //////////////////////////////
        // Licence messages
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/licence/debug")]
        string RequestLicenceDebug();

        /// <summary>
        /// Query key order differs from parameter order: locale comes second in the URL but fifth
        /// in the signature. This works because each value binds by its placeholder name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/licence/?key={licenceKey}&locale={localeId}&email={email}&forename={forename}&surname={surname}&security={securityToken}")]
        LicenceResponse RequestLicence(string licenceKey, string email, string forename, string surname, int localeId, string securityToken);

        /// <summary>
        /// The name, district and postcode values are free text in the query string and need URL
        /// encoding.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/licence/edit/?licence={licenceId}&locale={localeId}&name={name}&district={district}&postcode={postcode}&security={securityToken}")]
        bool RequestLicenceEdit(int licenceId, int localeId, string name, string district, string postcode, string securityToken);

        //////////////////////////////
        // School messages
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/school/select/?key={key}&locale={localeId}&school={schoolId}&security={securityToken}")]
        SchoolSelectResponse RequestSchoolSelect(string key, int localeId, int schoolId, string securityToken);

        /// <summary>
        /// The search is scoped by the key string and locale. The query text is the free-text value
        /// to match.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/school/search/?key={key}&locale={localeId}&query={queryText}&security={securityToken}")]
        SchoolSearchResponse RequestSchoolSearch(string key, int localeId, string queryText, string securityToken);

        /// <summary>
        /// Adding a school returns SchoolSelectResponse, the same type RequestSchoolSelect returns,
        /// so the client can handle both results the same way.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/school/add/?key={key}&locale={localeId}&name={name}&district={district}&postcode={postcode}&security={securityToken}")]
        SchoolSelectResponse RequestSchoolAdd(string key, int localeId, string name, string district, string postcode, string securityToken);
    }
}
