// Stand-in for the program maker's web service: the data it keeps in memory and its answers per
// operation of IWordwallService (see Program.cs). Licence lookups, licence attachments and
// capability strings are always refused.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Web.Script.Serialization;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.Services.Structures;

namespace MILATOR.Wordwall.Stubs.WordwallService
{
    /// <summary>
    /// A user account.
    /// </summary>
    public class UserRecord
    {
        public int Id;
        public string Email;
        public string Password;
        public string Forename;
        public string Surname;
        public int LocaleId;
        public int JobId;
        public int[] SubjectIds = new int[0];
        public int[] AgeBandIds = new int[0];
        public List<OptionValue> Options = new List<OptionValue>();
    }

    /// <summary>
    /// A shared activity with its files.
    /// </summary>
    public class ActivityRecord
    {
        public int Id;
        public Guid Guid;
        public int UserId;
        public string Title;
        public string Description;
        public int LocaleId;
        public int TemplateId;
        public int[] AgeBandIds = new int[0];
        public int[] SubjectIds = new int[0];
        public byte[] File;
        public byte[] Screen;
        public byte[] Thumb;
        public DateTime Time;
        public int Downloads;
        public bool IsHidden;
        public bool IsFlagged;
        public HashSet<int> Likes = new HashSet<int>();
        public Dictionary<int, bool> Useful = new Dictionary<int, bool>();
    }

    /// <summary>
    /// A comment on an activity.
    /// </summary>
    public class CommentRecord
    {
        public int Id;
        public int ActivityId;
        public int UserId;
        public string Text;
        public DateTime Time;
        public CommentStatusEnum Status;
    }

    /// <summary>
    /// The lists the service keeps and the seed file fills.
    /// </summary>
    public class Seed
    {
        public List<IdNamePair> Subjects = new List<IdNamePair>();
        public List<IdNamePair> AgeBands = new List<IdNamePair>();
        public List<IdNamePair> Jobs = new List<IdNamePair>();
        public List<IdNamePair> Schools = new List<IdNamePair>();
        public List<NewsItem> News = new List<NewsItem>();
    }

    /// <summary>
    /// Everything the stand-in keeps, and the answer to each request.
    /// </summary>
    public class Store
    {
        private readonly object sync = new object();
        private readonly string root;
        private readonly string imageFolder;
        private readonly Seed seed = new Seed();
        private readonly List<UserRecord> users = new List<UserRecord>();
        private readonly Dictionary<string, int> remembered = new Dictionary<string, int>();
        private readonly List<ActivityRecord> activities = new List<ActivityRecord>();
        private readonly List<CommentRecord> comments = new List<CommentRecord>();
        private readonly List<string> reports = new List<string>();
        private int searchCount;

        public Store(string root, string seedFile, string imageFolder)
        {
            this.root = root;
            this.imageFolder = imageFolder;
            if (File.Exists(seedFile))
            {
                seed = new JavaScriptSerializer().Deserialize<Seed>(File.ReadAllText(seedFile));
                seed.News.ForEach(n => n.TimeStamp = DateTime.UtcNow);
            }
        }

        public Reply Handle(string method, string path, NameValueCollection query, string body)
        {
            lock (sync)
            {
                if (path.StartsWith("/files/"))
                {
                    return ServeFile(Uri.UnescapeDataString(path.Substring(7)));
                }
                if (path.StartsWith("/images/search"))
                {
                    return SearchImages(query["q"], Int(query["offset"]), Int(query["count"]));
                }
                if (!path.StartsWith("/wordwall/"))
                {
                    return Reply.NotFound();
                }

                Dictionary<string, object> post = body == null ? new Dictionary<string, object>() : (Dictionary<string, object>)new JavaScriptSerializer { MaxJsonLength = 67108864 }.DeserializeObject(body);
                return Answer(path.Substring(9), query, post);
            }
        }

