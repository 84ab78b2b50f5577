/*
 * Declares the entity classes that the WordwallEntities context exposes as sets, such as
 * Activities, FeaturedActivities and Keys, along with CapabilityHelper, which decides a licence's
 * capability from the keys attached to it. Capabilities are compared by Priority, and the lower
 * value always wins, both when a key is attached and when a class is chosen from several keys. Key
 * lookups, capability reads and writes go through DatabaseHelper and KeyHelper.
 * AttachKeyIfUnattached and IsBadClass may change a licence's capability or expiry.
 * AttachKeyIfUnattached commits with context.SaveChanges.
 */
using System;

namespace MILATOR.Wordwall.Services
{
	public class Activity
	{
		public int ActivityId { get; set; }
		public string ActivityGuid { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string Keywords { get; set; }

		public int TemplateId { get; set; }
		/// <summary>
		/// Sort key for the community home page's recent uploads list, newest first.
		/// </summary>
		public DateTime SubmissionTime { get; set; }

		public int UserId { get; set; }
		public int LicenceId { get; set; }
		public int VersionId { get; set; }

		/// <summary>
		/// Hidden activities are excluded from all three home page resource lists.
		/// </summary>
		public bool IsHidden { get; set; }

		public int CommentCount { get; set; }
		public int LikeCount { get; set; }
		/// <summary>
		/// Sort key for the home page's top downloads list, highest first.
		/// </summary>
		public int DownloadCount { get; set; }
		public int RevisionCount { get; set; }

		public int Status { get; set; }
		public bool IsCommentBlocked { get; set; }

		/// <summary>
		/// Written as the ThumbUrl attribute of each home page Resource element without escaping.
		/// </summary>
		public string Thumb { get; set; }
		/// <summary>
		/// Used as the Source of the full home page's featured image.
		/// </summary>
		public string Screenshot { get; set; }
		public bool IsFlagBlocked { get; set; }
		public bool IsEditBlocked { get; set; }

		public int Score { get; set; }

		public int LocaleId { get; set; }
		public int UsefulnessScore { get; set; }
		public bool IsLegacy { get; set; }
		public double SenseScore { get; set; }
	}

	public class ActivityAgeBand
	{
		public int ActivityAgeBandId { get; set; }
		public int ActivityId { get; set; }
		public int AgeBandId { get; set; }
	}

	public class ActivityDownload
	{
		public int ActivityDownloadId { get; set; }
		public int ActivityId { get; set; }
		public int UserId { get; set; }
		public DateTime TimeStamp { get; set; }
		public int SearchId { get; set; }
		public int Source { get; set; }
	}

	public class ActivityFlag
	{
		public int ActivityFlagId { get; set; }
		public int ActivityId { get; set; }
		public int UserId { get; set; }
		public bool IsIgnored { get; set; }
	}

	public class ActivityImage
	{
		public int ActivityImages { get; set; }
		public int ActivityId { get; set; }
		public string Path { get; set; }
		public int SortOrder { get; set; }
	}

	public class ActivityLocale
	{
		public int ActivityLocaleId { get; set; }
		public int ActivityId { get; set; }
		public int LocaleId { get; set; }
	}

	public class ActivitySubject
	{
		public int ActivitySubjectId { get; set; }
		public int ActivityId { get; set; }
		public int SubjectId { get; set; }
	}

	public class ActivityUsage
	{
		public int ActivityUsageId { get; set; }
		public string ActivityGuid { get; set; }
		public int UserId { get; set; }
		public int TemplateId { get; set; }
		public int GameId { get; set; }
		public int ThemeId { get; set; }
		public int Duration { get; set; }
		public int Commands { get; set; }

		public DateTime TimeStamp { get; set; }
	}

	public class ActivityUseful
	{
		public int ActivityUsefulId { get; set; }
		public int UserId { get; set; }
		public int ActivityId { get; set; }
		public bool IsUseful { get; set; }
		public DateTime TimeStamp { get; set; }
	}

