using System;
using MILATOR.Wordwall.Toolbox;

namespace MILATOR.Wordwall.Application.Documents.Wwf
{
	/// <summary>
	/// In-memory form of a whole activity file: header details, print settings, quiz questions,
	/// category and puzzle options, the walls and their embedded images.
	/// </summary>
	public class WwfDocument
	{
		/// <summary>
		/// The raw header text read from the file; Version is derived from it on each read and is
		/// never stored separately.
		/// </summary>
		public string VersionText { get; set; }
		/// <summary>
		/// Returns the file version (5 to 11), or 0 when the version text is not recognised
		/// </summary>
		public int Version
		{
			get
			{
				// The match is exact and case-sensitive, so any other spelling, padding or null
				// header falls through to 0.
				switch (this.VersionText)
				{
					case "WORDWALLDATA011": return 11;
					case "WORDWALLDATA010": return 10;
					// Two different header strings both map to version 9, so a check on Version
					// alone cannot tell which one the file used.
					case "WORDWALLDATA009":
					case "WWF009": return 9;
					case "WORDWALLDATA008": return 8;
					case "WORDWALLDATA007": return 7;
					case "WORDWALLDATA006": return 6;
					case "WORDWALLDATA005": return 5;
					// Zero marks an unrecognised header; callers should treat it as unreadable
					// rather than as an older format, since valid versions start at 5.
					default: return 0;                   // Invalid
				}
			}
		}

		/// <summary>
		/// Holds the filename of the original file, if any, when stored in the data within the currently loaded file
		/// </summary>
		public string EmbeddedFilename { get; set; }

		/// <summary>
		/// Holds the unique number of the resource, when stored in the data within the currently loaded file
		/// </summary>
		public string UniqueNumber { get; set; }

		/// <summary>
		/// Flag indicating whether the file may be shared
		/// </summary>
		public int SharingStatus { get; set; }

		/// <summary>
		/// Holds the returned number of images displayed on the tiles of the walls
		/// </summary>
		public int NumberOfImages { get; set; }

		/// <summary>
		/// Holds the returned number of walls found in the file
		/// </summary>
		public int NumberOfWalls { get; set; }

		/// *Header data
		public WizardEnum WizardType { get; set; }

		/// *Header data
		public string Subject { get; set; }

		/// *Header data
		public string AgeBand { get; set; }

		/// *Header data
		public string Notes { get; set; }


		// *Version 3: store Rows, Cols
		// *Version 5: these values are for wall number 1 only
		public int Rows { get; set; }
		/// <summary>
		/// Per the note above, from version 5 these hold the size of wall 1 only; each wall also
		/// carries its own Rows and Cols.
		/// </summary>
		public int Cols { get; set; }


		// Version 6
		/// <summary>
		/// Holds the text to wxpand on the tiles (Wordsquare "Square it!", Match-up)
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Holds the text of list of alternative answers - Match-up only
		/// </summary>
		public string AltText { get; set; }


		/// <summary>
		/// Flag indicating whether the Wordsquare rows or columns are to be checked by the users
		/// </summary>
		public bool IsByRow { get; set; }

		/// <summary>
		/// Holds the text of the headings used when printing
		/// </summary>
		public string PrintTitle { get; set; }
		/// <summary>
		/// Heading and footer texts used together with PrintTitle when printing.
		/// </summary>
		public string PrintHeader { get; set; }
		public string PrintFooter { get; set; }

		/// <summary>
		/// Flag indicating whether the Print should contain the date
		/// </summary>
		public bool IsPrintDate { get; set; }

		/// <summary>
		/// Flag identifying whether the print should use calculated in line text (simple)
		/// *or edited out clues (crossword)
		/// </summary>
		public bool IsPrintSimple { get; set; }

		/// <summary>
		/// Holds the number of copies of the file to print
		/// </summary>
		public byte PrintCopies { get; set; }


		/// <summary>
		/// Identifies the Word Machine to use to display the tiles
		/// </summary>
		public WordMachineEnum WordMachine { get; set; }

		
		/// <summary>
		/// Identifies the odd tile value to use
		/// </summary>
		public int OddNumber { get; set; }

		/// <summary>
		/// Holds the list of alternatives for an multiple choice odd tile
		/// *MatchUp file
		/// </summary>
		public string[] OddAlternatives { get; set; }


		// Version 3, Match Up files only
		public MatchUpEnum MatchUp { get; set; }

		// Quiz Play
    /// <summary>
    /// Holds the number of Quiz-type questions
    /// </summary>
    public int NumberOfQuizQuestions { get; set; }

    /// <summary>
    /// Holds the questions, in a structure shared among Quiz and Test types
    /// </summary>
    public Question[] QuizQuestions { get; set; }

		// Other Version 3, 4
		public int CategoryNumber { get; set; }
		/// <summary>
		/// Category options for the older file versions noted above.
		/// </summary>
		public byte CategoryReplace { get; set; }
		public string CategoryHeadings { get; set; }
		public string[]CategoryWords { get; set; }

		/// <summary>
		/// Crossword and wordsearch puzzle options from the older file versions.
		/// </summary>
		public int CrosswordNumbers { get; set; }

		public int CrosswordClues { get; set; }

		public bool WordsearchReverse { get; set; }

		public bool WordsearchUpperCase { get; set; }

		/// <summary>
		/// Opinion activity texts and the number of choices offered.
		/// </summary>
		public string OpinionDescriptors { get; set; }
		public string OpinionStatements { get; set; }
		public int OpinionChoices { get; set; }


		// NOTE: Walls cannot be created when this version is saved
		// Walls are considered read-only
		/// <summary>
		/// Holds the collection of Wall definitions found in the file
		/// Walls are considered read-only: cannot be created when this version is saved
		/// </summary>
		public Wall[] Walls { get; set; }




		// Images
		public ImageResource[] Images { get; set; }
	}	
}