        private Reply Answer(string op, NameValueCollection q, Dictionary<string, object> p)
        {
            switch (op)
            {
                // licence server: every lookup and attachment is refused
                case "/licence/":
                    return Reply.Json(new LicenceResponse { Action = KeyLookupEnum.Error, Error = Localization.Resources.MessageRefusedKeyBody, KeyType = KeyHelper.GetKeyType(q["key"]) });
                case "/licence/edit/":
                case "/user/attach/":
                    return Reply.Json(false);
                case "/school/select/":
                case "/school/add/":
                    return Reply.Json(new SchoolSelectResponse { ErrorHeader = Localization.Resources.MessageKeyErrorHeading, ErrorBody = Localization.Resources.MessageRefusedKeyBody });
                case "/school/search/":
                    return Reply.Json(new SchoolSearchResponse { Schools = seed.Schools.Where(s => Matches(s.Name, q["query"])).ToArray() });

                // users
                case "/user/register/":
                    return Reply.Json(Register(q["email"], q["password"], Int(q["locale"])));
                case "/user/login/":
                case "/user/login2/":
                    return Login(op, Get(q, p, "email"), Get(q, p, "password", "hashedPassword"));
                case "/user/password/forgot/":
                    return Reply.Json(users.Any(u => u.Email == q["email"]));
                case "/user/password/edit/":
                    {
                        UserRecord user = FindUser(Int(q["user"]));
                        bool ok = user != null && user.Password == q["old"];
                        if (ok)
                        {
                            user.Password = q["password"];
                        }
                        return Reply.Json(ok);
                    }
                case "/user/name/edit/":
                    {
                        UserRecord user = FindUser(Int(q["user"]));
                        if (user != null)
                        {
                            user.Forename = q["forename"];
                            user.Surname = q["surname"];
                        }
                        return Reply.Json(user != null);
                    }
                case "/user/remember/add/":
                case "/user/remember/remove/":
                    {
                        UserRecord user = FindUser(Int(q["user"]));
                        if (user != null && q["sid"] != null)
                        {
                            remembered.Remove(q["sid"]);
                            if (op.EndsWith("add/"))
                            {
                                remembered[q["sid"]] = user.Id;
                            }
                        }
                        return Reply.Json(user != null);
                    }
                case "/user/preferences/":
                    {
                        UserRecord user = FindUser(Int(q["user"]));
                        if (user == null)
                        {
                            return Reply.Json(null);
                        }
                        return Reply.Json(new UserPreferencesResponse { JobId = user.JobId, SubjectIds = user.SubjectIds, AgeBandIds = user.AgeBandIds, Jobs = seed.Jobs.ToArray(), Subjects = seed.Subjects.ToArray(), AgeBands = seed.AgeBands.ToArray() });
                    }
                case "/user/preferences/edit/":
                    {
                        UserRecord user = FindUser(Int(p, "userId"));
                        if (user != null)
                        {
                            user.JobId = Int(p, "jobId");
                            user.SubjectIds = Ints(p, "subjectIds");
                            user.AgeBandIds = Ints(p, "ageBandIds");
                        }
                        return Reply.Json(user != null);
                    }
                case "/user/options/":
                    {
                        UserRecord user = FindUser(Int(q["user"]));
                        return Reply.Json(user == null ? new OptionValue[0] : user.Options.ToArray());
                    }
                case "/user/options/edit/":
                    return Reply.Json(EditOptions(FindUser(Int(p, "userId")), p));

                // activities
                case "/activity/search/":
                    return Reply.Json(Search(q));
                case "/activity/":
                    {
                        ActivityRecord activity = FindActivity(Int(q["activity"]));
                        return Reply.Json(activity == null ? null : ToResponse(activity, Int(q["user"])));
                    }
                case "/activity/download/":
                    {
                        ActivityRecord activity = FindActivity(Int(q["activity"]));
                        if (activity != null)
                        {
                            activity.Downloads++;
                        }
                        return Reply.Empty();
                    }
                case "/activity/delete/":
                case "/activity/undelete/":
                    {
                        ActivityRecord activity = FindActivity(Int(q["activity"]));
                        if (activity == null)
                        {
                            return Reply.Json(false);
                        }
                        // the owner removes the activity, anyone else flags it
                        if (activity.UserId == Int(q["user"]))
                        {
                            activity.IsHidden = op == "/activity/delete/";
                        }
                        else
                        {
                            activity.IsFlagged = op == "/activity/delete/";
                        }
                        return Reply.Json(true);
                    }
                case "/activity/like/":
                case "/activity/unlike/":
                    {
                        ActivityRecord activity = FindActivity(Int(q["activity"]));
                        if (activity == null)
                        {
                            return Reply.Json(false);
                        }
                        return Reply.Json(op == "/activity/like/" ? activity.Likes.Add(Int(q["user"])) : activity.Likes.Remove(Int(q["user"])));
                    }
                case "/activity/edit/":
                    {
                        ActivityRecord activity = FindActivity(Int(p, "activityId"));
                        if (activity != null)
                        {
                            activity.Title = Str(p, "title");
                            activity.Description = Str(p, "description");
                            activity.SubjectIds = Ints(p, "subjectIds");
                            activity.AgeBandIds = Ints(p, "ageBandsIds");
                        }
                        return Reply.Json(activity != null);
                    }
                case "/activity/revision/":
                    {
                        Guid guid;
                        ActivityRecord activity = Guid.TryParse(q["activity"], out guid) ? activities.LastOrDefault(a => a.Guid == guid && !a.IsHidden) : null;
                        if (activity == null)
                        {
                            return Reply.Json(new ActivityRevisionResponse());
                        }
                        return Reply.Json(new ActivityRevisionResponse { ActivityId = activity.Id, UserId = activity.UserId, UserName = UserName(activity.UserId), Title = activity.Title, TimeStamp = activity.Time });
                    }
                case "/activity/upload/":
                    return Reply.Json(Upload(p));
                case "/activity/screenshot/":
                    {
                        ActivityRecord activity = FindActivity(Int(p, "activityId"));
                        if (activity != null)
                        {
                            activity.Screen = Convert.FromBase64String(Str(p, "screen") ?? string.Empty);
                            activity.Thumb = Convert.FromBase64String(Str(p, "thumb") ?? string.Empty);
                        }
                        return Reply.Json(activity != null);
                    }
                case "/activity/list/":
                    {
                        int start = Int(q["start"]);
                        int end = start + Int(q["range"]);
                        ActivityListResponse list = new ActivityListResponse();
                        foreach (ActivityRecord activity in activities.Where(a => a.Id >= start && a.Id < end))
                        {
                            list.ActivityList.Add(new ActivityInfo { ActivityId = activity.Id, ActivityUrl = FileUrl(activity, ".ww") });
                        }
                        return Reply.Json(list);
                    }
                case "/activity/usefulness/get/":
                    {
                        ActivityRecord activity = FindActivity(Int(q["activityId"]));
                        bool useful;
                        if (activity == null || !activity.Useful.TryGetValue(Int(q["userId"]), out useful))
                        {
                            return Reply.Json(null);
                        }
                        return Reply.Json(useful);
                    }
                case "/activity/usefulness/set/":
                    {
                        ActivityRecord activity = FindActivity(Int(q["activityId"]));
                        if (activity != null)
                        {
                            activity.Useful[Int(q["userId"])] = q["useful"] == "true";
                        }
                        return Reply.Empty();
                    }

                // comments
                case "/comment/list/":
                    return Reply.Json(new CommentListResponse { Comments = comments.Where(c => c.ActivityId == Int(q["activity"]) && c.Status == CommentStatusEnum.Ok).Select(c => new CommentItem { CommentId = c.Id, Text = c.Text, TimeStamp = c.Time, UserId = c.UserId, UserName = UserName(c.UserId), Status = c.Status }).ToArray() });
                case "/comment/add/":
                    {
                        ActivityRecord activity = FindActivity(Int(p, "activityId"));
                        string text = Str(p, "commentText");
                        if (activity == null || FindUser(Int(p, "userId")) == null || string.IsNullOrWhiteSpace(text))
                        {
                            return Reply.Json(false);
                        }
                        comments.Add(new CommentRecord { Id = comments.Count + 1, ActivityId = activity.Id, UserId = Int(p, "userId"), Text = text, Time = DateTime.UtcNow });
                        return Reply.Json(true);
                    }
                case "/comment/flag/":
                case "/comment/unflag/":
                    {
                        CommentRecord comment = comments.FirstOrDefault(c => c.Id == Int(q["comment"]));
                        if (comment != null)
                        {
                            comment.Status = op == "/comment/flag/" ? CommentStatusEnum.FlaggedAsInappropriate : CommentStatusEnum.Ok;
                        }
                        return Reply.Json(comment != null);
                    }

                // reports
                case "/report/usage/":
                    reports.Add("usage " + q["activity"] + " template " + q["template"] + " game " + q["game"] + " duration " + q["duration"]);
                    return Reply.Empty();
                case "/report/error/":
                case "/report/issue/":
                    reports.Add(op + " " + Str(p, "exception") + Str(p, "issue"));
                    Console.WriteLine("Report " + op + ": " + (Str(p, "exception") ?? Str(p, "issue")));
                    return Reply.Json(true);

                // community
                case "/community/news/":
                    return Reply.Json(new CommunityNewsResponse { Items = seed.News });
                case "/community/document/":
                    return Reply.Json(Document(q["uri"]));
                case "/community/feed/":
                    return Reply.Json(new CommunityFeedResponse { Title = q["template"], Items = Visible().Select(a => new FeedItem { Title = a.Title, Url = "activity://" + a.Id }).ToList() });
            }
            return Reply.NotFound();
        }