	public class ActivityView
	{
		public int ActivityViewId { get; set; }
		public int ActivityId { get; set; }
		public int UserId { get; set; }
		public int SearchId { get; set; }
		public DateTime TimeStamp { get; set; }
		public int Source { get; set; }
	}

	public class AgeBand
	{
		public int AgeBandId { get; set; }
		public string Name { get; set; }
		public int LocaleId { get; set; }
	}

	public class BlogComment
	{
		public int BlogCommentId { get; set; }
		public int BlogPostId { get; set; }

		public string Body { get; set; }
		public string Author { get; set; }
		public string Email { get; set; }
		public string Url { get; set; }

		public bool IsVisible { get; set; }

		public string SecurityToken { get; set; }
		public DateTime TimeStamp { get; set; }
	}

	public class BlogPost
	{
		public int BlogPostId { get; set; }
		public string Title { get; set; }
		public string Body { get; set; }
		public DateTime TimeStamp { get; set; }
		public int CommentCount { get; set; }
		public int ImagePosition { get; set; }
		public string ImagePopupUrl { get; set; }
		public string ImageThumbUrl { get; set; }
		public bool IsVisible { get; set; }
		public string Author { get; set; }
	}


	public class Booking
	{
		public int BookingId { get; set; }
		public string Name { get; set; }
		public string Email { get; set; }
		public string Phone { get; set; }
		public string School { get; set; }
		public string Address { get; set; }
		public string TimeTable { get; set; }
		public DateTime TimeStamp { get; set; }
	}

	/// <summary>
	/// A Class string such as "free", "standard", "group", "sahara" or "demo" is what
	/// CapabilityHelper compares and assigns by, while Priority orders capabilities against each
	/// other.
	/// </summary>
	public class Capability
	{
		public int CapabilityId { get; set; }
		/// <summary>
		/// Lower means stronger: a key's capability replaces a licence's only when its Priority is
		/// strictly lower, so an equal Priority keeps the existing one.
		/// </summary>
		public int Priority { get; set; }

		public string Class { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }

		public string Games { get; set; }
		public string Themes { get; set; }
		public string Features { get; set; }
		public string Templates { get; set; }
		public string Locales { get; set; }

		public string WhiteGames { get; set; }
		public string WhiteThemes { get; set; }
		public string WhiteFeatures { get; set; }
		public string WhiteTemplates { get; set; }

		public string BlackGames { get; set; }
		public string BlackThemes { get; set; }
		public string BlackFeatures { get; set; }
		public string BlackTemplates { get; set; }

		public string TemplateEdit { get; set; }
		public string TemplateView { get; set; }

		public bool IsHidden { get; set; }
	}

	/// <summary>
	/// Key handling reads an unknown key through KeyHelper, maps its type to a capability class,
	/// and keeps the lower-Priority capability between the key and the licence.
	/// </summary>
	static class CapabilityHelper
	{
		/// <summary>
		/// Gives the user the "demo" capability when DatabaseHelper reports a match for the
		/// lowercased email; a user with a null Email throws from ToLower.
		/// </summary>
		public static void UpgradeIfDemonstrator(WordwallEntities context, User user)
		{
			if(IsDemonstrator(context, user))
			{
				DatabaseHelper.SetUserCapability(context, "demo", user.UserId);
			}
		}

