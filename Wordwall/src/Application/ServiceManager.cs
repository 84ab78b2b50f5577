using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Input;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.Toolbox.DateAndTime;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.Application
{
    // This static class manages WCF requests
    public static class ServiceManager
    {
        #region Delegates
        /// <summary>
        /// Callback type for RequestCommentList; it receives the service's response, or null when
        /// the call threw, because the result field is reset to null before each request.
        /// </summary>
        public delegate void CommentListUpdated(Services.CommentListResponse response);
        /// <summary>
        /// Callback type for RequestCommentAdd; it receives the service's boolean, which is false
        /// both when the service refused and when the call threw.
        /// </summary>
        public delegate void CommentAddUpdated(bool response);
        /// <summary>
        /// Callback type for RequestUserOptions; the array is null when the call threw.
        /// </summary>
        public delegate void UserOptionsUpdated(OptionValue[] response);
        /// <summary>
        /// Callback type for RequestCommunityNews; it receives null when the call threw, since the
        /// result field is cleared before the worker starts and the catch leaves it unset.
        /// </summary>
        public delegate void CommmunityNewsUpdated(CommunityNewsResponse response);
        /// <summary>
        /// Callback type for RequestCommunityDocument; the string is null when the call threw.
        /// </summary>
        public delegate void CommunityDocumentUpdated(string response);
        /// <summary>
        /// Callback type for RequestCommunityFeed; the response may come straight from the
        /// per-template cache without any service call, and it can be null.
        /// </summary>
        public delegate void CommunityFeedUpdated(CommunityFeedResponse response);
        #endregion

        #region Private Fields
        /// <summary>
        /// Every catch block in this class appends one entry here, and nothing in the class removes
        /// entries, so the list keeps growing for the life of the process; ConnectionExceptions
        /// reads it back in insertion order.
        /// </summary>
        private static List<ConnectionExceptionLog> connectionExceptionHistory = new List<ConnectionExceptionLog>();
        /// <summary>
        /// Immutable snapshot of one caught error: the exception text plus the request and response
        /// text that ServiceMessageInspector holds at the moment the entry is created.
        /// </summary>
        private class ConnectionExceptionLog
        {
            public ConnectionExceptionLog(Exception ex)
            { 
                // Exception.ToString gives the type, message, stack trace and any inner
                // exceptions, so the full chain is kept rather than just the message.
                Exception = ex.ToString();
                // Read at construction, so the entry pairs the exception with whatever request and
                // response text ServiceMessageInspector has stored at that instant.
                Response = ServiceMessageInspector.Response;
                Request = ServiceMessageInspector.Request;
            }

            public string Exception { get; private set; }

            public string Request { get; private set; }

            public string Response { get; private set; }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns a string of connection exception messages that have been encountered,
        /// suitable for attaching to an automatic error report.
        /// </summary>
        public static string ConnectionExceptions
        {
            // Builds a fresh string on every read; with no logged errors it returns an empty
            // string.
            get
            {
                // Numbering starts at 1, so with two logged errors the text holds sections headed
                // EXCEPTION #1, REQUEST #1, RESPONSE #1 and then the same three headings numbered
                // #2.
                int count = 1;
                StringBuilder sb = new StringBuilder();
                foreach (ConnectionExceptionLog log in connectionExceptionHistory)
                {
                    // Each entry produces three headed sections in a fixed order: exception,
                    // request, response.
                    sb.AppendLine("--EXCEPTION #" + count + "--");
                    sb.AppendLine(log.Exception);
                    sb.AppendLine("--REQUEST #" + count + "--");
                    sb.AppendLine(log.Request);
                    sb.AppendLine("--RESPONSE #" + count + "--");
                    sb.AppendLine(log.Response);
                    // Incremented once per entry so the three headings of one entry share a
                    // number.
                    count++;
                }
                return sb.ToString();
            }
        }
        #endregion

        #region User Comments
        // list
        private static Services.CommentListResponse commentListResponse = null;
        /// <summary>
        /// Callback passed to the latest RequestCommentList call; the Completed delegate invokes
        /// whatever is stored here when it runs.
        /// </summary>
        private static CommentListUpdated commentListCallback;
        /// <summary>
        /// Activity id of the latest RequestCommentList call, read by the worker when it runs.
        /// </summary>
        private static int commentListActivityId;
        /// <summary>
        /// Fetches the comments of one activity on a worker and passes the response, or null on
        /// failure, to the callback from the Completed delegate; the method itself returns straight
        /// away.
        /// </summary>
        public static void RequestCommentList(int activityId, CommentListUpdated callback, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            // The waiting flag is raised before the worker starts and lowered in Completed only
            // after the callback has run.
            if(waiting != null)
            {
                waiting.IsWaiting = true;
            }

            // A new ThreadManager per call; nothing else in this class keeps a reference to it.
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            // Cleared first so that a call that throws hands null to the callback instead of a
            // previous response.
            commentListResponse = null;

            // Arguments go into static fields that the delegates read, so a second call made
            // before the first completes replaces them for both.
            commentListActivityId = activityId;
            commentListCallback = callback;
            tm.Execute = delegate
                {
                    try
                    {
                        // A new client per request, disposed when the using block ends; the scope
                        // inside it binds OperationContext.Current to this client's channel.
                        using (Services.WordwallClient client = new Services.WordwallClient())
                        using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                        {
                            // Must run inside the OperationContextScope, because ModifyHeaders
                            // writes to OperationContext.Current, which the scope sets.
                            ModifyHeaders();

                            commentListResponse = client.RequestCommentList(commentListActivityId);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and swallowed; the caller learns of it only through
                        // the null passed to the callback.
                        connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                        commentListResponse = null;
                    }
                };

            // run the event on completion
            tm.Completed = delegate
                {
                    // The callback runs before the waiting flag is lowered, so the flag stays
                    // raised while the callback handles the response.
                    commentListCallback(commentListResponse);

                    if (waiting != null)
                    {
                        waiting.IsWaiting = false;
                    }
                };

            // Started only after Execute and Completed are both assigned.
            tm.Start();
        }

        // add
        private static bool commentAddResponse = false;
        /// <summary>
        /// Callback passed to the latest RequestCommentAdd call.
        /// </summary>
        private static CommentAddUpdated commentAddCallback;
        /// <summary>
        /// Activity id for the pending comment, read on the worker.
        /// </summary>
        private static int commentAddActivityId;
        /// <summary>
        /// Comment text for the pending comment, read on the worker.
        /// </summary>
        private static string commentAddText;
        /// <summary>
        /// Posts a comment on an activity as the current user on a worker and passes the service's
        /// boolean to the callback; false covers both refusal and failure.
        /// </summary>
        public static void RequestCommentAdd(int activityId, string commentText, CommentAddUpdated callback, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            commentAddCallback = callback;
            // Reset so a failed call reports false rather than a previous result.
            commentAddResponse = false;

            commentAddText = commentText;
            commentAddActivityId = activityId;
            tm.Execute = delegate
                {
                    try
                    {
                        using (Services.WordwallClient client = new Services.WordwallClient())
                        using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                        {
                            ModifyHeaders();

                            // WordwallApp.UserId is read on the worker when the call is made, not
                            // when RequestCommentAdd was called.
                            commentAddResponse = client.RequestCommentAdd(commentAddActivityId, WordwallApp.UserId, commentAddText);
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                        commentAddResponse = false;
                    }
                };

            // run the event on completion
            tm.Completed = delegate
            {
                // The callback runs before the waiting flag is lowered.
                commentAddCallback(commentAddResponse);

                if (waiting != null)
                {
                    waiting.IsWaiting = false;
                }
            };

            tm.Start();
        }
        #endregion

        #region User Registration
        /// <summary>
        /// Synchronous: the caller waits for the reply; returns the current user's preferences for
        /// the current locale, or null when the call throws.
        /// </summary>
        public static Services.UserPreferencesResponse RequestUserPreferences()
        {
            // Mouse.OverrideCursor applies to the whole WPF application until it is set back to
            // null.
            Mouse.OverrideCursor = Cursors.AppStarting;
            Services.UserPreferencesResponse response = null;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    response = client.RequestUserPreferences(WordwallApp.UserId, WordwallApp.LocaleId);
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                response = null; // suppress exception and fail
            }
            // Reached on both the success and the failure path, so the cursor is always restored
            // before returning.
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// Synchronous password change for the current user; true or false comes from the service,
        /// and null means the call itself failed.
        /// </summary>
        public static bool? RequestUserPasswordEdit(string newPassword, string oldPassword)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            bool? response = null;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                {
                    // Both passwords go through SecurityHelper.Salt before being sent; the plain
                    // strings are not passed to the service.
                    string newPasswordHashed = Services.SecurityHelper.Salt(newPassword);
                    string oldPasswordHashed = Services.SecurityHelper.Salt(oldPassword);
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        response = client.RequestUserPasswordEdit(WordwallApp.UserId, newPasswordHashed, oldPasswordHashed);
                    }
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                response = null; // suppress exception and fail
            }
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// Synchronous name change for the current user; the locally cached names change only when
        /// the service accepts the edit.
        /// </summary>
        public static bool RequestUserNameEdit(string forename, string surname)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            bool response = false;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    response = client.RequestUserNameEdit(WordwallApp.UserId, forename, surname);
                }
                // WordwallApp.Forename and Surname are updated only on a true reply, so a refused
                // edit leaves the local names as they were.
                if (response)
                {
                    WordwallApp.Forename = forename;
                    WordwallApp.Surname = surname;
                }
            }
            catch (Exception ex)
            {
                // The cursor is reset here as well because this branch returns without reaching
                // the common reset below.
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                Mouse.OverrideCursor = null;
                return response; // suppress exception and fail
            }
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// Synchronous update of the current user's job, subjects and age bands for the current
        /// locale; false covers both refusal and failure.
        /// </summary>
        public static bool RequestUserPreferencesEdit(int job, int[] subjects, int[] ageBands)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            bool response = false;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    response = client.RequestUserPreferencesEdit(WordwallApp.UserId, WordwallApp.LocaleId, job, subjects, ageBands);
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                response = false; // suppress exception and fail
            }
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// Synchronous; unlike most calls here it takes the user id as an argument instead of
        /// reading WordwallApp.UserId, and false means refusal or failure.
        /// </summary>
        public static bool RequestUserAttach(int userId, int keyId, int licenceId)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            bool response = false;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    response = client.RequestUserAttach(userId, keyId, licenceId);
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                // This branch returns early, so the cursor has to be cleared here too.
                Mouse.OverrideCursor = null;
                return false; // suppress exception and fail
            }
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// Synchronous registration; the password must already be hashed by the caller, since it is
        /// forwarded unchanged, and 0 is returned when the call throws.
        /// </summary>
        public static int RequestUserRegister(string email, string hashedPassword, int keyId)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            int response = 0;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    // Locale, machine id and Windows user come from WordwallApp at call time; the
                    // caller supplies only email, password and key.
                    response = client.RequestUserRegister(email, hashedPassword, WordwallApp.LocaleId, WordwallApp.MachineId, keyId, WordwallApp.WindowsUser);
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                Mouse.OverrideCursor = null;
                return response; // suppress exception and fail
            }
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// User id shared by RequestUserRememberAdd and RequestUserRememberRemove; set on the
        /// caller's thread and read on the worker.
        /// </summary>
        private static int rememberUserId;
        /// <summary>
        /// Sid shared by both remember methods, overwritten by whichever was called last.
        /// </summary>
        private static string rememberSid;
        /// <summary>
        /// Fire-and-forget: registers a remember entry for the current user on a worker; there is
        /// no Completed handler and failures are only logged.
        /// </summary>
        public static void RequestUserRememberAdd(string sid)
        {
            // The user id is copied when the method is called, so a later change of
            // WordwallApp.UserId does not affect this request.
            rememberUserId = WordwallApp.UserId;
            rememberSid = sid;
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            tm.Execute += delegate
            {
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        client.RequestUserRememberAdd(rememberUserId, rememberSid);
                    }
                }
                catch (Exception ex)
                {
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                }
            };
            tm.Start();
        }

        /// <summary>
        /// Fire-and-forget counterpart of RequestUserRememberAdd that removes the entry; it writes
        /// to the same two static fields.
        /// </summary>
        public static void RequestUserRememberRemove(string sid)
        {
            rememberUserId = WordwallApp.UserId;
            rememberSid = sid;
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            tm.Execute += delegate
            {
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        client.RequestUserRememberRemove(rememberUserId, rememberSid);
                    }
                }
                catch (Exception ex)
                {
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                }
            };
            tm.Start();
        }

        /// <summary>
        /// Synchronous; adds a school for the current locale and returns the service's selection
        /// response, or null when the call throws.
        /// </summary>
        public static Services.SchoolSelectResponse RequestSchoolAdd(string key, string name, string district, string postcode)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            Services.SchoolSelectResponse response = null;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    response = client.RequestSchoolAdd(key, WordwallApp.LocaleId, name, district, postcode);
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                response = null;
            }
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// Synchronous; selects an existing school by id for the current locale, returning null on
        /// failure.
        /// </summary>
        public static Services.SchoolSelectResponse RequestSchoolSelect(string key, int schoolId)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            Services.SchoolSelectResponse response = null;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    response = client.RequestSchoolSelect(key, WordwallApp.LocaleId, schoolId);
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                response = null;
            }
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// Synchronous school search for the current locale; null on failure, so callers cannot
        /// tell a failure from a null reply.
        /// </summary>
        public static Services.SchoolSearchResponse RequestSchoolSearch(string key, string query)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            Services.SchoolSearchResponse response = null;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    response = client.RequestSchoolSearch(key, WordwallApp.LocaleId, query);
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                response = null;
            }
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// Synchronous licence request; null on failure.
        /// </summary>
        public static Services.LicenceResponse RequestLicence(string key, string email)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            Services.LicenceResponse response = null;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    // The third and fourth service parameters are always sent as null by this
                    // method.
                    response = client.RequestLicence(key, email, null, null, WordwallApp.LocaleId);
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                response = null;
            }
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// Synchronous licence update with school details; false covers refusal and failure alike.
        /// </summary>
        public static bool RequestLicenceEdit(int licenceId, string schoolName, string schoolDistrict, string schoolPostcode)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            bool response = false;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    response = client.RequestLicenceEdit(licenceId, WordwallApp.LocaleId, schoolName, schoolDistrict, schoolPostcode);
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                response = false;
            }
            Mouse.OverrideCursor = null;
            return response;
        }
        #endregion

        #region User Activity Response
        /// <summary>
        /// Result of the latest like request, set on the worker and read in Completed.
        /// </summary>
        private static bool activityLikeResponse;
        /// <summary>
        /// Activity id of the latest like request.
        /// </summary>
        private static int activityLikeActivityId;
        /// <summary>
        /// Records a like from the current user on a worker; there is no callback, and the only
        /// visible effect is the like count on the community tab.
        /// </summary>
        public static void RequestActivityLike(int activityId, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            // Reset so that a failed call does not reuse an earlier true.
            activityLikeResponse = false;
            activityLikeActivityId = activityId;
            tm.Execute = delegate
            {
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        activityLikeResponse = client.RequestActivityLike(activityLikeActivityId, WordwallApp.UserId);
                    }
                }
                catch (Exception ex)
                {
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                    activityLikeResponse = false;
                }
            };

            // run the event on completion
            tm.Completed = delegate
            {
                // The count goes up only when the service returns true; a refusal or failure
                // leaves the displayed count unchanged.
                if (activityLikeResponse)
                {
                    // Assumes the main window already has a community tab; a null tab would throw
                    // here.
                    WordwallApp.TheMainWindow.CommunityTab.IncrementLikeCount();
                }

                if (waiting != null)
                {
                    waiting.IsWaiting = false;
                }
            };

            tm.Start();
        }

        /// <summary>
        /// Result of the latest delete request; only the catch resets it, so a successful call
        /// always overwrites it.
        /// </summary>
        private static bool activityDeleteResponse;
        /// <summary>
        /// Deletes an activity for the current user on a worker; unlike most methods here the
        /// activity id is captured by the delegate rather than copied into a static field.
        /// </summary>
        public static void RequestActivityDelete(int activityId, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            tm.Execute = delegate
            {
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        activityDeleteResponse = client.RequestActivityDelete(activityId, WordwallApp.UserId);
                    }
                }
                catch (Exception ex)
                {
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                    activityDeleteResponse = false;
                }
            };

            // run the event on completion
            tm.Completed = delegate
            {
                if (activityDeleteResponse)
                {
                    // Called only after a true reply, so a refused or failed delete leaves the tab
                    // unchanged.
                    WordwallApp.TheMainWindow.CommunityTab.UpdateHidden(true);
                }

                if (waiting != null)
                {
                    waiting.IsWaiting = false;
                }
            };

            tm.Start();
        }
        #endregion

        #region User Activity Download
        /// <summary>
        /// Arguments of the latest download record, read on the worker.
        /// </summary>
        static int downloadActivityId;
        static int downloadSearchId;
        static Services.SourceEnum downloadSource;
        /// <summary>
        /// Fire-and-forget record on the service that the current user downloaded an activity;
        /// DownloadActivity calls it after a document opens, and failures are only logged.
        /// </summary>
        public static void RequestDownloadActivityService(int activityId, int searchId, Services.SourceEnum source)
        {
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            downloadActivityId = activityId;
            downloadSearchId = searchId;
            downloadSource = source;
            tm.Execute = delegate
                {
                    try
                    {
                        using (Services.WordwallClient client = new Services.WordwallClient())
                        using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                        {
                            ModifyHeaders();

                            client.RequestActivityDownload(downloadActivityId, WordwallApp.UserId, downloadSearchId, downloadSource);
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                    }
                };
            tm.Start();
        }
        #endregion

        #region User Activity View
        /// <summary>
        /// Latest activity details, written on the worker and read in Completed.
        /// </summary>
        private static Services.ActivityResponse activityResponse;
        /// <summary>
        /// Fetches one activity's details on a worker and, on success, shows them on the community
        /// tab and switches to it; nothing is returned or called back.
        /// </summary>
        public static void RequestActivity(int activityId, int searchId, Services.SourceEnum source, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            // The busy cursor stays on until Completed resets it, so it spans the whole background
            // request.
            Mouse.OverrideCursor = Cursors.AppStarting;

            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            // Cleared so that a failed call shows nothing rather than a previous activity.
            activityResponse = null;
            tm.Execute = delegate
                {
                    try
                    {
                        using (Services.WordwallClient client = new Services.WordwallClient())
                        using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                        {
                            ModifyHeaders();

                            // activityId, searchId and source are captured by the delegate, so
                            // overlapping calls do not share them the way the result field is
                            // shared.
                            activityResponse = client.RequestActivity(activityId, WordwallApp.UserId, searchId, source);
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                        activityResponse = null;
                    }
                };

            // run the event on completion
            tm.Completed = delegate
                {
                    if (activityResponse != null)
                    {
                        // Creates the tab on demand; CommunityTab is then tested for null, so
                        // nothing is displayed if it is still missing.
                        WordwallApp.TheMainWindow.EnsureCommunityTabExists();
                        if (WordwallApp.TheMainWindow.CommunityTab != null)
                        {
                            WordwallApp.TheMainWindow.CommunityTab.DisplayActivity(activityResponse, searchId, source);
                            WordwallApp.TheMainWindow.ShowCommunity();
                        }
                    }

                    // The waiting flag and cursor are cleared whether or not the activity was
                    // found.
                    if (waiting != null)
                    {
                        waiting.IsWaiting = false;
                    }
                    Mouse.OverrideCursor = null;
                };

            tm.Start();
        }
        #endregion

        #region User Activity Search
        /// <summary>
        /// Latest search result, written on the worker and read in Completed.
        /// </summary>
        static Services.ActivitySearchResponse searchResponse = null;
        static string searchQueryText;
        static int searchFilterUserId;
        static int searchFilterLicenceId;
        static int searchFilterSubjectId;
        static int searchFilterAgeBandId;
        static int searchFilterLocaleId;
        /// <summary>
        /// Runs an activity search with the given filters on a worker and passes the items,
        /// document and search id to the community tab; a failed search leaves the tab's current
        /// results in place.
        /// </summary>
        public static void RequestActivitySearch(string queryText, int filterUserId, int filterLicenceId, int filterSubjectId, int filterAgeBandId, int filterLocaleId, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;

            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            // Reset so that a failed call does not redisplay an earlier result.
            searchResponse = null;

            searchQueryText = queryText;
            searchFilterUserId = filterUserId;
            searchFilterLicenceId = filterLicenceId;
            searchFilterSubjectId = filterSubjectId;
            searchFilterAgeBandId = filterAgeBandId;
            searchFilterLocaleId = filterLocaleId;
            tm.Execute = delegate
                {
                    try
                    {
                        using (Services.WordwallClient client = new Services.WordwallClient())
                        using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                        {
                            ModifyHeaders();

                            // The service takes the filters in the reverse order of this method's
                            // parameters (locale, age band, subject, licence, user), followed by
                            // the current user id and two zeros.
                            searchResponse = client.RequestActivitySearch(searchQueryText, searchFilterLocaleId, searchFilterAgeBandId, searchFilterSubjectId, searchFilterLicenceId, searchFilterUserId, WordwallApp.UserId, 0, 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                        searchResponse = null;
                    }
                };

            // run the event on completion
            tm.Completed = delegate
                {
                    // A null response, whether from a failure or from the service, skips the
                    // update.
                    if (searchResponse != null)
                    {
                        WordwallApp.TheMainWindow.CommunityTab.UpdateSearch(searchResponse.Items, searchResponse.Document, searchResponse.SearchId);
                    }

                    if (waiting != null)
                    {
                        waiting.IsWaiting = false;
                    }
                    Mouse.OverrideCursor = null;
                };

            tm.Start();
        }
        #endregion

        #region User Activity Open
        /// <summary>
        /// Downloaded bytes of the latest DownloadActivity call, written on the worker and consumed
        /// and cleared in Completed.
        /// </summary>
        private static MemoryStream downloadStream = null;
        /// <summary>
        /// Downloads an activity file on a worker, opens it as a document when done and then
        /// records the download; the parameter named activityResponse hides the static field of the
        /// same name, and both delegates use the parameter.
        /// </summary>
        public static void DownloadActivity(ActivityResponse activityResponse, int searchId, Services.SourceEnum source, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            // Uses the Wait cursor rather than AppStarting and keeps it until Completed.
            Mouse.OverrideCursor = Cursors.Wait;
            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);

            tm.Execute = delegate
                {
                    // Cleared at the start of each run so that a failed download leaves null for
                    // Completed.
                    downloadStream = null;
                    try
                    {
                        using (WebClient client = new WebClient())
                        {
                            // A plain WebClient, not the service client, so only the User-Agent
                            // header from ModifyHeaders(WebClient) is added; no proxy credentials
                            // are set here.
                            ModifyHeaders(client);
                            // DownloadData reads the whole file into memory before the
                            // MemoryStream wraps it.
                            downloadStream = new MemoryStream(client.DownloadData(activityResponse.ActivityUrl));
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                        downloadStream = null;
                    }
                };

            // run the event on completion
            tm.Completed = delegate
            {
                try
                {
                    // Nothing is opened when the download failed, and no download is recorded
                    // either.
                    if (downloadStream != null)
                    {
                        // open the document
                        Application.Documents.DocumentManager.OnFileOpen(downloadStream, activityResponse.Title, activityResponse.Description, activityResponse.ActivityId, activityResponse.AgeBandIds, activityResponse.SubjectIds);
                        // The stream is closed right after OnFileOpen returns, so anything
                        // OnFileOpen needs from it must be read during that call.
                        downloadStream.Close();

                        // update the activation record
                        RequestDownloadActivityService(activityResponse.ActivityId, searchId, source);

                        // job done
                        downloadStream = null;
                    }
                }
                catch (Exception ex)
                {
                    // Errors while opening the document are logged in the same history as
                    // connection errors.
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                    downloadStream = null;
                }

                // Cursor and waiting flag are reset after both success and failure.
                Mouse.OverrideCursor = null;

                if (waiting != null)
                {
                    waiting.IsWaiting = false;
                }
            };
            tm.Start();
        }
        #endregion

        #region User Activity Edit and Upload
        /// <summary>
        /// Arguments of the latest edit, read on the worker.
        /// </summary>
        static int activityEditActivityId;
        static string activityEditTitle;
        static string activityEditDescription;
        static int[] activityEditSubjectIds;
        static int[] activityEditAgeBandIds;
        /// <summary>
        /// Sends new title, description, subjects and age bands for an activity on a worker; no
        /// result is reported back and failures are only logged.
        /// </summary>
        public static void RequestActivityEdit(int activityId, string title, string description, int[] subjectIds, int[] ageBandIds, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
  
            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            activityEditActivityId = activityId;
            activityEditTitle = title;
            activityEditDescription = description;
            activityEditSubjectIds = subjectIds;
            activityEditAgeBandIds = ageBandIds;
            tm.Execute = delegate
                {
                    try
                    {
                        using (Services.WordwallClient client = new Services.WordwallClient())
                        using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                        {
                            ModifyHeaders();

                            client.RequestActivityEdit(activityEditActivityId, activityEditTitle, activityEditDescription, activityEditSubjectIds, activityEditAgeBandIds);
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                    }

                    // There is no Completed handler here, so the waiting flag is lowered at the
                    // end of Execute, after the call succeeds or fails.
                    if (waiting != null)
                    {
                        waiting.IsWaiting = false;
                    }
                };

            tm.Start();
        }

        /// <summary>
        /// Reply of the revision check for the document's Guid; cleared at the end of the check's
        /// Completed handler when it was set.
        /// </summary>
        static Services.ActivityRevisionResponse revisionResponse;
        /// <summary>
        /// Id returned by the upload; 0 means no successful upload and is checked in the upload's
        /// Completed handler.
        /// </summary>
        static int uploadNewActivityId;
        /// <summary>
        /// Document being uploaded; it gets the new activity id on success, and it is cleared when
        /// the user opens the existing activity or cancels.
        /// </summary>
        static WordwallDocument uploadDocument;
        /// <summary>
        /// Guid sent with the upload; option 2 of the conflict dialog replaces it with a new one.
        /// </summary>
        static Guid uploadDocumentGuid;
        static string uploadDocumentTitle;
        static string uploadDocumentDescription;
        static int uploadDocumentTemplateId;
        static int[] uploadDocumentAgeBandIds;
        static int[] uploadDocumentSubjectIds;
        /// <summary>
        /// Saved copy of the document, filled and closed on the caller's thread before any worker
        /// runs.
        /// </summary>
        static MemoryStream uploadDocumentActivityStream;
        static MemoryStream uploadDocumentScreenshotStream;
        /// <summary>
        /// Uploads a document in two worker stages: first ask the service whether an activity with
        /// the same Guid exists, then, straight away or after the user picks an option in a
        /// conflict dialog, upload and show the result.
        /// </summary>
        public static void RequestActivityUpload(WordwallDocument document, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            // Two managers are created up front: tm runs the revision check, and tmUpload runs the
            // upload and is started only from tm's Completed handler.
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker, 0, 1, Toolbox.Threading.ThreadProtectionEnum.Application);
            ThreadManager tmUpload = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker, 0, 1, Toolbox.Threading.ThreadProtectionEnum.Application);

            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            // Reset so that a failed upload leaves 0, which the upload's Completed handler treats
            // as failure.
            uploadNewActivityId = 0;
            uploadDocument = document;
            // The document's metadata is copied on the caller's thread, so the worker does not
            // read the document itself.
            uploadDocumentGuid = document.Guid;
            uploadDocumentTitle = document.Title;
            uploadDocumentDescription = document.Description;
            uploadDocumentTemplateId = document.TheTemplate.TemplateId;
            // ToArray takes copies, so later edits to the document's metadata lists do not change
            // what is uploaded.
            uploadDocumentAgeBandIds = document.MetadataAgeBandIds.ToArray();
            uploadDocumentSubjectIds = document.MetadataSubjectIds.ToArray();
            uploadDocumentScreenshotStream = document.ScreenshotStream;

            uploadDocumentScreenshotStream = document.ScreenshotStream;
            // The document is saved into memory now, so the uploaded bytes match its state at the
            // moment of this call.
            uploadDocumentActivityStream = new MemoryStream();
            document.Save(uploadDocumentActivityStream, true);
            // Closing is harmless here because MemoryStream.ToArray still returns the bytes after
            // the stream is closed.
            uploadDocumentActivityStream.Close();

            tm.Execute = delegate
                {
                    try
                    {
                        using (Services.WordwallClient client = new Services.WordwallClient())
                        using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                        {
                            ModifyHeaders();
                            // The check is keyed only by the document's Guid.
                            revisionResponse = client.RequestActivityRevision(uploadDocumentGuid);
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                    }
                };

            // run the event on completion
            tm.Completed = delegate
                {
                    // A null reply, which also follows a failed call, ends the upload without any
                    // message and only lowers the waiting flag.
                    if (revisionResponse != null)
                    {
                        // An ActivityId of 0 starts the upload immediately without showing the
                        // dialog.
                        if (revisionResponse.ActivityId == 0)
                        {
                            tmUpload.Start();
                        }
                        else
                        {
                            // conflict
                            View.Edit.Popup.OptionWindow w = new View.Edit.Popup.OptionWindow();
                            w.Heading.Text = Localization.Resources.MessageUploadClashTitle;
                            w.Body.Text = Localization.Resources.MessageUploadClashBody;

                            // keep it
                            w.Command1.Text = Localization.Resources.MessageUploadClashOption1Button;
                            w.Label1.Text = Localization.Resources.MessageUploadClashOption1Text;
                            // The first option is disabled when the existing activity belongs to a
                            // different user, so only its owner can choose it.
                            if (revisionResponse.UserId != WordwallApp.UserId)
                            {
                                w.Button1.IsEnabled = false;
                            }

                            // upload anyway (create a brand new separate file)
                            w.Command2.Text = Localization.Resources.MessageUploadClashOption2Button;
                            w.Label2.Text = Localization.Resources.MessageUploadClashOption2Text;

                            // open the existing one
                            w.Command3.Text = Localization.Resources.MessageUploadClashOption3Button;
                            // The third option's text names the other user only when the existing
                            // activity is not the current user's.
                            if (revisionResponse.UserId == WordwallApp.UserId)
                            {
                                w.Label3.Text = string.Format(Localization.Resources.MessageUploadClashOption3TextYou, revisionResponse.Title, revisionResponse.TimeStamp.ToReadableText());
                            }
                            else
                            {
                                w.Label3.Text = string.Format(Localization.Resources.MessageUploadClashOption3Text, revisionResponse.Title, revisionResponse.UserName, revisionResponse.TimeStamp.ToReadableText());
                            }

                            // do nothing
                            w.Command4.Text = Localization.Resources.MessageUploadClashOption4Button;
                            w.Label4.Text = Localization.Resources.MessageUploadClashOption4Text;

                            // Four options are shown and ShowDialog blocks until the user picks
                            // one; the choice is then read from Result.
                            w.ShowOptions(4);
                            w.ShowDialog();

                            switch (w.Result)
                            {
                                // Option 1 uploads under the same Guid.
                                case 1:
                                    tmUpload.Start();
                                    break;

                                case 2:
                                    // Option 2 gives the upload a new Guid, so the service
                                    // receives it as a separate activity; uploadDocumentGuid is
                                    // read by tmUpload when it runs.
                                    uploadDocumentGuid = Guid.NewGuid();
                                    tmUpload.Start();
                                    break;

                                case 3:
                                    // Option 3 opens the existing activity instead, and the
                                    // waiting object is handed on so that RequestActivity lowers
                                    // the flag when it finishes.
                                    RequestActivity(revisionResponse.ActivityId, 0, Services.SourceEnum.Recent, waiting);
                                    uploadDocument = null;
                                    break;

                                default:
                                    // Any other result, including closing the dialog without a
                                    // choice, cancels the upload and lowers the waiting flag.
                                    if (waiting != null)
                                    {
                                        waiting.IsWaiting = false;
                                    }
                                    uploadDocument = null;
                                    break;
                            }
                        }

                        // Cleared so that the next upload does not see this reply.
                        revisionResponse = null;
                    }
                    else
                    {
                        if (waiting != null)
                        {
                            waiting.IsWaiting = false;
                        }
                    }
                };

            // Assigned after tm.Completed but before tm.Start, so both upload delegates are in
            // place by the time the check's Completed handler can call tmUpload.Start.
            tmUpload.Execute = delegate
            {
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        // Sends the metadata and the two byte arrays;
                        // uploadDocumentScreenshotStream comes from document.ScreenshotStream and
                        // must not be null, or ToArray throws and the error is logged here.
                        uploadNewActivityId = client.RequestActivityUpload(uploadDocumentGuid, WordwallApp.UserId, uploadDocumentTitle, uploadDocumentDescription, WordwallApp.LocaleId, WordwallApp.ApplicationVersion, uploadDocumentTemplateId, uploadDocumentAgeBandIds, uploadDocumentSubjectIds, uploadDocumentActivityStream.ToArray(), uploadDocumentScreenshotStream.ToArray());
                    }
                }
                catch (Exception ex)
                {
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                }
            };

            // run the event on completion
            tmUpload.Completed = delegate
                {
                    // A non-zero id is taken as success.
                    if (uploadNewActivityId != 0)
                    {
                        // Shows the new activity through RequestActivity, which also lowers the
                        // waiting flag when it completes.
                        RequestActivity(uploadNewActivityId, 0, Services.SourceEnum.Upload, waiting);
                        // The new id is written back to the document so it refers to the uploaded
                        // activity.
                        uploadDocument.ActivityId = uploadNewActivityId;
                    }
                    else
                    {
                        // failed to save
                        View.Edit.Popup.MessageWindow w = new View.Edit.Popup.MessageWindow();
                        // On failure the user gets a modal message.
                        w.Heading = Localization.Resources.MessageUploadHeading;
                        w.Body = Localization.Resources.MessageUploadBody;
                        w.ShowDialog();
                    }
                };

            // Only the check is started here; the upload stage starts later from the check's
            // Completed handler.
            tm.Start();
        }

        /// <summary>
        /// Synchronous download of a file by URL with the same User-Agent header as the other
        /// downloads; returns null when the download throws.
        /// </summary>
        public static MemoryStream DownloadActivity(string activityUrl)
        {
            MemoryStream result = null;
            try
            {
                using (WebClient client = new WebClient())
                {
                    ModifyHeaders(client);
                    result = new MemoryStream(client.DownloadData(activityUrl));
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                result = null;
            }
            return result;
        }
        #endregion

        #region User Usefulness Rating
        /// <summary>
        /// Fire-and-forget rating of an activity as useful or not for the given user; failures are
        /// only logged.
        /// </summary>
        public static void RequestActivitySetUsefulness(int activityId, int userId, bool isUseful)
        {
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);

            // The arguments are captured by the delegate, so no static fields are needed.
            tm.Execute += delegate(object sender, ThreadEventArgs args)
            {
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        client.RequestActivitySetUsefulness(activityId, userId, isUseful);
                    }
                }
                catch (Exception ex)
                {
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                }
            };

            tm.Start();
        }

        /// <summary>
        /// Synchronous lookup of a user's rating; returns true when the service answered, with
        /// isUseful holding its value, and false with isUseful null when the call threw.
        /// </summary>
        public static bool RequestActivityGetUsefulness(int activityId, int userId, out bool? isUseful)
        {
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    // The service's value is passed through as it is and may itself be null.
                    isUseful = client.RequestActivityGetUsefulness(activityId, userId);
                    return true;
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                // The out parameter has to be assigned on this path as well, so null is used for
                // the failure case.
                isUseful = null;
                return false;
            }
        }
        #endregion

        #region User Reports
        static string reportIssueText;
        /// <summary>
        /// Fire-and-forget issue report with the current user, locale, OS version and application
        /// version; failures are only logged.
        /// </summary>
        public static void RequestReportIssue(string issue)
        {
            reportIssueText = issue;
            // This ThreadManager takes a second argument of 500; the other fire-and-forget calls
            // here pass only the worker kind.
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker, 500);

            tm.Execute = delegate
            {
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        client.RequestReportIssue(WordwallApp.UserId, WordwallApp.LocaleId, reportIssueText, System.Environment.OSVersion.ToString(), WordwallApp.ApplicationVersion);
                    }
                }
                catch (Exception ex)
                {
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                }
            };

            tm.Start();
        }

        /// <summary>
        /// Fire-and-forget usage report for the open document, read when the worker runs.
        /// </summary>
        public static void RequestReportUsage()
        {
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);

            tm.Execute = delegate
            {
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        // The current document, its theme, template and game are read without null
                        // checks, so a missing one throws a NullReferenceException inside the try
                        // and is logged like a connection error.
                        client.RequestReportUsage(
                            Documents.DocumentManager.TheDocument.Guid,
                            WordwallApp.UserId,
                            Documents.DocumentManager.TheDocument.SelectedTheme.ThemeId,
                            Documents.DocumentManager.TheDocument.TheTemplate.TemplateId,
                            Documents.DocumentManager.TheDocument.TheGame.InternalGameId,
                            Core.Games.WordwallGame.CommandCounter,
                            Core.Games.WordwallGame.DurationOfLastGame);
                    }
                }
                catch (Exception ex)
                {
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                }
            };

            tm.Start();
        }

        static string errorReportExceptionText;
        /// <summary>
        /// Sends an error report on a worker, unless the app is offline or the text is empty.
        /// </summary>
        public static void RequestReportError(string exceptionText)
        {
            // Offline status, null, empty and whitespace-only text all skip the report.
            if (WordwallApp.Status == WordwallApp.StatusEnum.Offline || string.IsNullOrWhiteSpace(exceptionText))
            {
                return;
            }

            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            // Environment.StackTrace is taken here on the caller's thread, before the worker
            // starts, so the report carries the caller's stack rather than the worker's.
            exceptionText = exceptionText + Environment.NewLine + Environment.NewLine + "STACK" + Environment.NewLine + Environment.StackTrace;
            errorReportExceptionText = exceptionText;

            tm.Execute = delegate
                {
                    try
                    {
                        using (Services.WordwallClient client = new Services.WordwallClient())
                        {
                            // Each id falls back to 0 when the document or the relevant part of it
                            // is null, so a report can still be sent with no open document.
                            int gameId = Documents.DocumentManager.TheDocument != null && Documents.DocumentManager.TheDocument.TheGame != null ? Documents.DocumentManager.TheDocument.TheGame.InternalGameId : 0;
                            int templateId = Documents.DocumentManager.TheDocument != null && Documents.DocumentManager.TheDocument.TheTemplate != null ? Documents.DocumentManager.TheDocument.TheTemplate.TemplateId : 0;
                            int themeId = Documents.DocumentManager.TheDocument == null || Documents.DocumentManager.TheDocument.SelectedTheme == null ? 0 : Documents.DocumentManager.TheDocument.SelectedTheme.ThemeId;

                            using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                            {
                                ModifyHeaders();

                                // The last argument is false here and true in
                                // RequestReportTerminatingError.
                                client.RequestReportError(WordwallApp.UserId, errorReportExceptionText, System.Environment.OSVersion.ToString(), WordwallApp.ApplicationVersion, gameId, templateId, themeId, false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                    }
                };

            tm.Start();
        }

        /// <summary>
        /// Synchronous error report that runs on the caller's thread; every failure, including a
        /// false reply from the service, reaches the caller as ErrorReportException.
        /// </summary>
        public static void RequestReportTerminatingError(string exceptionText)
        {
            // ...this may or may not work: the service might not get called in time before the app closes!
            try
            {
                // Appends the caller's stack trace under a STACK heading, as RequestReportError
                // does.
                exceptionText = exceptionText + Environment.NewLine + Environment.NewLine + "STACK" + Environment.NewLine + Environment.StackTrace;
                using (Services.WordwallClient client = new Services.WordwallClient())
                {
                    int gameId = Documents.DocumentManager.TheDocument != null && Documents.DocumentManager.TheDocument.TheGame != null ? Documents.DocumentManager.TheDocument.TheGame.InternalGameId : 0;
                    int templateId = Documents.DocumentManager.TheDocument != null && Documents.DocumentManager.TheDocument.TheTemplate != null ? Documents.DocumentManager.TheDocument.TheTemplate.TemplateId : 0;
                    int themeId = Documents.DocumentManager.TheDocument == null || Documents.DocumentManager.TheDocument.SelectedTheme == null ? 0 : Documents.DocumentManager.TheDocument.SelectedTheme.ThemeId;

                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        // The final true separates this report from the ones RequestReportError
                        // sends.
                        if (!client.RequestReportError(WordwallApp.UserId, exceptionText, Environment.OSVersion.ToString(), WordwallApp.ApplicationVersion, gameId, templateId, themeId, true))
                        {
                            // This throw is itself caught by the catch below, logged, and replaced
                            // with a new ErrorReportException.
                            throw new ErrorReportException();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));

                // Rethrown as a new ErrorReportException, so the caller never sees the original
                // exception type.
                throw new ErrorReportException();
            }
        }
        #endregion

        #region User Options
        /// <summary>
        /// Options returned by the latest request; null after a failure.
        /// </summary>
        private static Services.OptionValue[] userOptionsResponse = null;
        /// <summary>
        /// Callback passed to the latest RequestUserOptions call.
        /// </summary>
        private static UserOptionsUpdated userOptionsCallback;
        /// <summary>
        /// Fetches the current user's options on a worker and passes them, or null on failure, to
        /// the callback.
        /// </summary>
        public static void RequestUserOptions(UserOptionsUpdated callback)
        {
            userOptionsCallback = callback;
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            userOptionsResponse = null;
            tm.Execute = delegate
            {
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        // The second and third service arguments are always sent as 0 by this
                        // method.
                        userOptionsResponse = client.RequestUserOptions(WordwallApp.UserId, 0, 0);
                    }
                }
                catch (Exception ex)
                {
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                    userOptionsResponse = null;
                }
            };

            // run the event on completion
            tm.Completed = delegate
            {
                // The callback runs with no waiting flag or cursor change, unlike the other
                // callback-based methods.
                userOptionsCallback(userOptionsResponse);
            };

            tm.Start();
        }


        /// <summary>
        /// Options for the background branch only; the synchronous branch uses its argument
        /// directly.
        /// </summary>
        static Services.OptionValue[] userOptionsEdit;
        /// <summary>
        /// Saves the current user's options either on a worker or on the caller's thread, as
        /// executeOnBackground chooses; neither path reports a result.
        /// </summary>
        public static void RequestUserOptionsEdit(Services.OptionValue[] options, bool executeOnBackground)
        {
            if (executeOnBackground)
            {
                // Copied into a static field so the worker sends the options from the latest
                // background call.
                userOptionsEdit = options;
                ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
                tm.Execute = delegate
                {
                    try
                    {
                        using (Services.WordwallClient client = new Services.WordwallClient())
                        using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                        {
                            ModifyHeaders();

                            client.RequestUserOptionsEdit(WordwallApp.UserId, userOptionsEdit);
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                    }
                };

                tm.Start();
            }
            else
            {
                // The synchronous path blocks the caller and changes no cursor; failures are only
                // logged.
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        client.RequestUserOptionsEdit(WordwallApp.UserId, options);
                    }
                }
                catch (Exception ex)
                {
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                }
            }
        }
        #endregion

        #region User Login
        /// <summary>
        /// Synchronous password reset request; the service's answer is returned, and null means the
        /// call failed.
        /// </summary>
        public static bool? RequestUserPasswordForgot(string email, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            // The waiting flag and the busy cursor are both set before the blocking call and
            // cleared after it.
            Mouse.OverrideCursor = Cursors.AppStarting;
            bool? response = null;
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                {
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        response = client.RequestUserPasswordForgot(email);
                    }
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                response = null; // suppress exception and fail
            }

            if (waiting != null)
            {
                waiting.IsWaiting = false;
            }
            Mouse.OverrideCursor = null;
            return response;
        }

        /// <summary>
        /// Synchronous login; returns the service's login response, or null when the call fails or
        /// proxy credentials are needed but the user does not supply them.
        /// </summary>
        public static Services.UserLogin2Response RequestUserLogin(string email, string saltedPassword, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            // The waiting flag is raised here, but this method has no path that lowers it.
            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            // The finally block resets this cursor on every exit path.
            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                Services.UserLogin2Response response = null;

                // scan for monitors and usb devices
                string displayDeviceList = Application.Managers.DeviceManager.GetDisplayDeviceList();
                string usbDeviceList = Application.Managers.DeviceManager.GetUsbDeviceList(true);
                // Both lists must be present, otherwise null is sent; for example a display list
                // "A" and a USB list "B" give "AB", while a null USB list sends null.
                string deviceList = (displayDeviceList != null && usbDeviceList != null) ? (displayDeviceList + usbDeviceList) : null;

                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    try
                    {
                        // First attempt; a proxy that demands credentials makes this throw, which
                        // the inner catch handles.
                        response = client.RequestUserLogin2(email, saltedPassword, WordwallApp.MachineId, WordwallApp.LocaleId, WordwallApp.ApplicationVersion, SettingsManager.AppKey, WordwallApp.WindowsUser, deviceList);
                    }
                    catch (Exception ex)
                    {
                        // Proxy is asking us for credentials...
                        if (ex.Message.Contains("407"))
                        {
                            // Matched by the text 407, the HTTP status for Proxy Authentication
                            // Required; the first failure is logged before the user is prompted.
                            connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                            string userName;
                            string password;
                            // When the user cancels the prompt, nothing is retried, response stays
                            // null and null is returned.
                            if (Authentication.PromptForPassword(out userName, out password))
                            {
                                // Remember these for other connections
                                userNameOverride = userName;
                                // The credentials are kept in static fields for the rest of the
                                // process, so every later ModifyHeaders call adds the
                                // Proxy-Authorization header as well.
                                passwordOverride = password;
                                // Called again inside the same scope, so the header property is
                                // replaced by one that now carries the proxy credentials before
                                // the retry.
                                ModifyHeaders();
                                // Only one retry; if it throws, the outer catch logs the error and
                                // returns null.
                                response = client.RequestUserLogin2(email, saltedPassword, WordwallApp.MachineId, WordwallApp.LocaleId, WordwallApp.ApplicationVersion, SettingsManager.AppKey, WordwallApp.WindowsUser, deviceList);
                            }
                        }
                        else
                        {
                            // Any error not matched by 407 goes to the outer catch, which logs it
                            // and returns null.
                            throw;
                        }        
                    }

                    // The salted password is kept only after a successful login, so a failed
                    // attempt leaves the stored value unchanged.
                    if (response != null && response.ResponseCode == Services.LoginResponseCodeEnum.Ok)
                    {
                        WordwallApp.SaltedPassword = saltedPassword;
                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                // Covers errors from the device scan, client creation and the retried login.
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                return null;
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region User Community
        /// <summary>
        /// Latest news response; it stays null when the call fails, because it is cleared before
        /// the worker starts.
        /// </summary>
        private static CommunityNewsResponse communityNewsResponse = null;
        /// <summary>
        /// Callback passed to the latest RequestCommunityNews call.
        /// </summary>
        private static CommmunityNewsUpdated communityNewsCallback;
        /// <summary>
        /// Fetches community news for the current user and licence on a worker and passes it, or
        /// null, to the callback.
        /// </summary>
        public static void RequestCommunityNews(CommmunityNewsUpdated callback, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            communityNewsCallback = callback;
            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            communityNewsResponse = null;
            tm.Execute = delegate
                        {
                            try
                            {
                                using (Services.WordwallClient client = new Services.WordwallClient())
                                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                                {
                                    ModifyHeaders();

                                    communityNewsResponse = client.RequestCommunityNews(WordwallApp.UserId, WordwallApp.LicenceId);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Unlike the other handlers, this catch does not reset the field;
                                // it stays null from the reset before Start.
                                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                            }
                        };

            // run the event on completion
            tm.Completed = delegate
                        {
                            // The callback runs before the waiting flag is lowered.
                            communityNewsCallback(communityNewsResponse);
                            if (waiting != null)
                            {
                                waiting.IsWaiting = false;
                            }
                        };

            tm.Start();
        }


        /// <summary>
        /// Latest community document text, or null after a failure.
        /// </summary>
        private static string communityDocumentResponse = null;
        /// <summary>
        /// Content URI of the latest request, read on the worker.
        /// </summary>
        private static string communityDocumentContentUri;
        /// <summary>
        /// Callback passed to the latest RequestCommunityDocument call.
        /// </summary>
        private static CommunityDocumentUpdated communityDocumentCallback;
        /// <summary>
        /// Fetches a community document by content URI for the current user, licence and locale on
        /// a worker, with the busy cursor on until the callback has run.
        /// </summary>
        public static void RequestCommunityDocument(string contentUri, CommunityDocumentUpdated callback, View.Edit.Controls.Waiting.IWaitingFeedback waiting = null)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            communityDocumentCallback = callback;
            communityDocumentContentUri = contentUri;
            if (waiting != null)
            {
                waiting.IsWaiting = true;
            }

            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            communityDocumentResponse = null;
            tm.Execute = delegate
                        {
                            try
                            {
                                using (Services.WordwallClient client = new Services.WordwallClient())
                                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                                {
                                    ModifyHeaders();

                                    communityDocumentResponse = client.RequestCommunityDocument(communityDocumentContentUri, WordwallApp.UserId, WordwallApp.LicenceId, WordwallApp.LocaleId);
                                }
                            }
                            catch (Exception ex)
                            {
                                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                                communityDocumentResponse = null;
                            }
                        };

            // run the event on completion
            tm.Completed = delegate
        {
            // The callback runs first, then the waiting flag and cursor are cleared.
            communityDocumentCallback(communityDocumentResponse);
            if (waiting != null)
            {
                waiting.IsWaiting = false;
            }
            Mouse.OverrideCursor = null;
        };

            tm.Start();
        }


        /// <summary>
        /// Latest feed response, used both as the cache lookup's out target and as the worker's
        /// result.
        /// </summary>
        private static CommunityFeedResponse feedResponse = null;
        /// <summary>
        /// Feed responses keyed by template name, kept for the life of the process; nothing in this
        /// class removes entries.
        /// </summary>
        private static Dictionary<string, CommunityFeedResponse> feedResponseCache = new Dictionary<string, CommunityFeedResponse>();
        /// <summary>
        /// Callback passed to the latest uncached RequestCommunityFeed call.
        /// </summary>
        private static CommunityFeedUpdated feedCallback;
        /// <summary>
        /// Template name of the pending request, used for the service call and as the cache key in
        /// Completed.
        /// </summary>
        private static string feedTemplateName = null;
        /// <summary>
        /// Returns the community feed for a template, from the cache when present and otherwise
        /// from a worker request whose result is then cached.
        /// </summary>
        public static void RequestCommunityFeed(string templateName, CommunityFeedUpdated callback)
        {
            // Dictionary.TryGetValue throws ArgumentNullException for a null key, so templateName
            // must not be null; on a miss it sets feedResponse to null.
            if (feedResponseCache.TryGetValue(templateName, out feedResponse))
            {
                // A cache hit calls back at once on the caller's thread and starts no worker.
                callback(feedResponse);
                return;
            }

            ThreadManager tm = new ThreadManager(View.Toolbox.Threading.ThreadEnum.SingleWorker);
            // Stored for the delegates; a second uncached call before completion replaces the name
            // used as the cache key.
            feedTemplateName = templateName;
            feedResponse = null;
            feedCallback = callback;
            tm.Execute = delegate
            {
                try
                {
                    using (Services.WordwallClient client = new Services.WordwallClient())
                    using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                    {
                        ModifyHeaders();

                        feedResponse = client.RequestCommunityFeed(feedTemplateName, WordwallApp.UserId, WordwallApp.LicenceId, WordwallApp.LocaleId);
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and feedResponse stays null.
                    connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
                }
            };

            // run the event on completion
            tm.Completed = delegate
            {
                // The result is cached even when it is null after a failed call, so later requests
                // for that template get null from the cache without contacting the service.
                feedResponseCache[feedTemplateName] = feedResponse;
                feedCallback(feedResponse);
            };

            tm.Start();
        }
        #endregion

        #region Developer Batch Screenshots
        /// <summary>
        /// Lists the activities with ids from startId up to startId + range, for the developer
        /// batch screenshot tool. Runs synchronously on the caller's thread; a failure gives an
        /// empty list.
        /// </summary>
        public static List<Services.Structures.ActivityInfo> RequestActivityList(int startId, int range)
        {
            // Both a null reply and a null list inside it fall through to the empty list, the same
            // as a failed call.
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    Services.ActivityListResponse response = client.RequestActivityList(startId, range);
                    if (response != null && response.ActivityList != null)
                    {
                        return response.ActivityList;
                    }
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
            }
            // Callers always receive a list, never null.
            return new List<Services.Structures.ActivityInfo>();
        }

        /// <summary>
        /// Replaces the screenshot and thumbnail of an activity in the library. Runs synchronously
        /// on the caller's thread; a failure is only logged.
        /// </summary>
        public static void RequestActivityUploadScreenshotAndThumbnail(int id, MemoryStream screenshot, MemoryStream thumbnail)
        {
            // Any failure, including a null stream argument, is logged and not reported to the
            // caller.
            try
            {
                using (Services.WordwallClient client = new Services.WordwallClient())
                using (new System.ServiceModel.OperationContextScope(client.InnerChannel))
                {
                    ModifyHeaders();

                    // Both streams are copied with ToArray, so their current position does not
                    // matter.
                    client.RequestActivityUploadScreenshotAndThumbnail(id, screenshot.ToArray(), thumbnail.ToArray());
                }
            }
            catch (Exception ex)
            {
                connectionExceptionHistory.Add(new ConnectionExceptionLog(ex));
            }
        }
        #endregion

        #region Header and Authentication helper methods
        /// <summary>
        /// User-Agent value sent on every service request and download made through the
        /// ModifyHeaders overloads.
        /// </summary>
        private const string spoofUserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.1; WOW64; Trident/4.0)";

        /// <summary>
        /// Proxy user name set by RequestUserLogin after a 407 prompt; while it is null no
        /// Proxy-Authorization header is sent.
        /// </summary>
        private static string userNameOverride = null;
        /// <summary>
        /// Proxy password paired with userNameOverride and set at the same time.
        /// </summary>
        private static string passwordOverride = null;

        /// <summary>
        /// Attaches the HTTP headers to the service call that is about to be made in the current
        /// OperationContextScope; without an active scope OperationContext.Current is null and this
        /// throws.
        /// </summary>
        private static void ModifyHeaders()
        {
            // A new property is built on each call and stored under the fixed
            // HttpRequestMessageProperty.Name key, so calling this twice in one scope, as the
            // login retry does, replaces the earlier headers rather than adding to them.
            var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();

            // Spoof headers
            requestMessage.Headers[HttpRequestHeader.UserAgent] = spoofUserAgent;

            // Add proxy authentication if it exists
            if (userNameOverride != null)
                requestMessage.Headers[HttpRequestHeader.ProxyAuthorization] = GetBasicAuthorizationToken(userNameOverride, passwordOverride);

            // Apply headers
            System.ServiceModel.OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
        }
        /// <summary>
        /// Adds only the User-Agent header to a WebClient; the proxy credentials from
        /// RequestUserLogin are not applied on this path.
        /// </summary>
        public static void ModifyHeaders(WebClient client)
        {
            // Spoof headers
            client.Headers.Add(HttpRequestHeader.UserAgent, spoofUserAgent);
        }
        /// <summary>
        /// Sets the User-Agent only on HTTP requests; any other WebRequest type is returned
        /// untouched.
        /// </summary>
        public static void ModifyHeaders(WebRequest request)
        {
            // Only applies to HTTP requests
            if (!(request is HttpWebRequest))
                return;

            // Spoof headers
            ((HttpWebRequest)request).UserAgent = spoofUserAgent;
        }

        /// <summary>
        /// Builds an HTTP Basic credential: the user name, a colon and the password, ASCII-encoded
        /// and then Base64-encoded.
        /// </summary>
        private static string GetBasicAuthorizationToken(string userName, string password)
        {
            // For user name a and password b the text a:b encodes to YTpi, giving Basic YTpi;
            // Encoding.ASCII turns any non-ASCII character into a question mark, and a null
            // password adds nothing after the colon.
            return "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(userName + ":" + password));
        }
        #endregion
    }
}