        private int Register(string email, string password, int localeId)
        {
            if (string.IsNullOrWhiteSpace(email) || !email.Contains("@"))
            {
                return -1;
            }
            if (string.IsNullOrEmpty(password) || users.Any(u => u.Email == email))
            {
                return 0;
            }
            UserRecord user = new UserRecord { Id = users.Count + 1, Email = email, Password = password, LocaleId = localeId };
            users.Add(user);
            return user.Id;
        }

        /// <summary>
        /// A null email logs in the user remembered under the Windows SID sent as the password.
        /// The capability strings are always empty: the licence server refuses them.
        /// </summary>
        private Reply Login(string op, string email, string password)
        {
            UserRecord user = null;
            LoginResponseCodeEnum code;
            int id;
            if (email == null)
            {
                code = password != null && remembered.TryGetValue(password, out id) ? LoginResponseCodeEnum.Ok : LoginResponseCodeEnum.DontRememberMe;
                user = code == LoginResponseCodeEnum.Ok ? FindUser(remembered[password]) : null;
            }
            else
            {
                user = users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
                code = user == null ? LoginResponseCodeEnum.InvalidEmail : user.Password == password ? LoginResponseCodeEnum.Ok : LoginResponseCodeEnum.BadLogin;
                if (code != LoginResponseCodeEnum.Ok)
                {
                    user = null;
                }
            }

            if (op == "/user/login/")
            {
                return Reply.Json(new UserLoginResponse { ResponseCode = code, UserId = user == null ? 0 : user.Id, Forename = user == null ? null : user.Forename, Surname = user == null ? null : user.Surname, Subjects = seed.Subjects.ToArray(), AgeBands = seed.AgeBands.ToArray(), Features = string.Empty, Themes = string.Empty, Games = string.Empty, TemplateEdit = string.Empty, TemplateView = string.Empty });
            }
            return Reply.Json(new UserLogin2Response { ResponseCode = code, UserId = user == null ? 0 : user.Id, Forename = user == null ? null : user.Forename, Surname = user == null ? null : user.Surname, Subjects = seed.Subjects.ToArray(), AgeBands = seed.AgeBands.ToArray(), Features = string.Empty, Themes = string.Empty, Templates = string.Empty, Games = string.Empty, Locales = string.Empty, Options = user == null ? new OptionValue[0] : user.Options.ToArray() });
        }