		/// <summary>
		/// Links a key to a licence and raises the licence's capability or expiry if the key grants
		/// more. Every failure, including a licence with no CapabilityId when a new key is created,
		/// is caught and written to a log file rather than thrown to the caller.
		/// </summary>
		public static void AttachKeyIfUnattached(WordwallEntities context, string licenceKey, int licenceId, int localeId)
		{
			try
			{
				if(licenceId == 0) return;
				Licence licence = DatabaseHelper.GetLicence(context, licenceId);
				if(licence == null) return;

				string cleanKey = KeyHelper.Clean(licenceKey);
				Key key = DatabaseHelper.GetKey(context, cleanKey);
				// A key not yet stored is created only for the four listed key types and only if
				// KeyHelper validates it. Its capability comes from its type and locale, and the
				// method returns afterwards whether or not a key was created.
				if(key == null)
				{
					KeyTypeEnum keyType = KeyHelper.GetKeyType(cleanKey);
					bool isValid = keyType == KeyTypeEnum.Wordwall1 || keyType == KeyTypeEnum.Wordwall2 || keyType == KeyTypeEnum.SaharaLynx4 || keyType == KeyTypeEnum.PersonalInvite;
					if(isValid && KeyHelper.ValidateKey(cleanKey, keyType))
					{
						key = new Key {
							Value = cleanKey, KeyTypeId = (int) keyType, LicenceId = licenceId, CapabilityId = DetermineCapabilityId(context, localeId, keyType), ActivationDate = DateTime.Now
						};

						context.Keys.Add(key);

						Capability keyCapability = DatabaseHelper.GetCapability(context, key.CapabilityId);
						// licence.CapabilityId.Value throws when the licence has no capability;
						// the catch below handles it and nothing is saved.
						Capability licenceCapability = DatabaseHelper.GetCapability(context, licence.CapabilityId.Value);
						if(keyCapability != null && licenceCapability != null && keyCapability.Priority < licenceCapability.Priority)
						{
							licence.CapabilityId = keyCapability.CapabilityId;
						}

						context.SaveChanges();
					}
					return;
				}

				// Keys already bound to a licence, and keys of type 201, are left untouched.
				if(key.LicenceId != 0 || key.KeyTypeId == 201) return;

				key.LicenceId = licenceId;
				// Expiry only moves later. For example, a 12-month key attached today sets expiry
				// to today plus 12 months, unless the licence already expires after that date; a
				// licence with no expiry always receives the new date.
				if(key.DurationMonths > 0)
				{
					DateTime expiryDate = DateTime.Now.AddMonths(key.DurationMonths);
					if(!licence.ExpiryDate.HasValue || expiryDate > licence.ExpiryDate.Value)
					{
						licence.ExpiryDate = expiryDate;
					}
				}

				// If the key's capability cannot be found, the method returns before SaveChanges,
				// so the LicenceId and expiry changes above are not committed here.
				Capability capability = DatabaseHelper.GetCapability(context, key.CapabilityId);
				if(capability == null) return;

				if(!licence.CapabilityId.HasValue)
				{
					licence.CapabilityId = capability.CapabilityId;
				}
				else
				{
					Capability Capability2 = DatabaseHelper.GetCapability(context, licence.CapabilityId.Value);
					if(Capability2 == null) return;

					if(capability.Priority < Capability2.Priority)
					{
						licence.CapabilityId = capability.CapabilityId;
					}
				}

				context.SaveChanges();
			}
			catch(Exception e)
			{
				// The log file is overwritten on each failure with the licence id and the
				// exception text.
				string info = "licenceId:" + licenceId + "\r\n";
				System.IO.File.WriteAllText(@"d:/logs/wordwall.svc.AttachKeyIfUnattached.txt", info + e.ToString());
			}

		}

		/// <summary>
		/// Recomputes the licence's class from all its stored keys plus the supplied key, if that
		/// key exists, and writes the class through DatabaseHelper. A key already attached to this
		/// licence is counted twice, which does not change the lowest-Priority choice.
		/// </summary>
		public static void SetLicenceCapability(WordwallEntities context, Licence licence, string licenceKey)
		{
			var keys = DatabaseHelper.GetKeys(context, licence.LicenceId);
			string cleanKey = KeyHelper.Clean(licenceKey);
			Key newKey = DatabaseHelper.GetKey(context, cleanKey);
			if(newKey != null)
			{
				keys.Add(newKey);
			}

			string categoryClass = DetermineCapabilityClass(context, licence.LocaleId, keys);
			DatabaseHelper.SetLicenceCapability(context, categoryClass, licence.LicenceId);
		}

