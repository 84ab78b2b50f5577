using System;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.View.Edit.Controls.Tabs;
using MILATOR.Wordwall.Application.Documents;

namespace MILATOR.Wordwall.View.Edit.Document.EnterContent
{
	public partial class ContentImportBox : UserControl
	{
		#region Constructors

		/// <summary>
		/// Create a ContentImportBox
		/// </summary>
		public ContentImportBox()
		{
			InitializeComponent();
			// Bind the resource list box to the resource list
			ResourceList.ItemsSource = DocumentManager.ImportResources;

			// The starting state is set here because the handler below runs only when the
			// collection changes.
			ResourceList.Visibility = DocumentManager.ImportResources.Count == 0 ? Visibility.Hidden : Visibility.Visible;
			EmptyText.Visibility = DocumentManager.ImportResources.Count == 0 ? Visibility.Visible : Visibility.Hidden;

			// The tab is updated on Loaded, not in the constructor, because Tab goes through the
			// current document's ContentPage, which the constructor may not be able to reach yet.
			Loaded += delegate(object s, RoutedEventArgs e)
			{
				// update the side tab display
				Tab.TagLine = DocumentManager.ImportResources.Count == 0 ? string.Empty : DocumentManager.ImportResources.Count.ToString();
			};

			// Enable and disable the Clear button depending on whether we have stuff to clear or not
			Clear.IsEnabled = DocumentManager.ImportResources.Count > 0;

			// This handler is attached to a shared static collection and is never removed, so it
			// holds a reference to this control.
			DocumentManager.ImportResources.CollectionChanged += delegate(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
			{
				if (DocumentManager.ImportResources.Count == 0)
				{
					// Clearing the tag line with an empty string keeps the side tab from showing a
					// count of 0.
					Tab.TagLine = string.Empty;
					ResourceList.Visibility = Visibility.Hidden;
					EmptyText.Visibility = Visibility.Visible;
					Clear.IsEnabled = false;
					return;
				}
				Tab.TagLine = DocumentManager.ImportResources.Count.ToString();
				ResourceList.Visibility = Visibility.Visible;
				EmptyText.Visibility = Visibility.Hidden;
				Clear.IsEnabled = true;
			};

			Import.Click += delegate(object sender, RoutedEventArgs e)
			{
				DocumentManager.OnFileImport();
			};

			Clear.Click += delegate(object sender, RoutedEventArgs e)
			{
				// Get rid of everything that was on the import box

				DocumentManager.ImportResources.Clear();
				// A collection and finalizer pass is forced straight after clearing so memory held
				// by the removed imports is freed now.
				GC.Collect();
				GC.WaitForPendingFinalizers();
			};
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Gets the side tab
		/// </summary>
		protected SideTab Tab
		{
			get
			{
				// This is worked out on every access from the current tab's ContentPage, so the
				// tab changes when the current tab changes.
				ContentPage page = DocumentManager.TheDocument.CurrentTab.GetPage<ContentPage>();
				return page.SideTabs.Tab2;
			}
		}

		#endregion
	}
}
