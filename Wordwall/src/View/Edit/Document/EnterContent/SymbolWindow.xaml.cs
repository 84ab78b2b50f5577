/*
 * Builds a catalogue of character pages once per process from an embedded XML resource, then shows
 * it in a dialog where picking a symbol closes the window and exposes that symbol. A page element
 * whose name repeats an earlier one becomes a subpage of that earlier page, so one listed page can
 * span several ranges. Each character is added to every loaded page whose ranges contain it, the
 * CJK block is added with empty names, and pages left without symbols are dropped. The last chosen
 * page is kept in a static field so the next window opens on it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using MILATOR.Wordwall.Application;

namespace MILATOR.Wordwall.View.Edit.Document.EnterContent
{
	public class Symbol
	{
		public Symbol()
		{
		}

		public Symbol(char value, string name)
		{
			Value = value;
			Name = name;
		}

		public char Value { get; set; }

		public string Name { get; set; }
	}

	public class SymbolPage
	{
		public SymbolPage(char start, char end, string name)
		{
			Name = name;
			Symbols = new List<Symbol>();
			Start = start;
			End = end;
		}

		/// <summary>
		/// Ranges are inclusive at both ends; the page's own range is checked first, then each
		/// subpage in turn, recursively.
		/// </summary>
		public bool IsOnPage(char value)
		{
			if (value >= Start && value <= End)
				return true;

			if (Subpages == null)
				return false;

			foreach (SymbolPage page in Subpages)
			{
				if (page.IsOnPage(value))
					return true;
			}
			return false;
		}

		public override string ToString()
		{
			return Name;
		}
		
		public List<SymbolPage> Subpages { get; set; }

		public List<Symbol> Symbols { get; set; }

		public char Start { get; set; }

		public char End { get; set; }

		public string Name { get; set; }
	}

	/// <summary>
	/// Interaction logic for SymbolWindow.xaml
	/// </summary>
	public partial class SymbolWindow : Window
	{
		private static List<SymbolPage> symbolPages = new List<SymbolPage>();
		
		static SymbolWindow()
		{
			System.Uri uri = new System.Uri("pack://application:,,,/Wordwall;component/symbols.xml");
			System.Windows.Resources.StreamResourceInfo sr = System.Windows.Application.GetResourceStream(uri);
			using (XmlReader reader = System.Xml.XmlReader.Create(sr.Stream))
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						switch (reader.Name)
						{
							// A char is only placed on pages already read, so page elements must
							// come before the chars they cover.
							case "page":
								LoadPage(reader.GetAttribute("name"), ParseChar(reader.GetAttribute("start")), ParseChar(reader.GetAttribute("end")));
								break;
							case "char":
								LoadChar(reader.GetAttribute("name"), ParseChar(reader.GetAttribute("value")));
								break;
						}
					}
				}
			}
			sr.Stream.Close();

			// Unicode: CJK unified ideographs
			for (char c = (char)0x4E00; c <= 0x9FFF; c++)
				LoadChar(string.Empty, c);

			// Decrementing i after RemoveAt stops the page that shifts into slot i from being
			// skipped.
			for (int i = 0; i < symbolPages.Count; i++)
			{
				SymbolPage page = symbolPages[i];
				if (page.Symbols.Count == 0)
				{
					symbolPages.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// "#41" is read as hex and "65" as decimal, both giving 'A'; a missing or blank attribute
		/// gives '\0'.
		/// </summary>
		private static char ParseChar(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return '\0';

			if (text[0] == '#')
				return (char)System.Convert.ToInt32(text.Substring(1), 16);

			return (char)System.Convert.ToInt32(text);
		}

		/// <summary>
		/// A character inside several pages' ranges is added to each of them.
		/// </summary>
		private static void LoadChar(string name, char value)
		{
			foreach (SymbolPage page in symbolPages)
			{
				if (page.IsOnPage(value))
					page.Symbols.Add(new Symbol(value, name));
			}
		}

		private static void LoadPage(string name, char start, char end)
		{
			SymbolPage newPage = new SymbolPage(start, end, name);
			foreach (SymbolPage page in symbolPages)
			{
				// The new range is nested under the existing page rather than listed; its own
				// Symbols list stays empty, since LoadChar only walks top-level pages.
				if (page.Name == name)
				{
					if (page.Subpages == null)
						page.Subpages = new List<SymbolPage>();
					page.Subpages.Add(newPage);
					return;
				}
			}
			symbolPages.Add(newPage);
		}

		public SymbolWindow()
		{
			InitializeComponent();

			BackgroundButton.Click += delegate { DialogResult = false; Close(); };
			CloseButton.Click += delegate { DialogResult = false; Close(); };
			
			// The first window opens on the first remaining page, so at least one page must keep
			// symbols.
			if (symbolPage == null)
				symbolPage = symbolPages[0];
			PageList.ItemsSource = symbolPages;
			PageList.SelectedItem = symbolPage;
			SymbolList.ItemsSource = symbolPage.Symbols;

			PageList.SelectionChanged += delegate {
				symbolPage = PageList.SelectedItem as SymbolPage;
				if (symbolPage != null)
					SymbolList.ItemsSource = symbolPage.Symbols;
			};

			// Any selection ends the dialog with DialogResult true; callers read Symbol
			// afterwards.
			SymbolList.SelectionChanged += delegate {
				this.Symbol = SymbolList.SelectedItem as Symbol;
				DialogResult = true;
				Close();
			};

			// Attach to MainWindow
			WordwallApp.AttachOwner(this);
		}

		public Symbol Symbol { get; private set; }

		private static SymbolPage symbolPage;

		/// <summary>
		/// For 'A' this shows "U+41: " plus the name; the hex code has no zero padding.
		/// </summary>
		private void OnItemMouseEnter(object sender, RoutedEventArgs e)
		{
			Symbol symbol = (sender as FrameworkElement).DataContext as Symbol;
			if (symbol != null)
				Description.Text = "U+" + string.Format("{0:X}", (int)symbol.Value) + ": " + symbol.Name;
		}
	}
}