		/// <summary>
		/// The Wordwall1 and Wordwall2 key types get "sahara" for the ten locale ids listed and
		/// "standard" for any other. PersonalInvite, GroupInvite and SaharaLynx4 map to fixed
		/// classes, and any other type returns 0.
		/// </summary>
		public static int DetermineCapabilityId(WordwallEntities context, int localeId, KeyTypeEnum keyType)
		{
			switch(keyType)
			{
				case KeyTypeEnum.Wordwall1:
				case KeyTypeEnum.Wordwall2:
					switch(localeId)
					{
						case 1040:
						case 1053:
						case 2074:
						case 1051:
						case 1049:
						case 1062:
						case 1038:
						case 1031:
						case 1061:
						case 1030:
							return DatabaseHelper.GetCapabilityId(context, "sahara");
						default: return DatabaseHelper.GetCapabilityId(context, "standard");
					}
				case KeyTypeEnum.PersonalInvite: return DatabaseHelper.GetCapabilityId(context, "standard");
				case KeyTypeEnum.GroupInvite: return DatabaseHelper.GetCapabilityId(context, "group");
				case KeyTypeEnum.SaharaLynx4: return DatabaseHelper.GetCapabilityId(context, "sahara");
				default: return 0;
			}
		}

		/// <summary>
		/// Compares the licence's stored class with the class its keys imply. A "free" licence is
		/// changed to the keys' class. A "group" licence is changed unless the keys imply "free".
		/// Each change returns a pipe-separated line ending in CHANGED.
		/// </summary>
		public static string IsBadClass(WordwallEntities context, Licence licence)
		{
			var keys = DatabaseHelper.GetKeys(context, licence.LicenceId);
			string keysClass = DetermineCapabilityClass(context, licence.LocaleId, keys);

			string licenceClass = DatabaseHelper.GetCapabilityClass(context, licence);
			if(licenceClass == "free" && keysClass != licenceClass)
			{
				DatabaseHelper.SetLicenceCapability(context, keysClass, licence.LicenceId);
				return licence.LicenceId + "|" + licence.Name + "|" + licenceClass + "|" + keysClass + "|CHANGED\r\n";
			}
			if(licenceClass == "group" && keysClass != licenceClass)
			{
				if(keysClass != "free")
				{
					DatabaseHelper.SetLicenceCapability(context, keysClass, licence.LicenceId);
					return licence.LicenceId + "|" + licence.Name + "|" + licenceClass + "|" + keysClass + "|CHANGED\r\n";
				}
			}
			// Only a "group" licence whose keys imply "free" reaches this branch, because every
			// "free" mismatch has already returned. It gets a report line without CHANGED and no
			// update, and matching or other classes return null.
			if(keysClass != licenceClass)
			{
				if(licenceClass == "free" || licenceClass == "group")
				{
					return licence.LicenceId + "|" + licence.Name + "|" + licenceClass + "|" + keysClass + "\r\n";
				}
			}

			return null;
		}

		/// <summary>
		/// Picks the key capability with the lowest Priority and returns its Class. No keys, or no
		/// capability found for any key, gives "free".
		/// </summary>
		static string DetermineCapabilityClass(WordwallEntities context, int localeId, System.Collections.Generic.List<Key> keys)
		{
			Capability bestCapability = null;
			foreach(Key key in keys)
			{
				if(key.CapabilityId == 0)
				{
					// Keys stored without a capability get one derived from their type and locale.
					// The key object is changed in memory, so a later SaveChanges on the same
					// context may store it.
					key.CapabilityId = DetermineCapabilityId(context, localeId, (KeyTypeEnum) key.KeyTypeId);
				}
				Capability keyCapability = DatabaseHelper.GetCapability(context, key.CapabilityId);
				// A null first match leaves bestCapability null, so a later key can still replace
				// it; once a capability is held, a null lookup never displaces it.
				if(bestCapability == null || keyCapability != null && keyCapability.Priority < bestCapability.Priority)
				{
					bestCapability = keyCapability;
				}
			}

			if(bestCapability == null) return "free";
			return bestCapability.Class;
		}

