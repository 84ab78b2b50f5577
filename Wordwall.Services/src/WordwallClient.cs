using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace MILATOR.Wordwall.Services
{
	///<summary>
	///Wordwall SOAP Client
	///</summary>
	///<remarks>All service methods are standard methods defined in the 
	///Wordwall Service Contract interface (IWordwallService).
	///</remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	public class WordwallClient : System.ServiceModel.ClientBase<IWordwallService>
	{	
		///<summary>
		///Adds a new user to data store
		///</summary>
		///<param name="localeId">geographical location of user</param>
		///<param name="licenceId">what Wordwall class/groups user actively belongs to</param>
		///<param name="forename">user's first name</param>
		///<param name="surname">user's last name</param>
		///<param name="email">user's email account</param>
		///<param name="hashedPassword">encrypted user password (should never contain plain text)</param>
		///<param name="machineId">Wordwall's unique identifier for a machine</param>
		///<param name="keyId">Wordwall's unique identifier for a licence</param>
		///<returns>User ID for new user</returns>
		public int RequestUserAdd(
			int localeId, 
			int licenceId, 
			string forename, 
			string surname, 
			string email, 
			string hashedPassword, 
			string machineId, 
			int keyId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(localeId, licenceId, forename, 
					surname, email, hashedPassword, machineId, keyId);			
			return Channel.RequestUserAdd(
				localeId, 
				licenceId, 
				forename, 
				surname, 
				email, 
				hashedPassword, 
				machineId, 
				keyId, 
				securityToken);
		}
		
		///<summary>
		///Edits user
		///</summary>
		///<param name="userId">userid</param>
		///<param name="forename">user's first name</param>
		///<param name="surname">user's last name</param>
		///<returns>Operation success</returns>
		public bool RequestUserNameEdit(int userId, string forename, string surname)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(userId, forename, surname);
			return Channel.RequestUserNameEdit(userId, forename, surname, securityToken);
		}
		
		///<summary>
		///Edits user
		///</summary>
		///<param name="userId">userid</param>
		///<param name="hashedNewPassword">encrypted user password (should never contain plain text)</param>
		///<param name="hashedOldPassword">encrypted user password (should never contain plain text)</param>
		///<returns>Operation success</returns>
		public bool RequestUserPasswordEdit(int userId, string hashedNewPassword, string hashedOldPassword)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(userId, hashedNewPassword);
			return Channel.RequestUserPasswordEdit(userId, hashedNewPassword, hashedOldPassword, securityToken);
		}
		
		///<summary>
		///Retrieves a user's details
		///</summary>
		///<param name="userId">userid</param>
		///<param name="localeId">geographical location of user</param>
		///<returns>Returns user's details</returns>
		public UserPreferencesResponse RequestUserPreferences(int userId, int localeId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(userId, localeId);
			return Channel.RequestUserPreferences(userId, localeId, securityToken);
		}
		
		///<summary>
		///Edits user preferences
		///</summary>
		///<param name="userId">userid</param>
		///<param name="localeId">geographical location of user</param>
		///<param name="jobId">user's job</param>
		///<param name="subjectIds">subjects id array</param>
		///<param name="ageBandIds">age ben id array</param>
		///<returns>Operation success</returns>
		public bool RequestUserPreferencesEdit(
			int userId, 
			int localeId, 
			int jobId, 
			int[] subjectIds, 
			int[] ageBandIds)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(userId, localeId, jobId, subjectIds, ageBandIds);
			return Channel.RequestUserPreferencesEdit(userId, localeId, jobId, subjectIds, ageBandIds, securityToken);
		}
		
		///<summary>
		///Checks whether email address+password combination can login. Replaced by RequestUserLogin2
		///</summary>
		///<param name="email">user's email account</param>
		///<param name="hashedPassword">encrypted user password (should never contain plain text)</param>
		///<param name="machineId">Wordwall's unique identifier for a machine</param>
		///<param name="localeId">geographical location of user</param>
		///<param name="versionText">Selected client version</param>
		///<param name="licenceKey">Licence key</param>
		///<param name="windowsSid">Windows security identifier</param>
		///<returns>Detailed confirmation/denial message describing success/failure</returns>
		public UserLoginResponse RequestUserLogin(
			string email, 
			string hashedPassword, 
			string machineId, 
			int localeId, 
			string versionText, 
			string licenceKey, 
			string windowsSid)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(email, hashedPassword, machineId, 
					localeId, versionText);
			return Channel.RequestUserLogin(
				email, 
				hashedPassword, 
				machineId, 
				localeId, 
				versionText, 
				licenceKey, 
				windowsSid, 
				securityToken);
		}
		
		///<summary>
		///Checks whether email address+password combination can login.
		///</summary>
		///<param name="email">user's email account</param>
		///<param name="hashedPassword">encrypted user password (should never contain plain text)</param>
		///<param name="machineId">Wordwall's unique identifier for a machine</param>
		///<param name="localeId">geographical location of user</param>
		///<param name="versionText">Selected client version</param>
		///<param name="licenceKey">Licence key</param>
		///<param name="windowsSid">Windows security identifier</param>
		///<param name="devices">Comma separated list of html5 devices</param>
		///<returns>Detailed confirmation/denial message describing success/failure</returns>
		public UserLogin2Response RequestUserLogin2(
			string email, 
			string hashedPassword, 
			string machineId, 
			int localeId, 
			string versionText, 
			string licenceKey, 
			string windowsSid, 
			string devices)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(email, hashedPassword, 
					machineId, localeId, versionText, licenceKey, windowsSid, devices);
			return Channel.RequestUserLogin2(
				email, 
				hashedPassword, 
				machineId, 
				localeId, 
				versionText, 
				licenceKey, 
				windowsSid, 
				devices, 
				securityToken);
		}
		
		///<summary>
		///Sends user an email containing their password
		///</summary>
		///<param name="email">user's email account</param>
		///<returns>Success</returns>
		public bool RequestUserPasswordForgot(string email)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(email);
			return Channel.RequestUserPasswordForgot(email, securityToken);
		}

		///<summary>
		///Enables locking the studio for a user
		///</summary>
		///<param name="userId">User to lock</param>
		///<param name="securityIdentifier">Who to allow in/whose key to turn</param>
		///<returns>Success</returns>
		public bool RequestUserRememberAdd(int userId, string securityIdentifier)
		{
			string securityToken =
				SecurityHelper.GetSecurityToken(userId, securityIdentifier);
			return Channel.RequestUserRememberAdd(userId, securityIdentifier, securityToken);
		}

		///<summary>
		///Disables locking the studio for a user
		///</summary>
		///<param name="userId">User to unlock</param>
		///<param name="securityIdentifier">Who turns the key</param>
		///<returns>Success</returns>
		public bool RequestUserRememberRemove(int userId, string securityIdentifier)
		{
			string securityToken =
				SecurityHelper.GetSecurityToken(userId, securityIdentifier);
			return Channel.RequestUserRememberRemove(userId, securityIdentifier, securityToken);
		}

		///<summary>
		///Creates a new user account
		///</summary>
		///<param name="email">Email address of the new user</param>
		///<param name="hashedPassword">Hashed password of the new user</param>
		///<param name="localeId">Locale of new user</param>
		///<param name="machineId">MachineID of the registering client</param>
		///<param name="keyId">LicenceKey of the registering client</param>
		///<param name="windowsUser">On domain accounts, the windows identifier of the user</param>
		///<returns>New user ID</returns>
		public int RequestUserRegister(string email, string hashedPassword, int localeId, string machineId, int keyId, string windowsUser)
		{
			string securityToken =
				SecurityHelper.GetSecurityToken(email, hashedPassword, localeId, machineId, keyId, windowsUser);
			return Channel.RequestUserRegister(email, hashedPassword, localeId, machineId, keyId, windowsUser, securityToken);
		}

		///<summary>
		///Attaches user account to a new host
		///</summary>
		///<param name="userId">User to attach</param>
		///<param name="keyId">LicenceKey of the attaching client</param>
		///<returns>Success</returns>
		public bool RequestUserAttach(int userId, int keyId, int licenceId)
		{
			string securityToken =
				SecurityHelper.GetSecurityToken(userId, keyId, licenceId);
			return Channel.RequestUserAttach(userId, keyId, licenceId, securityToken);
		}

		///<summary>
		///Get the options to display on the client
		///</summary>
		///<param name="userId">User to look at</param>
		///<param name="templateId">Template to process options for</param>
		///<param name="gameId">Game to process options for</param>
		///<returns>Array of volume+kp information for each theme</returns>
		public OptionValue[] RequestUserOptions(int userId, int templateId, int gameId)
		{
			string securityToken =
				SecurityHelper.GetSecurityToken(userId, templateId, gameId);
			return Channel.RequestUserOptions(userId, templateId, gameId, securityToken);
		}

		///<summary>
		///Adjust user options
		///</summary>
		///<param name="userId">User to look at</param>
		///<param name="options">New options for user</param>
		///<returns>Success</returns>
		public bool RequestUserOptionsEdit(int userId, OptionValue[] options)
		{
			string securityToken =
				SecurityHelper.GetSecurityToken(userId, options);
			return Channel.RequestUserOptionsEdit(userId, options, securityToken);
		}
		
		///<summary>
		///Retrieves a single Activity record from MS-SQL, and either record or directory-scans that activity
		///</summary>
		///<param name="activityId">ID of activity to retrieve</param>
		///<param name="userId">ID of user requesting this activity</param>
		///<param name="searchId">ID of the search performed to find this activity</param>
		///<param name="source">Which datastore are we downloading content from?</param>
		///<returns>Activity data object containing a single Activity record</returns>
		public ActivityResponse RequestActivity(int activityId, int userId, int searchId, SourceEnum source)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, userId, searchId, source);
			return Channel.RequestActivity(activityId, userId, searchId, source, securityToken);
		}

		///<summary>
		///Retrieves a single Activity record from MS-SQL, and either record or directory-scans that activity
		///</summary>
		///<param name="activityId">ID of activity to retrieve</param>
		///<param name="userId">ID of user requesting this activity</param>
		///<param name="searchId">ID of the search performed to find this activity</param>
		///<param name="source">Which datastore are we downloading content from?</param>
		public void RequestActivityDownload(int activityId, int userId, int searchId, SourceEnum source)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, userId, searchId, source);
			Channel.RequestActivityDownload(activityId, userId, searchId, source, securityToken);
		}

		///<summary>
		///Retrieves Activity records from MS-SQL that match a search query
		///</summary>
		///<param name="queryText">Keywords to search for</param>
		///<param name="filterByLocaleId">Activities must have this locale</param>
		///<param name="filterByAgeBandId">Activities must have this agebandcode</param>
		///<param name="filterBySubjectId">Activities must have this subjectcode</param>
		///<param name="filterByLicenceId">Activities must be owned by this licence</param>
		///<param name="filterByUserId">Activities must be owner by this user</param>
		///<param name="userId">ID of user performing this query</param>
		///<param name="page">Page number (and zero-indexed) of this search result set</param>
		///<param name="maxItems">Number of activities per page to return</param>
		///<returns>Activity data array containing several Activity records</returns>
		public ActivitySearchResponse RequestActivitySearch(
			string queryText, 
			int filterByLocaleId, 
			int filterByAgeBandId, 
			int filterBySubjectId, 
			int filterByLicenceId, 
			int filterByUserId, 
			int userId, 
			int page, 
			int maxItems)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(queryText, filterByLocaleId, 
					filterByAgeBandId, filterBySubjectId, filterByLicenceId, 
					filterByUserId, userId, page, maxItems);
			return Channel.RequestActivitySearch(
				queryText, 
				filterByLocaleId, 
				filterByAgeBandId, 
				filterBySubjectId, 
				filterByLicenceId, 
				filterByUserId, 
				userId, 
				page, 
				maxItems, 
				securityToken);
		}
		
		///<summary>
		///Logs the activity as having been deleted by this user
		///</summary>
		///<param name="activityId">The activity that must no longer be displayed</param>
		///<param name="userId">The user who deleted this activity</param>
		///<returns>Operation success</returns>
		public bool RequestActivityDelete(int activityId, int userId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, userId);
			return Channel.RequestActivityDelete(activityId, userId, securityToken);
		}
		
		///<summary>
		///Logs the activity as having been re-added by this user
		///</summary>
		///<param name="activityId">The activity to display again</param>
		///<param name="userId">The user who re-added this activity</param>
		///<returns>Operation success</returns>
		public bool RequestActivityUndelete(int activityId, int userId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, userId);
			return Channel.RequestActivityUndelete(activityId, userId, securityToken);
		}
		
		///<summary>
		///Logs the activity as having been liked by this user
		///<param name="activityId">The activity that the user likes</param>
		///<param name="userId">The user who likes this activity</param>
		///<returns>Operation success</returns>
		///</summary>
		public bool RequestActivityLike(int activityId, int userId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, userId);
			return Channel.RequestActivityLike(activityId, userId, securityToken);
		}
		
		///<summary>
		///Logs the activity as having been disliked by this user
		///<param name="activityId">The activity that the user dislikes</param>
		///<param name="userId">The user who dislikes this activity</param>
		///<returns>Operation success</returns>
		///</summary>
		public bool RequestActivityUnlike(int activityId, int userId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, userId);
			return Channel.RequestActivityUnlike(activityId, userId, securityToken);
		}
		
		///<summary>
		///Updates the Activity index for searching
		///<param name="activityId">The activity being edited</param>
		///<param name="title">The title for this activity</param>
		///<param name="description">The description for this activity</param>
		///<param name="subjectIds">Subject IDs associated with this activity, if any</param>
		///<param name="ageBandIds">AgeBand IDs associated with this activity, if any</param>
		///<returns>Operation success</returns>
		///</summary>
		public bool RequestActivityEdit(
			int activityId, 
			string title, 
			string description, 
			int[] subjectIds, 
			int[] ageBandIds)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, title, description, 
					subjectIds, ageBandIds);
			return Channel.RequestActivityEdit(
				activityId, 
				title, 
				description, 
				subjectIds, 
				ageBandIds, 
				securityToken);
		}
		
		///<summary>
		///Retrieves the revision history for an Activity record
		///<param name="activityGuid"/>
		///<returns>Activity datarow</returns>
		///</summary>
		public ActivityRevisionResponse RequestActivityRevision(System.Guid activityGuid)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityGuid);
			return Channel.RequestActivityRevision(activityGuid, securityToken);
		}

		///<summary>
		///Upload an Activity file into the library
		///<param name="activityGuid">The associated guid to A) verify assets and B) provide revision information</param>
		///<param name="userId">The user who is uploading the activity</param>
		///<param name="title">Activity title</param>
		///<param name="description">Activity description</param>
		///<param name="localeId">Relevant locale of the activity</param>
		///<param name="appVersion">Minimum version of the app required for displaying this activity</param>
		///<param name="templateId">Relevant templateId of the activity</param>
		///<param name="ageBandIds">Activity agebands categories</param>
		///<param name="subjectIds">Activity subject categories</param>
		///<param name="activityData">File data for the file in a zip archive</param>
		///<param name="screenData">File data for a associated screenshot</param>
		///</summary>
		public int RequestActivityUpload(
			System.Guid activityGuid, 
			int userId, 
			string title, 
			string description, 
			int localeId, 
			string appVersion, 
			int templateId, 
			int[] ageBandIds, 
			int[] subjectIds, 
			byte[] activityData, 
			byte[] screenData)
		{
			string activity = Convert.ToBase64String(activityData);
			string screen = Convert.ToBase64String(screenData);
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityGuid, userId, title, 
					description, localeId, appVersion, templateId, ageBandIds, 
					subjectIds, activity, screen);
			return Channel.RequestActivityUpload(
				activityGuid, 
				userId, 
				title, 
				description, 
				localeId, 
				appVersion, 
				templateId, 
				ageBandIds, 
				subjectIds, 
				activity, 
				screen, 
				securityToken);
		}
		
		///<summary>
		///Registers the usefullness of a resource by a user
		///</summary>
		///<param name="activityId">The resource</param>
		///<param name="userId">The user</param>
		///<param name="isUseful">The value to register</param>
		public void RequestActivitySetUsefulness(int activityId, int userId, bool isUseful)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, userId, isUseful);
			Channel.RequestActivitySetUsefulness(activityId, userId, isUseful, securityToken);
		}
		
		///<summary>
		///Retrieves the usefullness of a resource by a user
		///</summary>
		///<param name="activityId">The resource</param>
		///<param name="userId">The user</param>
		///<returns>The value that was registered</returns>
		public bool? RequestActivityGetUsefulness(int activityId, int userId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, userId);
			return Channel.RequestActivityGetUsefulness(activityId, userId, securityToken);
		}
		
		///<summary>
		///Lists the activities whose ids lie in a range, with their file addresses
		///</summary>
		///<param name="startId">First activity id</param>
		///<param name="range">How many ids from the first one</param>
		///<returns>The activities found</returns>
		public ActivityListResponse RequestActivityList(int startId, int range)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(startId, range);
			return Channel.RequestActivityList(startId, range, securityToken);
		}

		///<summary>
		///Replaces the screenshot and thumbnail of an activity in the library
		///</summary>
		///<param name="activityId">The activity</param>
		///<param name="screenData">File data for the screenshot</param>
		///<param name="thumbData">File data for the thumbnail</param>
		///<returns>Operation success</returns>
		public bool RequestActivityUploadScreenshotAndThumbnail(int activityId, byte[] screenData, byte[] thumbData)
		{
			string screen = Convert.ToBase64String(screenData);
			string thumb = Convert.ToBase64String(thumbData);
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, screen, thumb);
			return Channel.RequestActivityUploadScreenshotAndThumbnail(activityId, screen, thumb, securityToken);
		}

		///<summary>
		///Gets list of comments for specified activity
		///</summary>
		///<param name="activityId">activity the comments are for</param>
		///<returns>Array of comments for activity</returns>
		public CommentListResponse RequestCommentList(int activityId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId);
			return Channel.RequestCommentList(activityId, securityToken);
		}
		
		///<summary>
		///Add specified comment to specified activity
		///</summary>
		///<param name="activityId">activity to add comment to</param>
		///<param name="userId">user who is adding comment</param>
		///<param name="commentText">the comment</param>
		///<returns>Operation success</returns>
		public bool RequestCommentAdd(int activityId, int userId, string commentText)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityId, userId, commentText);
			return Channel.RequestCommentAdd(activityId, userId, commentText, securityToken);
		}
		
		///<summary>
		///Flag specified comment as objectionable
		///</summary>
		///<param name="commentId">comment to flag</param>
		///<param name="userId">user who is flagging</param>
		///<returns>Operation success</returns>
		public bool RequestCommentFlag(int commentId, int userId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(commentId, userId);
			return Channel.RequestCommentFlag(commentId, userId, securityToken);
		}
		
		///<summary>
		///Remove flag of specified comment
		///</summary>
		///<param name="commentId">comment to unflag</param>
		///<param name="userId">user who is unflagging</param>
		///<returns>Operation success</returns>
		public bool RequestCommentUnflag(int commentId, int userId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(commentId, userId);
			return Channel.RequestCommentUnflag(commentId, userId, securityToken);
		}

		///<summary>
		///Record an end-user submitted issue with the client or system
		///</summary>
		///<param name="userId">The user who is uploading the Issue</param>
		///<param name="localeId">User locale, to dispatch strings to specific email accounts</param>
		///<param name="issue">Issue description</param>
		///<param name="OSVersion">Windows specific information</param>
		///<param name="appVersion">Client version</param>
		///<returns>Operation success</returns>
		public bool RequestReportIssue(
			int userId, 
			int localeId, 
			string issue, 
			string OSVersion, 
			string appVersion)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(userId, localeId, issue, OSVersion,
					appVersion);
			return Channel.RequestReportIssue(
				userId, 
				localeId, 
				issue, 
				OSVersion, 
				appVersion, 
				securityToken);
		}
		
		///<summary>
		///Record the usage of an Activity package from end-user
		///</summary>
		///<param name="activityGuid">The specific version of the activity</param>
		///<param name="userId">The user who used the Activity</param>
		///<param name="themeId">The relevant theme</param>
		///<param name="templateId">The relevant template</param>
		///<param name="gameId">The relevant game within the template</param>
		///<param name="commands">The number of configures/plays/exits during the session</param>
		///<param name="duration">Total duration of session, in mili-seconds per convention</param>
		public void RequestReportUsage(
			System.Guid activityGuid, 
			int userId, 
			int themeId, 
			int templateId, 
			int gameId, 
			int commands, 
			int duration)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(activityGuid, userId, themeId,
					templateId, gameId, commands, duration);
			Channel.RequestReportUsage(
				activityGuid, 
				userId, 
				themeId, 
				templateId, 
				gameId, 
				commands, 
				duration, 
				securityToken);
		}
		
		///<summary>
		///Record exceptions on the client from the end-user
		///</summary>
		///<param name="userId">The user logged onto the client</param>
		///<param name="exception">Exception name</param>
		///<param name="OSversion">Operating System specifics</param>
		///<param name="appVersion">Client Version</param>
		///<param name="gameId">The game where the exception occured, if any</param>
		///<param name="templateId">The template where the exception occured, if any</param>
		///<param name="themeId">The theme where the exception occured, if any</param>
		///<param name="isTerminating">Did AppDomain.CurrentDomain.UnhandledExceptionEventArgs.IsTerminating = true? (Did the application die as well?)</param>
		public bool RequestReportError(
			int userId, 
			string exception, 
			string OSversion, 
			string appVersion, 
			int gameId, 
			int templateId, 
			int themeId, 
			bool isTerminating)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(userId, exception, OSversion, 
					appVersion, gameId, templateId, themeId, isTerminating);
			return Channel.RequestReportError(
				userId, 
				exception, 
				OSversion, 
				appVersion, 
				gameId, 
				templateId, 
				themeId, 
				isTerminating, 
				securityToken);
		}
		
		///<summary>
		///Activity right-click &gt; School portal
		///</summary>
		///<param name="userId">The user requesting data</param>
		///<param name="licenceId">User selected licence</param>
		///<returns>CommunityNewsResponse</returns>
		public CommunityNewsResponse RequestCommunityNews(int userId, int licenceId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(userId, licenceId);
			return Channel.RequestCommunityNews(userId, licenceId, securityToken);
		}
		
		///<summary>
		///Get HTML for document
		///</summary>
		///<param name="contentUri">URI in request link</param>
		///<param name="userId">The user requesting data</param>
		///<param name="licenceId">User selecte licence</param>
		///<param name="localeId">Locale</param>
		///<returns>URL</returns>
		public string RequestCommunityDocument(
			string contentUri, 
			int userId, 
			int licenceId, 
			int localeId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(contentUri, userId, licenceId, 
					localeId);
			return Channel.RequestCommunityDocument(
				contentUri, 
				userId, 
				licenceId, 
				localeId, 
				securityToken);
		}

		///<summary>
		///Generates activities automatically based on recently used activities
		///</summary>
		///<param name="templateName">Name of the template these activities are build for</param>
		///<param name="userId">The user requesting data</param>
		///<param name="licenceId">User request licence</param>
		///<param name="localeId">Locale</param>
		///<returns>CommunityFeedResponse</returns>
		public CommunityFeedResponse RequestCommunityFeed(
			string templateName, 
			int userId, 
			int licenceId, 
			int localeId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(templateName, userId, licenceId, localeId);
			return Channel.RequestCommunityFeed(
				templateName, 
				userId, 
				licenceId, 
				localeId, 
				securityToken);
		}
		
		///<summary>
		///Edits school
		///</summary>
		///<param name="licenceId">licenceId</param>
		///<param name="localeId">geographical location of user</param>
		///<param name="name">School/Institution name</param>
		///<param name="district">School/Institution district</param>
		///<param name="postcode">School/Institution postcode</param>
		///<returns>Operation success</returns>
		public bool RequestLicenceEdit(int licenceId, int localeId, string name, string district, string postcode)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(licenceId, localeId, name, 
					district, postcode);
			return Channel.RequestLicenceEdit(licenceId, localeId, name, district, postcode, securityToken);
		}
		
		///<summary>
		///Get licence information from licenceKey
		///</summary>
		///<param name="licenceKey">Licence key</param>
		///<param name="localeId">geographical location of user</param>
		///<returns>Licence information</returns>
		public LicenceResponse RequestLicence(string licenceKey, string email, string forename, string surname, int localeId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(licenceKey, localeId);
			return Channel.RequestLicence(licenceKey, email, forename, surname, localeId, securityToken);
		}
		
		///<summary>
		///Search schools
		///</summary>
		///<param name="key">Key</param>
		///<param name="localeId">geographical location of user</param>
		///<param name="queryText">Search expression</param>
		///<returns>SchoolSearchResponse</returns>
		public SchoolSearchResponse RequestSchoolSearch(string key, int localeId, string queryText)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(key, localeId, queryText);
			return Channel.RequestSchoolSearch(key, localeId, queryText, securityToken);
		}
		
		///<summary>
		///Select a school
		///</summary>
		///<param name="key">Key</param>
		///<param name="localeId">geographical location of user</param>
		///<param name="schoolId">School ID</param>
		///<returns>SchoolSelectResponse</returns>
		public SchoolSelectResponse RequestSchoolSelect(string key, int localeId, int schoolId)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(key, localeId, schoolId);
			return Channel.RequestSchoolSelect(key, localeId, schoolId, securityToken);
		}
		
		///<summary>
		///Add and select a school
		///</summary>
		///<param name="key">Key</param>
		///<param name="localeId">geographical location of user</param>
		///<param name="name">Input Search text</param>
		///<param name="district">District</param>
		///<param name="postcode">Postcode</param>
		///<returns>SchoolSelectResponse</returns>
		public SchoolSelectResponse RequestSchoolAdd(string key, int localeId, string name, string district, string postcode)
		{
			string securityToken = 
				SecurityHelper.GetSecurityToken(key, localeId, name, district, postcode);
			return Channel.RequestSchoolAdd(key, localeId, name, district, postcode, securityToken);
		}
	}
}