        private bool EditOptions(UserRecord user, Dictionary<string, object> p)
        {
            if (user == null || !(p.ContainsKey("options") && p["options"] is object[]))
            {
                return false;
            }
            foreach (Dictionary<string, object> item in ((object[])p["options"]).OfType<Dictionary<string, object>>())
            {
                OptionValue option = new OptionValue { TemplateId = Int(item, "TemplateId"), GameId = Int(item, "GameId"), Tag = Str(item, "Tag"), Value = Str(item, "Value") };
                user.Options.RemoveAll(o => o.TemplateId == option.TemplateId && o.GameId == option.GameId && o.Tag == option.Tag);
                user.Options.Add(option);
            }
            return true;
        }

        private ActivitySearchResponse Search(NameValueCollection q)
        {
            int locale = Int(q["locale"]);
            int age = Int(q["age"]);
            int subject = Int(q["subject"]);
            int user = Int(q["user"]);
            // no activity belongs to a licence: the licence server attaches none
            IEnumerable<ActivityRecord> found = Visible().Where(a =>
                (Matches(a.Title, q["query"]) || Matches(a.Description, q["query"])) &&
                (locale == 0 || a.LocaleId == locale) &&
                (age == 0 || a.AgeBandIds.Contains(age)) &&
                (subject == 0 || a.SubjectIds.Contains(subject)) &&
                (user == 0 || a.UserId == user) &&
                Int(q["licence"]) == 0);
            int max = Int(q["max"]);
            if (max > 0)
            {
                found = found.Skip(Int(q["page"]) * max).Take(max);
            }
            searchCount++;
            return new ActivitySearchResponse
            {
                SearchId = searchCount,
                Items = found.Select(a => new SearchItem { ActivityId = a.Id, ThumbUrl = FileUrl(a, ".thumb.jpg"), Title = a.Title, Description = a.Description, TemplateId = a.TemplateId, Likes = a.Likes.Count, Comments = CommentCount(a) }).ToArray()
            };
        }