		static bool IsDemonstrator(WordwallEntities context, User user)
		{
			string match = user.Email.ToLower();
			return DatabaseHelper.IsMatchToDemonstrator(context, match);
		}
	}

	public class Comment
	{
		public int CommentId { get; set; }
		public string Text { get; set; }
		public int UserId { get; set; }
		public int ActivityId { get; set; }
		public DateTime TimeStamp { get; set; }
		public bool IsHidden { get; set; }
		public int Status { get; set; }
	}


	public class CommentFlag
	{
		public int CommentFlagId { get; set; }
		public int CommentId { get; set; }
		public int UserId { get; set; }
		public bool IsIgnored { get; set; }
	}


	public class Demonstrator
	{
		public int DemonstratorId { get; set; }
		public string EmailMatch { get; set; }
	}

	public class Device
	{
		public int DeviceId { get; set; }
		public string System { get; set; }
		public string Name { get; set; }
		public string Manufacturer { get; set; }
		public int UserId { get; set; }
		public string MachineId { get; set; }
		public string FullSystem { get; set; }
	}

	public class DeviceRule
	{
		public int Id { get; set; }
		public string VID { get; set; }
		public string PID { get; set; }
		public int CapabilityId { get; set; }
		public string Notes { get; set; }
	}

	public class DeviceSet
	{
		public int DeviceSetId { get; set; }
		public string MachineId { get; set; }
		public int UserId { get; set; }
		public int LicenceId { get; set; }
		public string Devices { get; set; }
		public string Ip { get; set; }
	}

	public class Document
	{
		public int DocumentId { get; set; }
		public int ContentId { get; set; }
		public int LocaleId { get; set; }
		public string Content { get; set; }
		public bool IsHidden { get; set; }
	}

	public class EmailOutbox
	{
		public int EmailOutboxId { get; set; }
		public string Email { get; set; }
		public string Forename { get; set; }
		public string Surname { get; set; }
		public string Template { get; set; }
	}

	public class EmailRecord
	{
		public int EmailRecordId { get; set; }
		public string Template { get; set; }
		public string Email { get; set; }
		public DateTime TimeStamp { get; set; }
	}

	public class EmailSent
	{
		public int EmailSentId { get; set; }
		public string Email { get; set; }
		public string Template { get; set; }
		public DateTime TimeStamp { get; set; }
	}

	public class ErrorReport
	{
		public int ErrorReportId { get; set; }
		public DateTime TimeStamp { get; set; }
		public int GameId { get; set; }
		public int ThemeId { get; set; }
		public int TemplateId { get; set; }
		public int UserId { get; set; }
		public string OSVersion { get; set; }
		public string Exception { get; set; }
		public string AppVersion { get; set; }
		public bool IsTerminating { get; set; }
	}


	/// <summary>
	/// Source for both home page variants. The full page rotates through active rows only, while
	/// the minimal page lists every row whose activity is not hidden.
	/// </summary>
	public class FeaturedActivity
	{
		public int FeaturedActivityId { get; set; }
		/// <summary>
		/// Escaped into the Description attribute on the minimal page, and appended directly as the
		/// second table cell's content on the full page.
		/// </summary>
		public string Description { get; set; }
		public int UserId { get; set; }
		public int ActivityId { get; set; }
		public int LocaleId { get; set; }
		/// <summary>
		/// Only active rows count toward the daily rotation's divisor and ordering on the full home
		/// page.
		/// </summary>
		public bool IsActive { get; set; }
	}

	public class Feedback
	{
		public int FeedbackId { get; set; }
		public string Name { get; set; }
		public string Email { get; set; }
		public int Category { get; set; }
		public string Body { get; set; }
		public DateTime TimeStamp { get; set; }
	}

	public class Game
	{
		public int GlobalGameId { get; set; }
		public int InternalGameId { get; set; }
		public int TemplateId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}
}
