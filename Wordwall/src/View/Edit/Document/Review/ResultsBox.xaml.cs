namespace MILATOR.Wordwall.View.Edit.Document.Review {
	using System.Collections.Generic;

	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Media;

	using MILATOR.Wordwall.View.Toolbox.UI;
	using MILATOR.Wordwall.View.Play.Controls;

	using MILATOR.Wordwall.Application;
	using MILATOR.Wordwall.Application.Documents;

	using MILATOR.Wordwall.Core.Games;
	using MILATOR.Wordwall.Core.Behaviours.Log.Data;

	using MILATOR.Wordwall.View.Toolbox.Threading;


	/// <summary>
	/// Displays results of an activity in colour coded boxes
	/// </summary>
	public partial class ResultsBox : UserControl {

		/// <summary>
		/// Replaced on every change so only the last change in a burst triggers the delayed graph
		/// update; a stopped manager never fires.
		/// </summary>
		private ThreadManager convertTm;
		Dictionary<CompoundLogItem, FrameworkElement> expandGridDictionary;

		/// <summary>
		/// Shared empty log keeps theLog non-null, so export and refresh calls work before Update
		/// has found a document log.
		/// </summary>
		private static readonly LogData emptyLog = new LogData();
		private LogData theLog;

		/// <summary>
		/// Creates a standard results box
		/// </summary>
        public ResultsBox() {

            InitializeComponent();
			theLog = emptyLog;

			// Export buttons
			CopyButton.Click += (sender, e) => OnExportClipboard();
			ExcelButton.Click += (sender, e) => OnExportExcel();
			CsvButton.Click += (sender, e) => OnExportCsv();
        }



		/// <summary>
		/// Send a request for a delayed graph update
		/// </summary>
		private void InvalidateConvert() {

			// Update toolbar buttons
			theLog.RefreshConvertible();

			// Delay graph update until user finishes changing results to avoid 
			// repeatedly throwing away graphs that didn't get shown
			if (convertTm != null) convertTm.Stop();
			// Waits 2000 ms before one run; every further checkbox change within that time stops
			// this manager and starts the wait again.
			convertTm = new ThreadManager(ThreadEnum.DispatchToMain, 2000, 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Page);
			// Runs on the UI thread, since Update rebinds the review page's graph box.
			convertTm.Execute += (s, e) => DocumentManager.TheDocument.CurrentTab.GetPage<ReviewPage>().ConvertBox.Update();
			convertTm.Start(System.Threading.ThreadPriority.Normal);
		}


		/// <summary>Updates results box to reflect the current document's log</summary>
		public void Update() {

			// Use simple "no results" view if empty
			if (DocumentManager.TheDocument == null || DocumentManager.TheDocument.TheLog == null || DocumentManager.TheDocument.TheLog.IsEmpty) {
				theLog = emptyLog;
				NoResultsTextBlock.Visibility = Visibility.Visible;
				SectionsScroller.Visibility = Visibility.Collapsed;
				return;

			// Otherwise use the document's log
			} else {
				theLog = DocumentManager.TheDocument.TheLog;
				NoResultsTextBlock.Visibility = Visibility.Collapsed;
				SectionsScroller.Visibility = Visibility.Visible;
			}

			// Get game data (find it by matching InternalGameId in loop because TheLog.GameId may match an item header id)
			var game = null as WordwallGame;
			// Matches on InternalGameId rather than a lookup by GameId; game stays null when no
			// template game matches.
			foreach (WordwallGame item in DocumentManager.TheDocument.TheTemplate.Games) {
				if (item.InternalGameId != theLog.GameId) continue;
				game = item; break;
			}

			// Setup dictionary for expansion buttons
			expandGridDictionary = new Dictionary<CompoundLogItem, FrameworkElement>();

			// Adjust ByContextItems indexes based on locations available to show
			var contextIndex = 0;
			foreach (var ci in theLog.ByContextItems) {
				// Numbers the context items 0, 1, 2 in log order; the Visualize button passes this
				// index on to choose which graph to draw.
				ci.ContextIndex = contextIndex++;
				// Visualize is offered only when the document's current game can build a results
				// graph.
				ci.IsVisualizable = (DocumentManager.TheDocument.TheGame != null && DocumentManager.TheDocument.TheGame.CanCreateResultsGraph);
			}

			// Event log items
			if (theLog.IsEventLogItemEmpty) {
				EventLogList.ItemsSource = null;
				EventLogHolder.Visibility = Visibility.Collapsed;
			} else {
				// The header grid and list share the event log item, because header and row
				// callbacks both read Headings and Widths from the DataContext.
				EventLogList.DataContext = EventLogGrid.DataContext = theLog.EventLogItem;
				// The event log header grid is not inside a template, so its columns are built
				// here by calling the loaded callback with a null argument.
				OnHeaderGridLoaded(EventLogGrid, null);
				// Each section gets a fresh list copy, so replacing ItemsSource rebuilds the rows
				// even when the log holds the same items.
				EventLogList.ItemsSource = new List<LogItem>(theLog.EventLogItem.Items);
				EventLogHolder.Visibility = Visibility.Visible;
			}

			// By player items
			if (theLog.IsByPlayerItemsEmpty) {
				ByPlayerLogList.ItemsSource = null;
				ByPlayerLogHolder.Visibility = Visibility.Collapsed;
			} else {
				ByPlayerLogList.ItemsSource = new List<CompoundLogItem>(theLog.ByPlayerItems);
				ByPlayerLogHolder.Visibility = Visibility.Visible;
			}

			// By context items
			if (theLog.IsByContextItemsEmpty) {
				ByContextLogList.ItemsSource = null;
				ByContextLogHolder.Visibility = Visibility.Collapsed;
			} else {
				ByContextLogList.ItemsSource = new List<CompoundLogItem>(theLog.ByContextItems);
				ByContextLogHolder.Visibility = Visibility.Visible;
			}

			// By answer items
			if (theLog.IsByAnswerItemsEmpty) {
				ByAnswerLogList.ItemsSource = null;
				ByAnswerLogHolder.Visibility = Visibility.Collapsed;
			} else {
				ByAnswerLogList.ItemsSource = new List<CompoundLogItem>(theLog.ByAnswerItems);
				ByAnswerLogHolder.Visibility = Visibility.Visible;
			}
		}


		/// <summary>Callback to initialise item grids dynamically</summary>
		private void OnListGridLoaded(object sender, RoutedEventArgs e) {
			
			var grid = (Grid) sender;
			var headerItem = (LogItem) grid.DataContext;

			// Find parent ListBox to get parent compound
			var parentList = grid.FindAncestorOrSelf<ListBox>();
			// The row's nearest ListBox holds the compound item whose Headings, Widths and
			// labeller define the columns, so rows and header line up.
			var parent = (CompoundLogItem) parentList.DataContext;

			// Start from an empty grid in case it is loaded again
			grid.ColumnDefinitions.Clear();
			grid.Children.Clear();

			// Add a column for each field in the item and a column divider
			for (var i = 0; i < parent.Headings.Length; i++) {

				// Widths must have at least as many entries as Headings, or this index fails.
				grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(parent.Widths[i], GridUnitType.Pixel) });
				var value = parent.ColumnLabeller(i, headerItem);

				// Contents are actually checkbox bool value
				if (value is bool && headerItem.IsConvertible) {
					// Checked means the answer feeds the graph, which is the inverse of
					// IsDisabled.
					var cb = new CheckBox() { IsChecked = !headerItem.IsDisabled, DataContext = headerItem };
					cb.Checked += (s1, e1) => {
						var cbs1 = (CheckBox) s1;
						// The item is read back from the checkbox's DataContext rather than
						// captured, so the handler acts on whatever item the checkbox holds.
						var hi = (LogItem) cbs1.DataContext;
						hi.IsDisabled = false;
						InvalidateConvert();
					};
					cb.Unchecked += (s2, e2) => {
						var cbs2 = (CheckBox) s2;
						var hi = (LogItem) cbs2.DataContext;
						hi.IsDisabled = true;
						InvalidateConvert();
					};
					var vb = new Viewbox() { Width = 24, Height = 18, Stretch = Stretch.Fill, HorizontalAlignment = HorizontalAlignment.Left };
					vb.Child = cb;
					grid.Children.Add(vb);
					vb.SetValue(Grid.ColumnProperty, i);

				// Contents are actually resource text string
				} else if (value is string) {
					TextBlock tb;
					grid.Children.Add(tb = new TextBlock() { Text = (string) value });
					tb.SetValue(Grid.ColumnProperty, i);

				// Contents are actually sketch data
				} else if (value is List<MILATOR.Response.Webgame.Interface.Sketch.Line>) {
					var lines = (List<MILATOR.Response.Webgame.Interface.Sketch.Line>) value;
					grid.Children.Add(new SketchImage(120d, 90d, lines) { HorizontalAlignment = HorizontalAlignment.Left });
					((DependencyObject) grid.Children[grid.Children.Count - 1]).SetValue(Grid.ColumnProperty, i);
				}
			}
		}


		private void OnButtonLoaded(object sender, RoutedEventArgs e) {
			var checkBox = (CheckBox) sender;
			var groupItem = (CompoundLogItem) checkBox.DataContext;
			// Groups with no items get a disabled expander, so an empty list can never be opened.
			checkBox.IsEnabled = (groupItem.Items.Count != 0);
		}


		/// <summary>Callback to initialise header of grids dynamically</summary>
		private void OnHeaderGridLoaded(object sender, RoutedEventArgs e) {
		
			// Find parent ListBox to get parent compound
			var grid = (Grid) sender;
			var logItem = (CompoundLogItem) grid.DataContext;

			// Start from an empty grid in case it is loaded again
			grid.ColumnDefinitions.Clear();
			grid.Children.Clear();

			// Add a column for each heading
			for (var i = 0; i < logItem.Headings.Length; i++) {
				grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(logItem.Widths[i], GridUnitType.Pixel) });
				var heading = new TextBlock() { Text = logItem.Headings[i], FontStyle = FontStyles.Italic };
				grid.Children.Add(heading);
				heading.SetValue(Grid.ColumnProperty, i);
			}
		}


		/// <summary>Provides the function for the visualize button</summary>
		private void OnVisualizeClick(object sender, RoutedEventArgs e) {
			var button = (Button) sender;
			var groupItem = (CompoundLogItem) button.DataContext;
			// Uses the index given in Update, so the graph matches the item's position in the
			// by-question list.
			DocumentManager.OnFileGraph(DocumentManager.TheDocument, groupItem.ContextIndex);
		}

		/// <summary>Callback to initialise expanded list</summary>
		private void OnListLoaded(object sender, RoutedEventArgs e) {
			var list = (ListBox) sender;
			var logItem = (CompoundLogItem) list.DataContext;
			// The expanded list binds to the live Items collection rather than a copy.
			list.ItemsSource = logItem.Items;
		}

		/// <summary>For the expander, we need deep access to the grid, so remember it</summary>
		private void OnExpandGridLoaded(object sender, RoutedEventArgs e) {
			var grid = (Grid) sender;
			var logItem = (CompoundLogItem) grid.DataContext;
			// Overwrites any earlier entry, so a regenerated template row replaces its stale grid.
			expandGridDictionary[logItem] = grid;
		}

		/// <summary>Callback to initialise expanded list after it's been hidden</summary>
		private void OnExpandClick(object sender, RoutedEventArgs e) {
			var checkBox = (CheckBox) sender;
			var logItem = (CompoundLogItem) checkBox.DataContext;
			FrameworkElement grid;
			// Expanders from before the last Update find no entry here, because Update replaces
			// the dictionary, and do nothing.
			if (expandGridDictionary.TryGetValue(logItem, out grid)) {
				var expanded = checkBox.IsChecked.Value;
				grid.Visibility = expanded ? Visibility.Visible : Visibility.Collapsed;

				// Small work around for DataGrid refresh problems: if a list is collapsed, rebind when its finished opening to ensure correct behaviour
				if (!expanded) {
					// Refreshes the whole outer list after collapsing, which regenerates its rows
					// and runs the loaded callbacks again.
					var parentList = checkBox.FindAncestorOrSelf<ListBox>();
					parentList.Items.Refresh();
				}
			}
		}


		// Callback to copy results to clipboard in tabular format
		private void OnExportClipboard() {
			ExportManager.Export(theLog, ExportManager.ExportTargetEnum.Clipboard);
		}

		// Callback to export results to Excel
		private void OnExportExcel() {
			ExportManager.Export(theLog, ExportManager.ExportTargetEnum.Excel);
		}

		// Callback to export results to CSV format
		private void OnExportCsv() {
			ExportManager.Export(theLog, ExportManager.ExportTargetEnum.CSV);
		}
	}
}
