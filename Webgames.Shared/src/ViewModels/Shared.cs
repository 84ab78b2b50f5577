/*
 * Describes how each webgame page is set up. Each view model's constructor reads its settings from
 * an OptionValue array through OptionsHelper and from a theme name through ThemeHelper, then fixes
 * the behaviour flags for one game type. Each game class overrides PageView, ReviewView, Template
 * and Title to pick its page renderer, review renderer and localized headings. Base constructors
 * run before derived ones, so a value a subclass assigns always replaces what the base read from
 * options or left at default. The classes in the second namespace are plain property bags for
 * session, player, review and submission data, and they hold no logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MILATOR.Webgames.Shared.ViewModels
{
	/// <summary>
	/// Base for every game laid out as tiles, places, statics and pins. Its constructor loads the
	/// layout lists and per-page size arrays from options. Its virtual string properties name the
	/// animations for each event, and subclasses override only the ones that differ.
	/// </summary>
	public abstract class TapViewModel : WebgameViewModel
	{
		/// <summary>
		/// Fills in only the layout and theme data. Every interaction flag stays false and every
		/// numeric setting not assigned here stays 0 until a derived constructor sets it.
		/// </summary>
		protected TapViewModel( OptionValue[] options, string theme )
		{
			// SafetyMargin, ZoomMargin and OutputScaling are fixed here and are not read from
			// options. Only PollTally, PollSimple, TapFlip, Check and TapSimple raise
			// OutputScaling to 2.
			this.SafetyMargin = 250;
			this.ZoomMargin = 16;
			// Falls back to 1 when the "dropunsorted" option is absent. GroupViewModel and
			// SortingViewModel reset it to 1 after this line, so for those two games the option
			// has no effect.
			this.DropUnsorted = Webgames.Shared.Helpers.OptionsHelper.ReadAsInt( options, "dropunsorted", 1 );
			this.OutputScaling = 1;
			// Defaults to one page here, while SketchOrTextViewModel defaults the same "pages"
			// option to 0.
			this.Pages = Webgames.Shared.Helpers.OptionsHelper.ReadAsInt( options, "pages", 1 );
			this.Tiles = Webgames.Shared.Helpers.OptionsHelper.ReadAsObjectDataList( options, "tiles" );
			this.Places = Webgames.Shared.Helpers.OptionsHelper.ReadAsObjectDataList( options, "places" );
			this.Statics = Webgames.Shared.Helpers.OptionsHelper.ReadAsObjectDataList( options, "statics" );
			this.Pins = Webgames.Shared.Helpers.OptionsHelper.ReadAsObjectDataList( options, "pins" );
			// The parallax factor and background image come from the theme name, not from options,
			// so two games with identical options but different themes differ only in these two
			// values.
			this.ParallaxFactor = Helper.ThemeHelper.GetParallaxFactor( theme );
			this.Background = Helper.ThemeHelper.GetBackgroundImage( theme );
			// Four width and height pairs, numbered 0 to 3, are read from the option keys
			// "width0"/"height0" through "width3"/"height3". If a key is absent, each property
			// receives whatever ReadAsIntArray returns for a missing option.
			this.MemoryWidth0 = Helpers.OptionsHelper.ReadAsIntArray( options, "width0" );
			this.MemoryHeight0 = Helpers.OptionsHelper.ReadAsIntArray( options, "height0" );
			this.MemoryWidth1 = Helpers.OptionsHelper.ReadAsIntArray( options, "width1" );
			this.MemoryHeight1 = Helpers.OptionsHelper.ReadAsIntArray( options, "height1" );
			this.MemoryWidth2 = Helpers.OptionsHelper.ReadAsIntArray( options, "width2" );
			this.MemoryHeight2 = Helpers.OptionsHelper.ReadAsIntArray( options, "height2" );
			this.MemoryWidth3 = Helpers.OptionsHelper.ReadAsIntArray( options, "width3" );
			this.MemoryHeight3 = Helpers.OptionsHelper.ReadAsIntArray( options, "height3" );
		}
		public bool IsRandomStart { get; set; }
		public bool IsTapFlip { get; set; }
		public bool IsChipShown { get; set; }
		public bool IsSwipeNavigation { get; set; }
		public string DebugMode { get; set; }
		public double ParallaxFactor { get; set; }
		public bool IsDrag { get; set; }
		public bool IsAllowSwap { get; set; }
		public bool IsTextInput { get; set; }
		public int SpokeWidth { get; set; }
		public string SpokeColor { get; set; }
		public bool IsAutoSend { get; set; }
		public bool IsZoom { get; set; }
		public bool IsHighlight { get; set; }
		public bool IsAllowChange { get; set; }
		public bool IsAllowCancel { get; set; }
		public bool IsCaseSensitive { get; set; }
		public int[] MemoryWidth0 { get; set; }
		public int[] MemoryHeight0 { get; set; }
		public int[] MemoryWidth1 { get; set; }
		public int[] MemoryHeight1 { get; set; }
		public int[] MemoryWidth2 { get; set; }
		public int[] MemoryHeight2 { get; set; }
		public int[] MemoryWidth3 { get; set; }
		public int[] MemoryHeight3 { get; set; }
		public double SafetyMargin { get; set; }
		public double ZoomMargin { get; set; }
		/// <summary>
		/// No base default is set, so this stays 0 unless a subclass assigns it. PollTally and
		/// Check use 0.8, TapFlip and TapSimple use 0.9, and PollSimple uses 1.0.
		/// </summary>
		public double ZoomInFactor { get; set; }
		public string Background { get; set; }
		public double OutputScaling { get; set; }
		public string[] Answers { get; set; }
		public int DropMod { get; set; }
		public int DropGroup { get; set; }
		public int DropUnsorted { get; set; }
		public List<ObjectData> Tiles { get; set; }
		public List<ObjectData> Statics { get; set; }
		public List<ObjectData> Places { get; set; }
		public List<ObjectData> Pins { get; set; }
		public string Keyboard { get; set; }

		/// <summary>
		/// The virtual members below supply the navigation, restore and animation names shared by
		/// most tap games. SelfQuiz, Check, TapFlip and TapSimple override some of them, and
		/// PollQuiz, BuzzerQuiz and SelfQuiz override IsRestoreSubmit.
		/// </summary>
		public virtual bool IsNavigate { get { return false; } }
		public virtual bool IsRestoreSubmit { get { return false; } }
		public virtual string SequenceStart { get { return "instant"; } }
		public virtual string SequenceEnd { get { return null; } }
		public virtual string EventObscure { get { return "pfadeout"; } }
		public virtual string EventUnobscure { get { return "pfadein"; } }
		public virtual string EventFlip { get { return "hflipfwd"; } }
		public virtual string EventUnflip { get { return "hflipback"; } }
		public virtual string EventPress { get { return "tinyshrink"; } }
		public virtual string EventUnpress { get { return "tinyunshrink"; } }
		public virtual string EventTileAppear { get { return "appear"; } }	// default for pollquiz
		public virtual string EventTileDisappear { get { return "disappear"; } }
		public virtual string EventNonTileAppear { get { return "appear"; } }	// default for pollquiz
		public virtual string EventNonTileDisappear { get { return "disappear"; } }
	}

	/// <summary>
	/// Label a diagram
	/// </summary>
	public class NoAnswerLabelViewModel : TapViewModel
	{
		/// <summary>
		/// Sets up a drag-to-label diagram with spokes two units wide and an empty spoke colour
		/// string. It matches AnswerLabelViewModel except for its title resource and its review
		/// view.
		/// </summary>
		public NoAnswerLabelViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.IsDrag = true;
			this.SpokeWidth = 2;
			this.SpokeColor = string.Empty;
		}
		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateLabelTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.ControlDragPinLocation; } }
		/// <summary>
		/// Returns null as its review view, where AnswerLabelViewModel, with the same drag and
		/// spoke setup, reviews with "Match".
		/// </summary>
		public override string ReviewView { get { return null; } }
	}

	/// <summary>
	/// Multiple choice quiz using non-semantic tiles
	/// </summary>
	public class PollQuizViewModel : TapViewModel
	{
		public override string PageView { get { return "Tap"; } }
		public override string ReviewView { get { return "Quiz"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateQuizTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgameInstructionQuiz; } }

		/// <summary>
		/// Turns on highlight, answer change and auto send and removes the toolbar. BuzzerQuiz and
		/// SelfQuiz inherit these flags through this constructor before applying their own changes.
		/// </summary>
		public PollQuizViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.IsHighlight = true;
			this.IsAllowChange = true;
			this.IsAutoSend = true;
			this.ToolbarButtons = null;
		}
		/// <summary>
		/// True here, and BuzzerQuiz and SelfQuiz return true again. The base TapViewModel returns
		/// false.
		/// </summary>
		public override bool IsRestoreSubmit { get { return true; } }
	}

	/// <summary>
	/// A multiple choice quiz contains a list of questions, each of which is
	/// a text prompt together with a corresponding list of possible answers.
	/// </summary>
	public class BuzzerQuizViewModel : PollQuizViewModel
	{
		public override string PageView { get { return "Tap"; } }
		public override string ReviewView { get { return "RankedQuiz"; } }

		/// <summary>
		/// Inherits highlight and auto send from PollQuizViewModel but turns answer change off
		/// after the base constructor runs. Its review view is "RankedQuiz" rather than "Quiz".
		/// </summary>
		public BuzzerQuizViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.ToolbarButtons = null;
			this.IsAllowChange = false;
		}

		public override bool IsRestoreSubmit { get { return true; } }
		public override string Template { get { return Wordwall.Localization.Resources.TemplateQuizTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgameInstructionQuiz; } }
	}

	/// <summary>
	/// Holds a prompt, its candidate answers and an integer Choices count. No code here fills or
	/// reads it.
	/// </summary>
	public class Question
	{
		public string Prompt { get; set; }
		public string[] Answers { get; set; }
		public int Choices { get; set; }
	}

	/// <summary>
	/// One layout element: a page number, front and back text, front and back images, and zero or
	/// more integer rectangles. The parameterless constructor leaves every member at its default.
	/// </summary>
	public class ObjectData
	{
		public ObjectData() { }
		/// <summary>
		/// Parses one delimited record. Fields 0 to 4 are page, front text, back text, front image
		/// and back image, and every following group of four fields becomes one IntRect. Width and
		/// Height are not set by this constructor and stay 0.
		/// </summary>
		public ObjectData( string data )
		{
			var lines = data.Split( DataHelper.ItemDelimiter );
			this.Page = IntParse( lines[0] );
			this.FrontText = lines[1];
			this.BackText = lines[2];
			this.FrontImage = lines[3];
			this.BackImage = lines[4];
			// Integer division drops an incomplete trailing group. For example, 14 fields give (14
			// - 5) / 4 = 2 areas built from fields 5 to 12, and field 13 is ignored. Exactly 5
			// fields give an empty Areas array.
			var n = ( lines.Length - 5 ) / 4;
			this.Areas = new IntRect[ n ];
			// Area i reads fields 5 + 4i through 8 + 4i, so area 1 uses fields 9, 10, 11 and 12,
			// in that order, as the four IntRect arguments.
			for( int i = 0; i != n; ++i )
			{
				var t0 = IntParse( lines[5 + i * 4] );
				var t1 = IntParse( lines[6 + i * 4] );
				var t2 = IntParse( lines[7 + i * 4] );
				var t3 = IntParse( lines[8 + i * 4] );
				this.Areas[i] = new IntRect( t0, t1, t2, t3 );
			}
		}
		/// <summary>
		/// Maps blank and unparsable text to 0 instead of throwing, so a missing page or coordinate
		/// becomes 0. For example, "" and "x7" both give 0, while " 12 " gives 12 because
		/// int.TryParse accepts surrounding whitespace by default.
		/// </summary>
		static int IntParse( string t )
		{
			if( ( string.IsNullOrWhiteSpace( t ) ) ) return 0;
			int n;
			if( int.TryParse( t, out n ) ) return n;
			return 0;
		}
		public int Page { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public string FrontText { get; set; }
		public string BackText { get; set; }
		public string FrontImage { get; set; }
		public string BackImage { get; set; }
		public IntRect[] Areas { get; set; }
	}

	/// <summary>
	/// Drag game with swapping and a single submit button, reviewed as "Group". It is set up the
	/// same way as SortingViewModel, and the two differ only in ReviewView.
	/// </summary>
	public class GroupViewModel : TapViewModel
	{
		public GroupViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.IsDrag = true;
			this.IsAllowSwap = true;
			this.ToolbarButtons = new string[] { "submit" };
			// Reads "maxgroup" with a default of 0. DropUnsorted is then forced to 1, overriding
			// the "dropunsorted" value the base constructor read.
			this.DropGroup = Webgames.Shared.Helpers.OptionsHelper.ReadAsInt( options, "maxgroup", 0 );
			this.DropUnsorted = 1;
		}

		public override string ReviewView { get { return "Group"; } }
		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateGroupTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgameGroupInstruction; } }
	}

	/// <summary>
	/// Same drag and spoke setup as NoAnswerLabelViewModel, but with the answer-pin title and a
	/// "Match" review view.
	/// </summary>
	public class AnswerLabelViewModel : TapViewModel
	{
		public AnswerLabelViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.IsDrag = true;
			this.SpokeWidth = 2;
			this.SpokeColor = string.Empty;
		}
		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateLabelTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.ControlDragPinAnswer; } }
		public override string ReviewView { get { return "Match"; } }
	}

	/// <summary>
	/// Semantic drag-render 1:1
	/// </summary>
	public class MatchViewModel : TapViewModel
	{
		/// <summary>
		/// One-to-one matching. Its setup is the same as Opinion except that DropMod is left at 0.
		/// </summary>
		public MatchViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.IsDrag = true;
			this.IsAllowSwap = true;
			this.ToolbarButtons = new string[] { "submit" };
		}

		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateMatchTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgameMatchInstruction; } }
		public override string ReviewView { get { return "Match"; } }
	}

	/// <summary>
	/// Semantic drag-render 1:N
	/// </summary>
	public class OpinionViewModel : TapViewModel
	{
		public OpinionViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.IsDrag = true;
			this.IsAllowSwap = true;
			this.ToolbarButtons = new string[] { "submit" };
			// Integer division of places by tiles sets how many places belong to each tile. For
			// example, 6 places and 3 tiles give 2, and 7 places and 3 tiles also give 2. Both
			// lists must already be loaded, which the base constructor does before this line runs.
			this.DropMod = this.Places.Count / this.Tiles.Count;
		}

		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateOpinionTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgameOpinionInstruction; } }
		public override string ReviewView { get { return "Opinion"; } }
	}

	/// <summary>
	/// Single choice poll rendered as a tally
	/// </summary>
	public class PollTallyViewModel : TapViewModel
	{
		public PollTallyViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			// Tap-to-select poll with zoom turned off but a zoom factor of 0.8 still stored.
			// Answers can be changed and cancelled, and are sent as soon as they are tapped.
			this.ZoomInFactor = 0.8;
			this.IsZoom = false;
			this.IsHighlight = true;
			this.IsAllowChange = true;
			this.IsAutoSend = true;
			this.IsAllowCancel = true;
			this.ToolbarButtons = null;
			this.OutputScaling = 2;
		}

		public override string PageView { get { return "Tap"; } }
		public override string ReviewView { get { return "Poll"; } }
		public override string Template { get { return "Tally table"; } }
		public override string Title { get { return "Tap one tile to select it"; } }
	}

	/// <summary>
	/// Single choice poll (simple machine rendered)
	/// </summary>
	public class PollSimpleViewModel : TapViewModel
	{
		public PollSimpleViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			// Differs from PollTally in that zoom is on at factor 1.0 and a choice, once made,
			// cannot be changed, though it can still be cancelled.
			this.ZoomInFactor = 1.0;
			this.IsZoom = true;
			this.IsHighlight = true;
			this.IsAllowChange = false;
			this.IsAutoSend = true;
			this.IsAllowCancel = true;
			this.ToolbarButtons = null;
			this.OutputScaling = 2;
		}

		public override string PageView { get { return "Tap"; } }
		public override string ReviewView { get { return "Poll"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateSimpleTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgamePollSimpleInstruction; } }
	}

	/// <summary>
	/// Labellable diagram to rank
	/// </summary>
	public class RankViewModel : TapViewModel
	{
		public RankViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.IsDrag = true;
			this.IsAllowSwap = true;
			this.ToolbarButtons = new string[] { "submit" };
			// Reads "arbitary" with a default of true. The result decides the review view below.
			this.IsArbitary = Webgames.Shared.Helpers.OptionsHelper.ReadAsBool( options, "arbitary", true );
		}
		public bool IsArbitary { get; set; }

		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateRankTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgameInstructionRank; } }
		/// <summary>
		/// Returns "RankArbitary" when the option is true or absent, and "RankCorrect" only when it
		/// is explicitly false.
		/// </summary>
		public override string ReviewView { get { return this.IsArbitary ? "RankArbitary" : "RankCorrect"; } }
	}

	/// <summary>
	/// Carries a teacher, a code and a list of identities. It has no behaviour.
	/// </summary>
	public class RegistrationViewModel
	{
		public string Teacher { get; set; }
		public string Code { get; set; }
		public List<Identity> Identities { get; set; }
	}


	/// <summary>
	/// Parallel arrays of choice labels and their integer values. Nothing here ties their lengths
	/// together.
	/// </summary>
	public class ReviewViewModel
	{
		public string[] Choices { get; set; }
		public int[] Values { get; set; }
	}

	/// <summary>
	/// Multiple choice quiz using semantic tap-flip
	/// </summary>
	public class SelfQuizViewModel : PollQuizViewModel
	{
		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateQuizTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgameInstructionQuiz; } }

		/// <summary>
		/// Inherits the PollQuiz flags, then replaces the null toolbar with left, page and right
		/// buttons. IsNavigate returns true below so those buttons are usable.
		/// </summary>
		public SelfQuizViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.ToolbarButtons = new string[] { "left", "page", "right" };
		}

		public override bool IsNavigate { get { return true; } }
		public override string EventPress { get { return "bigshrink"; } }
		public override string EventUnpress { get { return "bigunshrink"; } }
		/// <summary>
		/// The "[swipe]" prefix appears on all four appear and disappear names in this class and in
		/// no other override in this file.
		/// </summary>
		public override string EventTileAppear { get { return "[swipe]slidein"; } }
		public override string EventTileDisappear { get { return "[swipe]slideout"; } }
		public override string SequenceEnd { get { return "instant"; } }
		public override string EventNonTileAppear { get { return "[swipe]slidein"; } }
		public override string EventNonTileDisappear { get { return "[swipe]slideout"; } }
		public override bool IsRestoreSubmit { get { return true; } }
	}

	public abstract class SketchOrTextViewModel : WebgameViewModel, IThemeSetter
	{
		/// <summary>
		/// Base for free-drawing and free-text games. It reads page titles and a page count from
		/// options, then applies the theme to itself through the IThemeSetter setters defined
		/// below.
		/// </summary>
		public SketchOrTextViewModel( OptionValue[] options, string theme )
		{
			this.PageTitles = Helpers.OptionsHelper.ReadAsStringArray( options, "titles" );
			// Defaults to 0 pages when the option is absent, unlike the default of 1 in
			// TapViewModel.
			this.Pages = Helpers.OptionsHelper.ReadAsInt( options, "pages", 0 );
			// A label strip is shown only when a "titles" option exists. A present but empty array
			// still counts as having a label.
			this.HasLabel = this.PageTitles != null;
			// Runs last, after HasLabel and PageTitles are set. Derived constructors run after it
			// and can overwrite anything it set, as TextBrainstormViewModel does with LabelFont.
			Helper.ThemeHelper.SetTheme( theme, this );
		}
		public string[] PageTitles { get; set; }


		/// <summary>
		/// Stores all foreground settings in one call. Each argument goes straight to its property
		/// without any checks.
		/// </summary>
		public void SetForeInfo( string image, string font, string color, IntRect area, IntPoint fitMargin, double size )
		{
			this.ForeImage = image;
			this.ForeFont = font;
			this.ForeColor = color;
			this.ForeArea = area;
			this.ForeSize = size;
			this.FitMargin = fitMargin;
		}
		public double ForeSize { get; set; }
		public string ForeFont { get; set; }
		public string ForeColor { get; set; }
		public string ForeImage { get; set; }
		public IntRect ForeArea { get; set; }
		public IntPoint FitMargin { get; set; }

		public void SetBackInfo( string imageOrColor )
		{
			// Any value containing a dot is treated as an image file name and anything else as a
			// colour. For example, "bg.png" sets BackImage and "#336699" sets BackColor. Only one
			// of the two is written per call, so the other keeps its earlier value.
			if( imageOrColor.Contains( '.' ) ) this.BackImage = imageOrColor;
			else this.BackColor = imageOrColor;
		}
		public string BackImage { get; set; }
		public string BackColor { get; set; }


		public bool HasLabel { get; set; }
		/// <summary>
		/// Stores all label strip settings in one call. The split and gap values are passed through
		/// unchanged.
		/// </summary>
		public void SetLabelInfo( string image, string font, string color, IntRect area, double split, double topGap, double bottomGap )
		{
			this.LabelImage = image;
			this.LabelFont = font;
			this.LabelColor = color;
			this.LabelArea = area;
			this.LabelSplit = split;
			this.LabelTopGap = topGap;
			this.LabelBottomGap = bottomGap;
		}
		public string LabelImage { get; set; }
		public string LabelFont { get; set; }
		public string LabelColor { get; set; }
		public IntRect LabelArea { get; set; }
		public double LabelSplit { get; set; }
		public double LabelTopGap { get; set; }
		public double LabelBottomGap { get; set; }

	}

	/// <summary>
	/// Sketch on top of a foreground image
	/// </summary>
	public abstract class SketchViewModel : SketchOrTextViewModel
	{
		public SketchViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			// Fixes the sketch surface at 400 by 300 with four pen widths of 2, 5, 10 and 25 and
			// an eraser width of 25. None of these are read from options.
			this.MemoryWidth = 400;
			this.MemoryHeight = 300;
			this.EraserWidth = 25;
			this.PenWidth0 = 2;
			this.PenWidth1 = 5;
			this.PenWidth2 = 10;
			this.PenWidth3 = 25;
			// Pen colours are taken from the first four palette entries in order, so the palette
			// must have at least four entries.
			var palette = Helper.ThemeHelper.GetSketchPalette( theme );
			this.penColor0 = palette[0];
			this.penColor1 = palette[1];
			this.penColor2 = palette[2];
			this.penColor3 = palette[3];
			// Reads "maxsubmits" with a default of 999. A value of 0 changes the Title text below.
			this.MaxSubmits = Webgames.Shared.Helpers.OptionsHelper.ReadAsInt( options, "maxsubmits", 999 );
		}
		public int MaxSubmits { get; set; }
		public bool IsAutoSend { get; set; }
		public int MemoryWidth { get; set; }
		public int MemoryHeight { get; set; }
		public double PenWidth0 { get; set; }
		public double PenWidth1 { get; set; }
		public double PenWidth2 { get; set; }
		public double PenWidth3 { get; set; }
		public double EraserWidth { get; set; }
		public string penColor0 { get; set; }
		public string penColor1 { get; set; }
		public string penColor2 { get; set; }
		public string penColor3 { get; set; }

		public override string Title
		{
			get
			{
				// Title is the sketch instruction alone when MaxSubmits is 0. Otherwise the
				// formatted limit is appended after a "|" separator, so with the default of 999
				// the result is the instruction, "|", and the limit message formatted with 999.
				return ( this.MaxSubmits == 0 )
                    ? Wordwall.Localization.Resources.WebgameInstructionSketch
                    : Wordwall.Localization.Resources.WebgameInstructionSketch + "|" + string.Format( Wordwall.Localization.Resources.WebgameMaximumSubmits, this.MaxSubmits );
			}
		}
		public override string PageView { get { return "Sketch"; } }
	}
	/// <summary>
	/// Personal brainstorm by sketching
	/// </summary>
	public class SketchBrainstormViewModel : SketchViewModel
	{
		public SketchBrainstormViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			// Toolbar entries are button names listed in the order they appear. "gap" and "split"
			// occur as separators between the groups of eraser, colour, width and submit buttons.
			this.ToolbarButtons = new string[]
			{
				"eraser",    "gap", 
				"color0", "color1", "color2", "color3", "split",
				"width0", "width1", "width2", "width3", "gap",
				"submit",
			};
			this.IsAutoSend = false;
		}
		public override string ReviewView { get { return "Sketch"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateBrainstormTitle; } }
	}
	/// <summary>
	/// Categorized brainstorm by sketching
	/// </summary>
	public class SketchCategoryBrainstormViewModel : SketchViewModel
	{
		public SketchCategoryBrainstormViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			// Same tools as the plain sketch brainstorm, plus left, page and right buttons for
			// moving between category pages before submitting.
			this.ToolbarButtons = new string[]
			{
				"eraser", "gap",
				"color0", "color1", "color2", "color3", "gap", 
                "width0", "width1", "width2", "width3", "split",
                "left", "page", "right", "gap",
				"submit",
			};
			this.IsAutoSend = false;
		}
		public override string PageView { get { return "Sketch"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateCategoryBrainstormTitle; } }
		public override string ReviewView { get { return "CategorySketch"; } }
	}
	/// <summary>
	/// Personal sketch pad
	/// </summary>
	public class SketchPadViewModel : SketchViewModel
	{
		public SketchPadViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			// The only sketch game that sends automatically, and it sets no toolbar of its own.
			// Its review view comes from WebgameViewModel.
			this.IsAutoSend = true;
		}

		public override String Template { get { return Wordwall.Localization.Resources.TemplateSketchTitle; } }
	}

	/// <summary>
	/// Semantic sorting
	/// </summary>
	public class SortingViewModel : TapViewModel
	{
		public SortingViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.IsDrag = true;
			this.IsAllowSwap = true;
			this.ToolbarButtons = new string[] { "submit" };
			// Same as GroupViewModel: the group size comes from "maxgroup", and the unsorted
			// setting is forced to 1 whatever options say.
			this.DropGroup = Webgames.Shared.Helpers.OptionsHelper.ReadAsInt( options, "maxgroup", 0 );
			this.DropUnsorted = 1;
		}

		public override string ReviewView { get { return "Sorting"; } }
		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateGroupTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgameGroupInstruction; } }
	}

	/// <summary>
	/// Flip to reveal answer
	/// Allows answer matching
	/// </summary>
	public class TapFlipViewModel : TapViewModel
	{
		public TapFlipViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			// Flip-to-answer game with zoom at factor 0.9, swipe navigation, a random start and
			// text entry, answered through a textbox and a submit button.
			this.ZoomInFactor = 0.9;
			this.IsZoom = true;
			this.IsAllowChange = true;
			this.IsAutoSend = true;
			this.IsAllowCancel = false;
			this.IsSwipeNavigation = true;
			// Reads the on-screen keyboard layout name, with "letters" as the default when the
			// option is absent.
			this.Keyboard = Webgames.Shared.Helpers.OptionsHelper.ReadAsString( options, "keyboard", "letters" );
			this.IsTextInput = true;
			this.IsChipShown = true;
			this.OutputScaling = 2;
			this.IsRandomStart = true;
			// Answer comparison ignores case unless the "case" option is true.
			this.IsCaseSensitive = Webgames.Shared.Helpers.OptionsHelper.ReadAsBool( options, "case", false );
			// Expected answers are read from the "answers" option. TapFlip is the only class here
			// that sets Answers.
			this.Answers = Helpers.OptionsHelper.ReadAsStringArray( options, "answers" );
			this.ToolbarButtons = new[] { "textbox", "submit" };
		}

		public override string ReviewView { get { return "Answer"; } }
		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateFlipTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgameInstructionTapFlip; } }

		/// <summary>
		/// Uses "linear" instead of the base "instant" start sequence, as Check and TapSimple also
		/// do.
		/// </summary>
		public override string SequenceStart { get { return "linear"; } }
	}

	/// <summary>
	/// Flip to reveal image
	/// </summary>
	public class CheckViewModel : TapViewModel
	{
		public CheckViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.ZoomInFactor = 0.8;
			this.IsZoom = false;
			this.IsAllowChange = true;
			this.IsAutoSend = true;
			this.IsAllowCancel = false;
			this.IsSwipeNavigation = false;
			// Flipping is triggered by a tap, and IsTapFlip is true only here. Zoom and swipe
			// navigation are off.
			this.IsTapFlip = true;
			this.OutputScaling = 2;
			this.ToolbarButtons = null;
		}

		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateCheckTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.ControlTapToCheck; } }
		public override string EventPress { get { return "bigshrink"; } }
		public override string EventUnpress { get { return "bigunshrink"; } }
		/// <summary>
		/// Uses "iflipfwd" and "iflipback" where the base uses "hflipfwd" and "hflipback". Check is
		/// the only class that overrides the flip events.
		/// </summary>
		public override string EventFlip { get { return "iflipfwd"; } }
		public override string EventUnflip { get { return "iflipback"; } }
		public override string SequenceStart { get { return "linear"; } }
	}

	/// <summary>
	/// Single choice simple tap for answer
	/// </summary>
	public class TapSimpleViewModel : TapViewModel
	{
		public TapSimpleViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			// Set up like TapFlip for zoom, swipe, random start and the answer chip, but with no
			// text input and no toolbar.
			this.ZoomInFactor = 0.9;
			this.IsZoom = true;
			this.IsAllowChange = true;
			this.IsAutoSend = true;
			this.IsAllowCancel = false;
			this.IsSwipeNavigation = true;
			this.IsRandomStart = true;
			this.OutputScaling = 2;
			this.IsChipShown = true;
			this.ToolbarButtons = null;
		}

		public override string PageView { get { return "Tap"; } }
		public override String Template { get { return Wordwall.Localization.Resources.TemplateSimpleTitle; } }
		public override string Title { get { return Wordwall.Localization.Resources.WebgameInstructionTapSimple; } }
		public override string EventPress { get { return "bigshrink"; } }
		public override string EventUnpress { get { return "bigunshrink"; } }
		public override string SequenceStart { get { return "linear"; } }
	}


	/// <summary>
	/// Text area with on top of a a foreground image
	/// </summary>
	public abstract class TextViewModel : SketchOrTextViewModel
	{
		public TextViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			// Reads "maxchars" with a default of 250 and "maxsubmits" with a default of 999.
			this.MaxChars = Webgames.Shared.Helpers.OptionsHelper.ReadAsInt( options, "maxchars", 250 );
			this.MaxSubmits = Webgames.Shared.Helpers.OptionsHelper.ReadAsInt( options, "maxsubmits", 999 );
		}
		public int MaxChars { get; set; }
		public int MaxSubmits { get; set; }

		public override string Title
		{
			get
			{
				// Same pattern as the sketch Title: the bare text instruction when MaxSubmits is
				// 0, otherwise the instruction, "|" and the formatted submit limit.
				return ( this.MaxSubmits == 0 )
					? Wordwall.Localization.Resources.WebgameTextInstruction
					: Wordwall.Localization.Resources.WebgameTextInstruction + "|" + string.Format( Wordwall.Localization.Resources.WebgameMaximumSubmits, this.MaxSubmits );
			}
		}
		public override string PageView { get { return "Text"; } }
	}
	/// <summary>
	/// Personal brainstorm by typing
	/// </summary>
	public class TextBrainstormViewModel : TextViewModel
	{
		public TextBrainstormViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			this.ToolbarButtons = new[] { "submit" };
			// Clears LabelFont after the base constructor, which includes any value set while the
			// theme was applied.
			this.LabelFont = null;
		}
		public override String Template { get { return Wordwall.Localization.Resources.TemplateBrainstormTitle; } }
		public override string ReviewView { get { return "Text"; } }
	}
	/// <summary>
	/// Personal categorized brainstorm by typing
	/// </summary>
	public class TextCategoryBrainstormViewModel : TextViewModel
	{
		public TextCategoryBrainstormViewModel( OptionValue[] options, string theme )
			: base( options, theme )
		{
			// Navigation buttons come before a gap and the submit button, so the user can move
			// between category pages.
			this.ToolbarButtons = new[] { "left", "page", "right", "gap", "submit" };
		}
		public override String Template { get { return Wordwall.Localization.Resources.TemplateCategoryBrainstormTitle; } }
		public override string ReviewView { get { return "CategoryText"; } }
	}
}

namespace MILATOR.Webgames.Shared
{
	/// <summary>
	/// Snapshot of one running game: its session, instance, options, overall status, per-player and
	/// per-object status maps, current page and time stamp. Status is nullable and so can be
	/// absent.
	/// </summary>
	public class WebgameInfo
	{
		public int SessionId { get; set; }
		public Guid GameInstance { get; set; }
		public int WebgameId { get; set; }
		public OptionValue[] Options { get; set; }
		public GameStatusEnum? Status { get; set; }
		/// <summary>
		/// Keyed by integer identifiers, presumably player ids given the name, though nothing here
		/// enforces that.
		/// </summary>
		public Dictionary<int,GameStatusEnum> PlayerStatus { get; set; }
		public Dictionary<int,ObjectStatusEnum> ObjectStatus { get; set; }
		public int Page { get; set; }
		public DateTime TimeStamp { get; set; }
	}

	/// <summary>
	/// Batch sent for one game instance, holding the submissions and player updates to apply
	/// together.
	/// </summary>
	public class WebgameHostUpdate
	{
		public Guid GameInstance { get; set; }
		public Submission[] Submissions { get; set; }
		public PlayerUpdate[] PlayerUpdates { get; set; }
	}

	public class PlayerUpdate
	{
		/// <summary>
		/// Each update carries one action. Forename, Surname, UniqueId and PickGuid are plain
		/// fields whose use per action is not set here.
		/// </summary>
		public enum ActionEnum { Name, Join, Start, Leave, Pick };
		public int PlayerUpdateId { get; set; }
		public int PlayerId { get; set; }
		public ActionEnum Action { get; set; }
		public string Forename { get; set; }
		public string Surname { get; set; }
		public string UniqueId { get; set; }
		public string PickGuid { get; set; }
	}

	/// <summary>
	/// Session data for a client, including the current game, the naming mode and list, and reviews
	/// keyed both by integer and by string.
	/// </summary>
	public class SessionClientInfo
	{
		public int SessionId { get; set; }
		public WebgameInfo GameInfo { get; set; }
		public string Teacher { get; set; }
		public string School { get; set; }
		public string Password { get; set; }
		public string Error { get; set; }
		public int NameMode { get; set; }
		public int NameVersion { get; set; }
		public List<Identity> NameList { get; set; }
		public Dictionary<int,OptionValue[]> Reviews { get; set; }
		public Dictionary<string,OptionValue[]> SharedReviews { get; set; }
	}

	/// <summary>
	/// Result of setting up a host session: an id, a URL and an error string.
	/// </summary>
	public class SessionHostInfo
	{
		public int SessionId { get; set; }
		public string Url { get; set; }
		public string Error { get; set; }
	}

	/// <summary>
	/// One player's answer for one page, stored as an array of string fields.
	/// </summary>
	public class Submission
	{
		public int SubmissionId { get; set; }
		public int PlayerId { get; set; }
		public int Page { get; set; }
		public string[] Fields { get; set; }
	}
}
