/*
 * Holds one game-log entry, either a player's answer or a plain message, and turns it into display
 * text. When a Player is attached, the chip, names and full name come from that player, and the
 * stored fields are ignored. Otherwise they fall back to the stored fields. Description is built
 * on each read from the question, name and answer text unless an explicit description was set.
 * Ticks and Awards are also shown as text for display.
 */
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Interface.Sketch;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Log.Data
{
	public class LogItem
	{
		private string forename;

		private string surname;

		private string description;

		private int chipId;
		
        public int Ticks { get; set; }

		public bool IsConvertible { get; set; }

		/// <summary>
		/// The setter only writes the backing field, so a value set here has no effect while Player
		/// is non-null.
		/// </summary>
		public int ChipId { get { return (Player != null) ? Player.ChipId : chipId; } set { chipId = value; } }

		/// <summary>
		/// For an anonymous player the full name from PlayerHelper is returned instead of the
		/// forename.
		/// </summary>
		public string Forename { get { return (Player != null) ? (!PlayerHelper.IsAnonymous(Player) ? Player.Forename : PlayerHelper.GetFullName(Player)) : forename; } set { forename = value; } }

		public string Surname { get { return (Player != null) ? Player.Surname : surname; } set { surname = value; } }

		/// <summary>
		/// True when no explicit description has been set, meaning Description is built from name,
		/// question and answer on each read.
		/// </summary>
		public bool IsDescriptionConstructed { get { return description == null; } }

		public string Description
        {
            get
            {
                if (description != null)
                    return description;

                // With no question, a blank name gives just the answer text; otherwise the
                // submitted format wraps name and answer.
                if (Question == null)
                    return string.IsNullOrWhiteSpace(FullName) ? AnswerText : string.Format(Resources.GameLogSubmitted, FullName, AnswerText);

                return string.Format(Resources.GameLogAnswered, FullName, Question, AnswerText);
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Without a player the stored names are joined and trimmed, so a missing surname leaves no
        /// trailing space; both null gives an empty string.
        /// </summary>
        public string FullName { get { return (Player != null) ? PlayerHelper.GetFullName(Player) : (forename + " " + surname).Trim(); } }

        public string Question { get; set; }

        public string AnswerText { get { return (AnswerObject != null) ? AnswerObject.ToString() : string.Empty; } }

        public object AnswerObject { get; set; }

		public int? Awards { get; set; }

		public bool IsTextConvertable { get; set; }

		public bool IsSketchConvertible { get; set; }

        public bool IsSuperceeded { get; set; }

        public int AnswerIndex { get; set; }

        public List<Line> AnswerSketch { get; set; }

        public Player Player { get; set; }

        public LogContext Context { get; set; }

		public int SubmitIndex { get; set; }
		
		public string ReadableTicks { get { return GetReadableTicks(Ticks); } }

		public string ReadableAwards { get { return (Awards != null) ? Awards.ToString() : string.Empty; } }

        /// <summary>
        /// Only has meaning when AnswerObject is a FeedItem; for any other answer the getter
        /// returns false and the setter does nothing.
        /// </summary>
        public bool IsDisabled { get { return AnswerObject is FeedItem && ((FeedItem)AnswerObject).IsDisabled; } set { if (AnswerObject is FeedItem) ((FeedItem)AnswerObject).IsDisabled = value; } }

        #region Construction

		public LogItem()
		{ 
		}

        /// <summary>
        /// The text is stored as the answer, not as the description, so Description takes the built
        /// path: no question and an empty name return the text itself.
        /// </summary>
        public LogItem(string description)
		{
            AnswerObject = description;
			IsConvertible = false;
		}
		
		public LogItem(Player player, LogContext context, int? awards, int answerIndex)
		{
			Player = player;
			Context = context;
			Awards = awards;
			AnswerIndex = answerIndex;
			IsConvertible = true;
		}

		public LogItem(Player player, LogContext context, int? awards, int answerIndex, object answerTextObject)
		{
			Player = player;
			Context = context;
			Awards = awards;
			AnswerIndex = answerIndex;
			AnswerObject = answerTextObject;
			IsConvertible = true;
		}
		
        public LogItem(Player player, LogContext context, int? awards, object answerTextObject)
        {
            Player = player;
            Context = context;
            Awards = awards;
            AnswerObject = answerTextObject;
			// -1 marks an entry that has no answer index.
			AnswerIndex = -1;
			IsConvertible = true;
		}
		
        public LogItem(Player player, LogContext context, int? awards, List<Line> sketchLines, object answerObject)
        {
            Player = player;
            Context = context;
            Awards = awards;
            AnswerObject = answerObject;
            AnswerSketch = sketchLines;
			AnswerIndex = -1;
			IsConvertible = true;
		}
		
		/// <summary>
		/// Treats ticks as milliseconds and shows whole seconds plus one tenths digit, e.g. 2345
		/// gives 2 and (23 % 10) = 3, so "2.3".
		/// </summary>
		private static string GetReadableTicks(int ticks)
		{
			const int oneSec = 1000;
			const int halfSec = 100;
			
			int seconds = ticks / oneSec;
			int halfSecs = (ticks / halfSec) % 10;
			
			return seconds.ToString() + "." + halfSecs.ToString();
		}
		#endregion
	}
}