        private int Upload(Dictionary<string, object> p)
        {
            UserRecord user = FindUser(Int(p, "userId"));
            Guid guid;
            if (user == null || !Guid.TryParse(Str(p, "activityGuid"), out guid))
            {
                return 0;
            }

            ActivityRecord activity = new ActivityRecord
            {
                Id = activities.Count + 1,
                Guid = guid,
                UserId = user.Id,
                Title = Str(p, "title"),
                Description = Str(p, "description"),
                LocaleId = Int(p, "localeId"),
                TemplateId = Int(p, "templateId"),
                AgeBandIds = Ints(p, "ageBandIds"),
                SubjectIds = Ints(p, "subjectIds"),
                File = Convert.FromBase64String(Str(p, "activity") ?? string.Empty),
                Screen = Convert.FromBase64String(Str(p, "screen") ?? string.Empty),
                Time = DateTime.UtcNow
            };
            activity.Thumb = activity.Screen;
            activities.Add(activity);
            seed.News.Insert(0, new NewsItem { Title = activity.Title, Body = activity.Description, Link = "activity://" + activity.Id, ImageUrl = FileUrl(activity, ".thumb.jpg"), ImagePosition = NewsPositionEnum.Left, TimeStamp = activity.Time });
            return activity.Id;
        }

        private ActivityResponse ToResponse(ActivityRecord a, int userId)
        {
            return new ActivityResponse
            {
                ActivityId = a.Id,
                ActivityUrl = FileUrl(a, ".ww"),
                ImageUrl = FileUrl(a, ".jpg"),
                Title = a.Title,
                Description = a.Description,
                TemplateId = a.TemplateId,
                UserId = a.UserId,
                UserName = UserName(a.UserId),
                LikeCount = a.Likes.Count,
                DownloadCount = a.Downloads,
                CommentCount = CommentCount(a),
                SubmissionTime = a.Time,
                SubjectIds = a.SubjectIds,
                AgeBandIds = a.AgeBandIds,
                IsHidden = a.IsHidden,
                IsEditBlocked = a.UserId != userId,
                IsFlagBlocked = a.UserId == userId
            };
        }

        /// <summary>
        /// The community home document lists the latest uploads; "docs://user/N" lists one user's.
        /// </summary>
        private string Document(string uri)
        {
            StringBuilder builder = new StringBuilder("<WwDocument><Title>");
            IEnumerable<ActivityRecord> list = Visible().Reverse();
            int userId;
            if (uri != null && uri.StartsWith("user/") && int.TryParse(uri.Substring(5), out userId))
            {
                builder.Append(SecurityElement.Escape(UserName(userId)));
                list = list.Where(a => a.UserId == userId);
            }
            else
            {
                builder.Append(SecurityElement.Escape(Localization.Resources.CommunityHomeTitle));
            }
            builder.Append("</Title><Header>").Append(SecurityElement.Escape(Localization.Resources.CommunityHomeRecentUploads)).Append("</Header><Paragraph><ResourceList>");
            foreach (ActivityRecord a in list.Take(20))
            {
                builder.AppendFormat("<Resource Id=\"{0}\" ThumbUrl=\"{1}\" Description=\"{2}\" Title=\"{3}\"/>", a.Id, FileUrl(a, ".thumb.jpg"), SecurityElement.Escape(a.Description ?? string.Empty), SecurityElement.Escape(a.Title ?? string.Empty));
            }
            builder.Append("</ResourceList></Paragraph></WwDocument>");
            return builder.ToString();
        }

        /// <summary>
        /// Serves the kept activity files: activityN.ww, activityN.jpg, activityN.thumb.jpg, and
        /// the files of the image folder under images/.
        /// </summary>
        private Reply ServeFile(string name)
        {
            if (name.StartsWith("images/") && imageFolder != null)
            {
                string path = Path.Combine(imageFolder, Path.GetFileName(name.Substring(7)));
                return File.Exists(path) ? new Reply { ContentType = "image/" + Path.GetExtension(path).TrimStart('.'), Body = File.ReadAllBytes(path) } : Reply.NotFound();
            }

            foreach (ActivityRecord a in activities)
            {
                string prefix = "activity" + a.Id;
                byte[] data = name == prefix + ".ww" ? a.File : name == prefix + ".jpg" ? a.Screen : name == prefix + ".thumb.jpg" ? a.Thumb : null;
                if (data != null)
                {
                    return new Reply { ContentType = name.EndsWith(".ww") ? "application/octet-stream" : "image/jpeg", Body = data };
                }
            }
            return Reply.NotFound();
        }

