/*
 * Runs the formatting toolbar for entering content into a rich subitem box, bound to one box at a
 * time. Bold, superscript, subscript and symbol tools work only while the bound box's entry mode
 * allows rich tools. The Text, Equation and Numerical renderer buttons are enabled by the allowed
 * entry modes. A renderer click updates the checked state here and then tells the editor, while
 * Swap and equation help go to the editor and the help page. Picked symbols go into a static
 * most-recent-first list shown on up to five recent buttons.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.View.Toolbox.Document;

namespace MILATOR.Wordwall.View.Edit.Document.EnterContent
	{
	public partial class ContentTools : UserControl
		{
		/// <summary>
		/// Caps recentChars and matches the five recent buttons.
		/// </summary>
		private const int maxRecentChars = 5;

		/// <summary>
		/// Box the tools act on; null while no box that allows rich tools is bound.
		/// </summary>
		private RichSubitemBox boundTextBox;

		public static ContentTools ActiveTools
			{
			get;
			set;
			}

			public ContentTools()
		    {
		        this.InitializeComponent();

				// Each new instance replaces the previous one here.
				ActiveTools = this;
		        // Passing null matches the initial null field, so the reset path runs and every
		        // tool starts disabled.
		        this.UnbindTextBox(null);
				// Unknown leaves all three renderer buttons unchecked and disables the text tool
				// groups.
				this.UpdateRenderer(RendererEnum.Unknown);
				if (WordwallApp.IsEnglish)
					{
					this.Sub.ToolTip = "Subscript";
					this.Super.ToolTip = "Superscript";
					this.Bold.ToolTip = "Bold";
					this.Equation.ToolTip = "Equation";
					this.Number.ToolTip = "Numerical";
					this.Standard.ToolTip = "Text";
					this.Symbol.ToolTip = "Symbols and special characters";
					}

				this.Super.Click += (sender, e) =>
					{
					if (this.boundTextBox != null)
						this.boundTextBox.TextBox.ToggleSelectionSuperscript();
					};

				this.Sub.Click += (sender, e) =>
					{
					if (this.boundTextBox != null)
						this.boundTextBox.TextBox.ToggleSelectionSubscript();
					};
                    
                this.Swap.Click += (sender, e) =>
                    {
                    if (WordwallApp.TheEditor != null)
					    WordwallApp.TheEditor.OnEditSwap();
                    };


				this.Symbol.Click += (sender, e) =>
					{
					if (this.boundTextBox != null)
						{
						var symbolWindow = new SymbolWindow();
						symbolWindow.ShowDialog();
						// The bound box is checked again because it can change while the modal
						// dialog runs.
						if ((symbolWindow.DialogResult == true) && (this.boundTextBox != null))
							{
							var symbol = symbolWindow.Symbol.Value;
							this.boundTextBox.InsertChar(symbol);
							// Remove then Insert(0) moves a repeated symbol to the front instead
							// of duplicating it, so [a,b,c] with b picked gives [b,a,c]. A sixth
							// distinct symbol pushes the entry at index 5 out.
							recentChars.Remove(symbol);
							recentChars.Insert(0, symbol);
							if (recentChars.Count > maxRecentChars)
								recentChars.RemoveAt(maxRecentChars);
							this.UpdateRecentButtons();
							}
						}
					};

				// Each recent button inserts the symbol at its own index, but only if the list is
				// long enough.
				this.RecentButton1.Click += (s, e) =>
					{
					if ((this.boundTextBox != null) && (recentChars.Count > 0))
						this.boundTextBox.InsertChar(recentChars[0]);
					};

				this.RecentButton2.Click += (s, e) =>
					{
					if ((this.boundTextBox != null) && (recentChars.Count > 1))
						this.boundTextBox.InsertChar(recentChars[1]);
					};

				this.RecentButton3.Click += (s, e) =>
					{
					if ((this.boundTextBox != null) && (recentChars.Count > 2))
						this.boundTextBox.InsertChar(recentChars[2]);
					};

				this.RecentButton4.Click += (s, e) =>
					{
					if ((this.boundTextBox != null) && (recentChars.Count > 3))
						this.boundTextBox.InsertChar(recentChars[3]);
					};

				this.RecentButton5.Click += (s, e) =>
					{
					if ((this.boundTextBox != null) && (recentChars.Count > 4))
						this.boundTextBox.InsertChar(recentChars[4]);
					};

				this.EquationHelp.Click += (sender, e) =>
					{
					WordwallApp.GoToHelp("equation", WordwallApp.HelpUrlEnum.Locale);
					};

				this.Standard.Click += (sender, e) =>
					{
					this.OnRendererChanged(RendererEnum.Text);
					};

				this.Equation.Click += (sender, e) =>
					{
					this.OnRendererChanged(RendererEnum.Equation);
					};

				this.Number.Click += (sender, e) =>
					{
					this.OnRendererChanged(RendererEnum.Integer);
					};

				// Standard is shown checked here, while Renderer stays Unknown from the call
				// above.
				this.Equation.IsChecked = false;
				this.Number.IsChecked = false;
				this.Standard.IsChecked = true;

                this.UpdateButtons();
		        }

			public RendererEnum Renderer
				{
				get;
				private set;
				}

			/// <summary>
			/// Static, so every instance shares it and it outlives any single toolbar. The buttons
			/// are refreshed only after a symbol is picked from the dialog.
			/// </summary>
			private static List<char> recentChars = new List<char>();

			/// <summary>
			/// Button i shows entry i-1 when the list has at least i entries, and the rest are
			/// collapsed. With 2 symbols, buttons 1 and 2 show and buttons 3 to 5 collapse.
			/// </summary>
			void UpdateRecentButtons()
				{
				if (recentChars.Count > 0)
					{
					this.RecentButton1.Visibility = Visibility.Visible;
					this.RecentText1.Text = recentChars[0].ToString();
					}
				else
					this.RecentButton1.Visibility = Visibility.Collapsed;

				if (recentChars.Count > 1)
					{
					this.RecentButton2.Visibility = Visibility.Visible;
					this.RecentText2.Text = recentChars[1].ToString();
					}
				else
					this.RecentButton2.Visibility = Visibility.Collapsed;

				if (recentChars.Count > 2)
					{
					this.RecentButton3.Visibility = Visibility.Visible;
					this.RecentText3.Text = recentChars[2].ToString();
					}
				else
					this.RecentButton3.Visibility = Visibility.Collapsed;

				if (recentChars.Count > 3)
					{
					this.RecentButton4.Visibility = Visibility.Visible;
					this.RecentText4.Text = recentChars[3].ToString();
					}
				else
					this.RecentButton4.Visibility = Visibility.Collapsed;

				if (recentChars.Count > 4)
					{
					this.RecentButton5.Visibility = Visibility.Visible;
					this.RecentText5.Text = recentChars[4].ToString();
					}
				else
					this.RecentButton5.Visibility = Visibility.Collapsed;
				}

			void OnRendererChanged(RendererEnum renderer)
				{
				this.UpdateRenderer(renderer);
				// The editor is told only after the local state is updated, and only if one
				// exists.
				if ((WordwallApp.TheEditor != null) && (WordwallApp.TheEditor != null))
					WordwallApp.TheEditor.OnEditChangeRenderer(renderer);
				}

			/// <summary>
			/// At most one renderer button ends up checked, and Unknown leaves none checked. The
			/// standard and recent tool groups are enabled only for Text, and equation help shows
			/// only for Equation. The editor is not notified.
			/// </summary>
			public void UpdateRenderer(RendererEnum renderer)
				{
				this.Renderer = renderer;
				this.Number.IsChecked = renderer == RendererEnum.Integer;
				this.Equation.IsChecked = renderer == RendererEnum.Equation;
				this.Standard.IsChecked = renderer == RendererEnum.Text;
				this.RecentTools.IsEnabled = this.StandardTools.IsEnabled = renderer == RendererEnum.Text;
				this.EquationHelp.Visibility = this.Equation.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
				}

			/// <summary>
			/// Only the currently bound box can unbind, so a late call from a box that has been
			/// replaced does nothing. Null resets the tools only when nothing is bound.
			/// </summary>
			public void UnbindTextBox(RichSubitemBox textBox)
				{
				if (this.boundTextBox != textBox)
					return;

				this.boundTextBox = null;
				this.Bold.IsEnabled = false;
				this.Bold.Command = null;
				this.Bold.CommandTarget = null;
				this.Super.IsEnabled = false;
				this.Super.Command = null;
				this.Super.CommandTarget = null;
				this.Sub.IsEnabled = false;
				this.Sub.Command = null;
				this.Sub.CommandTarget = null;
				this.Symbol.IsEnabled = false;
				this.Symbol.Command = null;
				this.Symbol.CommandTarget = null;
				this.Standard.IsEnabled = false;
				this.Equation.IsEnabled = false;
				this.Number.IsEnabled = false;
				this.EquationHelp.Visibility = Visibility.Collapsed;
				}

			/// <summary>
			/// Null is ignored and keeps the current binding.
			/// </summary>
			public void BindTextBox(RichSubitemBox contenttextBox)
				{
				if (contenttextBox == null)
					return;

				// Bold gets the standard ToggleBold command aimed at the inner TextBox.
				// Superscript, subscript and symbol act through their click handlers, which use
				// boundTextBox.
				if (EntryModeHelper.IsRichToolsAllowed(contenttextBox.EntryMode))
					{
					this.boundTextBox = contenttextBox;
					this.Bold.IsEnabled = true;
					this.Bold.Command = EditingCommands.ToggleBold;
					this.Bold.CommandTarget = contenttextBox.TextBox;
					this.Super.IsEnabled = true;
					this.Sub.IsEnabled = true;
					this.Symbol.IsEnabled = true;
					}
				else
					{
					// Clearing the field makes the superscript, subscript, symbol and recent
					// handlers do nothing.
					this.boundTextBox = null;
					this.Bold.IsEnabled = false;
					this.Bold.Command = null;
					this.Bold.CommandTarget = null;
					this.Super.IsEnabled = false;
					this.Super.Command = null;
					this.Super.CommandTarget = null;
					this.Sub.IsEnabled = false;
					this.Sub.Command = null;
					this.Sub.CommandTarget = null;
					this.Symbol.IsEnabled = false;
					this.Symbol.Command = null;
					this.Symbol.CommandTarget = null;
					}

				// Renderer buttons follow the entry mode whether or not rich tools are allowed:
				// Standard for text or image, Number for integer or float.
				this.Standard.IsEnabled = EntryModeHelper.IsTextAllowed(contenttextBox.EntryMode) || EntryModeHelper.IsImageAllowed(contenttextBox.EntryMode);
				this.Equation.IsEnabled = EntryModeHelper.IsEquationAllowed(contenttextBox.EntryMode);
				this.Number.IsEnabled = EntryModeHelper.IsIntegerAllowed(contenttextBox.EntryMode) || EntryModeHelper.IsFloatAllowed(contenttextBox.EntryMode);
				// Re-shows equation help if Equation is checked, since UnbindTextBox hides it.
				this.EquationHelp.Visibility = this.Equation.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
				}

			/// <summary>
			/// Swap is visible only when an editor exists and reports swap as enabled, so call this
			/// again whenever that changes.
			/// </summary>
			public void UpdateButtons()
				{
				if (WordwallApp.TheEditor != null)
					this.Swap.Visibility = WordwallApp.TheEditor.IsEnabledEditSwap ? Visibility.Visible : Visibility.Collapsed;
				else
					this.Swap.Visibility = Visibility.Collapsed;
				}
			}
		}
