/*
 * Searches for images by the typed text and chosen size, and fills the shared
 * WordwallApp.SearchResources collection with the results. DoSearch runs the query on a worker
 * thread, then hands the results to a second ThreadManager that rebuilds the collection on the
 * main thread. IsInProgress tracks the running search and drives the Go button's waiting state.
 * The constructor subscribes to the collection so that the list, the empty-text placeholder and
 * the side tab's count follow it. InsertEventArgs carries an ImageResource as an event payload.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.YQL;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.Toolbox.Threading;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.View.Edit.Controls.Tabs;
using MILATOR.Wordwall.View.Edit.Popup;

namespace MILATOR.Wordwall.View.Edit.Document.EnterContent
{
    public partial class ContentSearchBox
	{
		private bool isInProgress = false;
		private string searchText = null;
		private ImageSizeEnum searchSize;

		/// <summary>
		/// Side tab of the current document's content page; its TagLine shows the result count.
		/// </summary>
		protected SideTab Tab {
			get {
				ContentPage page = DocumentManager.TheDocument.CurrentTab.GetPage<ContentPage>();
				return page.SideTabs.Tab1;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ContentSearchBox() {
			this.InitializeComponent();
			
			ResourceList.ItemsSource = WordwallApp.SearchResources;

			// Shows either the result list or the empty text, depending on whether results from an
			// earlier search are already present.
			ResourceList.Visibility = WordwallApp.SearchResources.Count == 0 ? Visibility.Hidden : Visibility.Visible;
			EmptyText.Visibility = WordwallApp.SearchResources.Count == 0 ? Visibility.Visible : Visibility.Hidden;

			this.Loaded += delegate(Object s, RoutedEventArgs e) {
				Tab.TagLine = WordwallApp.SearchResources.Count == 0 ? string.Empty : WordwallApp.SearchResources.Count.ToString();
			};

			// Keeps the tab count and the visibility in step with every change to the shared
			// collection; for example, 12 results show "12" and zero results show an empty tag
			// line.
			WordwallApp.SearchResources.CollectionChanged += delegate(Object sender, NotifyCollectionChangedEventArgs e) {
				Tab.TagLine = WordwallApp.SearchResources.Count == 0 ? string.Empty : WordwallApp.SearchResources.Count.ToString();
				ResourceList.Visibility = WordwallApp.SearchResources.Count == 0 ? Visibility.Hidden : Visibility.Visible;
				EmptyText.Visibility = WordwallApp.SearchResources.Count == 0 ? Visibility.Visible : Visibility.Hidden;
			};

			GoButton.Click += delegate { DoSearch(); };

			// DoSearch casts the selected index directly to ImageSizeEnum, so the list order must
			// match that enum; index 2 is the default and SetToHighQuality picks index 3.
			SearchSizes.SelectedIndex = 2;
		}

        public void SetToHighQuality()
        {
            SearchSizes.SelectedIndex = 3;
        }

		/// <summary>
		/// Gets or sets a flag indicating if a search
		/// is in progress.
		/// </summary>
		public bool IsInProgress {
			get { return isInProgress; }
			set {
				isInProgress = value;
				GoButton.IsWaiting = value;
			}
		}

		/// <summary>
		/// Puts the specified text into the search box and executes a search.
		/// </summary>
		/// <param name="text"></param>
		public void SearchForImage(string text) {
			// Null is ignored, and repeating the text already in the box does not search again.
			if (text != null && SearchBox.Text != text) {
				SearchBox.Text = text;
				SearchBox.SelectAll();
				DoSearch();
			}
		}

		/// <summary>
		/// Executes the search.
		/// </summary>
		private void DoSearch() {
			if (SearchBox.Text.Length == 0) return;
			// A new search replaces a running one by first aborting the page-protected workers.
			if (this.IsInProgress) {
				WordwallApp.AbortWorkers(ThreadProtectionEnum.Page);
				this.IsInProgress = false;
			}
			// Text and size are copied into fields so that the worker thread reads these values
			// rather than the controls.
			searchText = SearchBox.Text;
			searchSize = (MILATOR.Wordwall.Application.YQL.ImageSizeEnum) SearchSizes.SelectedIndex;
			ThreadManager tm = new ThreadManager(ThreadEnum.SingleWorker, 0, 1, ThreadProtectionEnum.Page);
			this.IsInProgress = true;

			tm.Execute = delegate(Object s2, ThreadEventArgs e2) {
				ImageSearchHelper helper = new ImageSearchHelper();
				// The abort flag is checked only once, before the request starts.
				if (tm.IsAborted) return;
					List<ImageResult> results = helper.DoSearch(searchText, searchSize, 0);
					// Null results mean the search failed: the busy state is reset on the main
					// thread and, when a readable error exists, the user is warned and the
					// detailed error is reported.
					if (results == null) {
						ThreadManager.DispatchToMain(delegate { this.IsInProgress = false; }, DispatcherPriority.Normal);
						if (ImageSearchHelper.ReadableError != null) {
							WordwallApp.ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageConnectionErrorHeading, ImageSearchHelper.ReadableError, MessageEnum.Warning, false, ImageSearchHelper.DetailedError != null, "bad-image");
							ServiceManager.RequestReportError(ImageSearchHelper.DetailedError);
						}
						return;
					}
					// The collection is bound to the UI, so it is cleared and refilled through a
					// DispatchToMain manager.
					ThreadManager tm2 = new ThreadManager(ThreadEnum.DispatchToMain, 0, 1, ThreadProtectionEnum.Page);
					tm2.Execute = delegate(Object s3, ThreadEventArgs e3) {
						WordwallApp.SearchResources.Clear();
						ImageResource ir;
						foreach (ImageResult result in results) {
							ir = new ImageResource(new Uri(result.ThumbUrl), new Uri(result.Url), result.Width, result.Height);
							WordwallApp.SearchResources.Add(ir);
						}
						// Scrolls the first result into view so that the new list starts from its
						// top.
						if (WordwallApp.SearchResources.Count != 0) {
							this.ResourceList.Part_Listbox.ScrollIntoView(WordwallApp.SearchResources[0]);
						}
						this.IsInProgress = false;
					};
					tm2.Start(ThreadPriority.Normal);
			};
			tm.Start(ThreadPriority.Normal);
		}

		private void OnSearchBoxPreviewKeyDown(object sender, KeyEventArgs e) {
			if (e.Key == Key.Return) {
				// Marking Return as handled stops later handlers from processing the key once the
				// search has started.
				e.Handled = true;
				DoSearch();
			}
		}
	}

	/// <summary>
	/// Class defining a ImageEventArgs as
	/// result of selecting an image in
	/// the ImageViewer.
	/// </summary>
	public class InsertEventArgs : EventArgs
	{
		public InsertEventArgs(ImageResource imageHolder) {
			this.ObjectToInsert = imageHolder;
		}

		/// <summary>
		/// Set only by the constructor.
		/// </summary>
		public object ObjectToInsert {
			get;
			private set;
		}
	}
}