        /// <summary>
        /// Image search in the Bing v5 JSON form: the pictures of the image folder whose file names
        /// hold the words searched for, and the screenshots of matching activities.
        /// </summary>
        private Reply SearchImages(string words, int offset, int count)
        {
            List<string> lines = new List<string>();
            if (imageFolder != null && Directory.Exists(imageFolder))
            {
                foreach (string path in Directory.GetFiles(imageFolder).OrderBy(f => f).Where(f => Matches(Path.GetFileNameWithoutExtension(f), words)))
                {
                    string url = root + "files/images/" + Uri.EscapeDataString(Path.GetFileName(path));
                    lines.Add(ImageJson(Path.GetFileNameWithoutExtension(path), Path.GetExtension(path).TrimStart('.'), url, url, new FileInfo(path).Length));
                }
            }
            foreach (ActivityRecord a in Visible().Where(a => a.Screen != null && a.Screen.Length > 0 && Matches(a.Title, words)))
            {
                lines.Add(ImageJson(a.Title, "jpeg", FileUrl(a, ".jpg"), FileUrl(a, ".thumb.jpg"), a.Screen.Length));
            }
            IEnumerable<string> page = lines.Skip(offset);
            // A missing or zero count gives every match from the offset on in this stub. Bing caps
            // each page and uses a default page size when no count is sent.
            if (count > 0)
            {
                page = page.Take(count);
            }
            return new Reply { ContentType = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes("{\"value\":[" + string.Join(",", page) + "]}") };
        }

        private static string ImageJson(string name, string format, string url, string thumbUrl, long size)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            // Every width and height is a fixed 0 in this stub. Bing gives the real pixel sizes of
            // each picture and its thumbnail.
            return "{\"name\":" + json.Serialize(name) + ",\"encodingFormat\":" + json.Serialize(format) + ",\"contentUrl\":" + json.Serialize(url) + ",\"thumbnailUrl\":" + json.Serialize(thumbUrl) +
                ",\"thumbnail\":{\"width\":0,\"height\":0},\"contentSize\":\"" + size + " B\",\"width\":0,\"height\":0}";
        }

        private IEnumerable<ActivityRecord> Visible()
        {
            return activities.Where(a => !a.IsHidden && !a.IsFlagged);
        }

        private string FileUrl(ActivityRecord activity, string ending)
        {
            return root + "files/activity" + activity.Id + ending;
        }

        private int CommentCount(ActivityRecord activity)
        {
            return comments.Count(c => c.ActivityId == activity.Id && c.Status == CommentStatusEnum.Ok);
        }

        private UserRecord FindUser(int id)
        {
            return users.FirstOrDefault(u => u.Id == id);
        }

        private ActivityRecord FindActivity(int id)
        {
            return activities.FirstOrDefault(a => a.Id == id);
        }

        private string UserName(int userId)
        {
            UserRecord user = FindUser(userId);
            return user == null ? string.Empty : ((user.Forename + " " + user.Surname).Trim().Length > 0 ? (user.Forename + " " + user.Surname).Trim() : user.Email);
        }

        /// <summary>
        /// Every word of the query must appear in the text; an empty query matches everything.
        /// </summary>
        private static bool Matches(string text, string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return true;
            }
            text = (text ?? string.Empty).ToLowerInvariant();
            return query.ToLowerInvariant().Split(new[] { ' ', '+' }, StringSplitOptions.RemoveEmptyEntries).All(w => text.Contains(w));
        }

        private static string Get(NameValueCollection q, Dictionary<string, object> p, string queryName, string postName = null)
        {
            return q[queryName] ?? Str(p, postName ?? queryName);
        }

        private static int Int(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }

        private static int Int(Dictionary<string, object> p, string name)
        {
            object value;
            return p.TryGetValue(name, out value) && value is int ? (int)value : 0;
        }

        private static string Str(Dictionary<string, object> p, string name)
        {
            object value;
            return p.TryGetValue(name, out value) ? value as string : null;
        }

        private static int[] Ints(Dictionary<string, object> p, string name)
        {
            object value;
            return p.TryGetValue(name, out value) && value is object[] ? ((object[])value).OfType<int>().ToArray() : new int[0];
        }
    }
}
