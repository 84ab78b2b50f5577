/*
 * Builds the community home page as a markup string of WwDocument, Header, Paragraph, Table and
 * ResourceList elements, with text taken from the localized resources and rows read through the
 * WordwallEntities context. CreateHomePage first sets the thread's UI culture from the locale id,
 * then picks one of two builders by whether the caller has a licence. Both builders append into
 * the single StringBuilder that CreateHomePage owns, and CreateHomePage returns that builder's
 * text. Users without a licence see registration prompts and the featured list. Licensed users see
 * a daily rotating featured activity, the eight newest uploads and the eight most downloaded
 * activities.
 */
using System.Linq;
using System.Data.Entity;
using System.Text;
using System;

namespace MILATOR.Wordwall.Services
{
	static class CommunityHelper
	{
		/// <summary>
		/// A licenceId of 0 selects the minimal-registrant page and any other value selects the
		/// full page; userId does not affect either page's content.
		/// </summary>
		public static string CreateHomePage(WordwallEntities context, int userId, int licenceId, int localeId)
		{
			// The localized Resources strings appended below are looked up for the current UI
			// culture, so this assignment must come before any of them. The culture stays set on
			// the calling thread after the method returns, and GetCultureInfo throws for an id it
			// does not recognise.
			System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(localeId);

			StringBuilder builder = new StringBuilder();
			if(licenceId != 0)
			{
				CreateHomePageForFullRegistrants(context, builder, userId, licenceId, localeId);
			}
			else
			{
				CreateHomePageForMinimalRegistrants(context, builder, userId, localeId);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Fills the caller's builder with a fixed English registration prompt, a link whose
		/// NavigateUri is "register", and the featured activities; its own return value is the same
		/// text CreateHomePage reads from the builder.
		/// </summary>
		static string CreateHomePageForMinimalRegistrants(WordwallEntities context, StringBuilder builder, int userId, int localeId)
		{
			builder.Append("<WwDocument>");

			builder.Append("<Title>");
			builder.Append(MILATOR.Wordwall.Localization.Resources.CommunityHomeTitle);
			builder.Append("</Title>");

			builder.Append("<Header>Completing your registration</Header><Paragraph>");
			builder.Append("If you complete your registration you'll then be able to access the full community database.");
			builder.Append("</Paragraph><Paragraph>");
			builder.Append("This involves confirming the school you are at, telling us your name and specifying subject and age band preferences.");
			builder.Append("</Paragraph><Paragraph>");
			builder.Append("<Hyperlink NavigateUri=\"register\">Complete registration now</Hyperlink>");
			builder.Append("</Paragraph> <Paragraph>");
			builder.Append("</Paragraph>");

			builder.Append("<Header>");
			builder.Append(MILATOR.Wordwall.Localization.Resources.CommunityHomeFeatured);
			builder.Append("</Header>");

			// Cross join filtered on matching ids, which acts as an inner join. It includes every
			// featured row, active or not, whose activity is not hidden, so an activity with two
			// featured rows appears twice.
			var activities =
				from a in context.Activities
				from f in context.FeaturedActivities
				where a.IsHidden == false && f.ActivityId == a.ActivityId
				select new {a, f};

			builder.Append("<Paragraph><ResourceList>");
			foreach(var activity in activities)
			{
				// Description and Title pass through SecurityElement.Escape so quotes, ampersands
				// and angle brackets cannot break the attribute markup; Thumb and the numeric id
				// are inserted as they are.
				builder.Append(string.Format("<Resource Id=\"{0}\" ThumbUrl=\"{1}\" Description=\"{2}\" Title=\"{3}\"/>",
											 activity.a.ActivityId, activity.a.Thumb,
											 System.Security.SecurityElement.Escape(activity.f.Description),
											 System.Security.SecurityElement.Escape(activity.a.Title)));
			}
			builder.Append("</ResourceList></Paragraph>");

			builder.Append("<Paragraph>");
			builder.Append("Only featured activities are currently available for download.  To access the whole database, you need to complete your registration.");
			builder.Append("</Paragraph>");

			builder.Append("</WwDocument>");
			return builder.ToString();
		}

		/// <summary>
		/// Lays out a two-column table with the featured screenshot on the left and its description
		/// on the right, then the recent-uploads and top-downloads resource lists.
		/// </summary>
		static string CreateHomePageForFullRegistrants(WordwallEntities context, StringBuilder builder, int userId, int licenceId, int localeId)
		{
			builder.Append("<WwDocument>");

			builder.Append("<Title>");
			builder.Append(MILATOR.Wordwall.Localization.Resources.CommunityHomeTitle);
			builder.Append("</Title>");

			builder.Append("<Table><Table.Columns>");
			// The first column's 300 width matches the 300x225 featured image below; the second
			// column takes the remaining space.
			builder.Append("<TableColumn Width=\"300\"/><TableColumn/></Table.Columns>");
			builder.Append("<TableRowGroup><TableRow><TableCell>");

			var featuredActivities = context.FeaturedActivities.Where(u => u.IsActive).OrderBy(u => u.FeaturedActivityId);
			int featuredCount = featuredActivities.Count();
			if(featuredCount > 0)
			{
				// Rotates the featured activity daily. For example, with 5 active entries on day 40,
				// offset = 40 % 5 = 0. With no active entries the featured cell is left empty, and a
				// featured id with no activity makes First throw.
				int offset = DateTime.Now.DayOfYear % featuredCount;
				var featured = featuredActivities.Skip(offset).First();
				var featuredActivity = context.Activities.Where(u => u.ActivityId == featured.ActivityId);
				var activity = featuredActivity.First();
				builder.Append("<Header>" + MILATOR.Wordwall.Localization.Resources.CommunityHomeFeatured + "</Header><Paragraph><Image RenderOptions.BitmapScalingMode=\"HighQuality\" NavigateUri=\"activity://");
				builder.Append(featured.ActivityId);
				builder.Append("\" Width=\"300\" Height=\"225\" Source=\"");
				builder.Append(activity.Screenshot);
				builder.Append("\"/></Paragraph>");

				builder.Append("</TableCell><TableCell Padding=\"10,40,0,0\">");
				builder.Append(featured.Description);
			}
			builder.Append("</TableCell></TableRow></TableRowGroup></Table>");

			builder.Append("<Header>");
			builder.Append(MILATOR.Wordwall.Localization.Resources.CommunityHomeRecentUploads);
			builder.Append("</Header>");

			// Takes the eight non-hidden activities with the latest SubmissionTime, newest first;
			// fewer rows give a shorter list and none gives an empty ResourceList.
			var rec =
				(from a in context.Activities
				where a.IsHidden == false
				orderby a.SubmissionTime descending select a).Take(8);

			builder.Append("<Paragraph><ResourceList>");
			foreach(var i in rec)
			{
				builder.Append(string.Format("<Resource Id=\"{0}\" ThumbUrl=\"{1}\" Description=\"{2}\" Title=\"{3}\"/>",
											 i.ActivityId, i.Thumb,
											 System.Security.SecurityElement.Escape(i.Description),
											 System.Security.SecurityElement.Escape(i.Title)));
			}
			builder.Append("</ResourceList></Paragraph>");

			builder.Append("<Header>");
			builder.Append(MILATOR.Wordwall.Localization.Resources.CommunityHomeTopDownloads);
			builder.Append("</Header>");

			// Same shape as the recent list but ordered by DownloadCount, highest first; ties are
			// left in whatever order the database returns.
			var top = (from a in context.Activities
					   where a.IsHidden == false
					   orderby a.DownloadCount descending select a).Take(8);

			builder.Append("<Paragraph><ResourceList>");
			foreach(var i in top)
			{
				builder.Append(string.Format("<Resource Id=\"{0}\" ThumbUrl=\"{1}\" Description=\"{2}\" Title=\"{3}\"/>",
											 i.ActivityId, i.Thumb,
											 System.Security.SecurityElement.Escape(i.Description),
											 System.Security.SecurityElement.Escape(i.Title)));
			}
			builder.Append("</ResourceList></Paragraph>");

			builder.Append("</WwDocument>");
			return builder.ToString();
		}
	}
}
