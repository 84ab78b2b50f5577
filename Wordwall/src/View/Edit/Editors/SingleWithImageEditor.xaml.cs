/*
 * Edits a list of items laid over a background image and can show them as pins on that image. The
 * caller sets the private-get properties before Initialize, which builds the list editor, wires
 * the add and paste buttons and, when EnablePins is set, adds two check buttons that show or hide
 * the pins. IsAddAllowed and the add button follow the rule that Items may not reach MaxItemCount.
 * RetreiveData writes the image back to ImageItem and drops each item's sub-items whenever pins
 * are off.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.View.Edit.Editors
{
	/// <summary>
	/// Interaction logic for SingleWithImageEditor.xaml
	/// </summary>
	public partial class SingleWithImageEditor : ContentEditor, ISingleWithImageEditor
	{
		public ObservableList<Item> Items { private get; set; }
		public int MaxItemCount { private get; set; }
		public string AddItemLabel { private get; set; }
		public EntryModeEnum EntryMode { private get; set; }

		public Item ImageItem { private get; set; }
		public string ImageTitle { private get; set; }
		public string ItemsTitle { private get; set; }

		public IndexEnum IndexType { private get; set; }

		public bool EnablePins { private get; set; }
		public bool IsAddAllowed
		{
			get { return (bool)GetValue(IsAddAllowedProperty); }
			set { SetValue(IsAddAllowedProperty, value); }
		}

		/// <summary>
		/// Defaults to true and is recomputed on every change of Items.
		/// </summary>
		public static readonly DependencyProperty IsAddAllowedProperty = DependencyProperty.Register("IsAddAllowed", typeof(bool), typeof(SingleWithImageEditor), new FrameworkPropertyMetadata((bool)true));

		public override void Initialize()
		{
			// The exact type must match, so a subclass of SingleWithImageData is also rejected.
			if (this.ContentData.GetType() != typeof(SingleWithImageData))
			{
				throw new ArgumentException();
			}

			this.InitializeComponent();
			this.DataContext = this;

			this.ImageTitleblock.Text = this.ImageTitle;
			this.ListTitleblock.Text = this.ItemsTitle;

			//Initialize items editor
			this.InitializeEditor(new ListEditor(this.ItemsList, this.Items, this.EntryMode));

			this.AddButton.Tag = this.AddItemLabel;

			this.AddButton.Click 		+= ( sender, e ) => this.AddItem(select: true);
			this.PasteButton.Click 		+= ( sender, e ) => this.PasteItems(true);

			// Reads the first item of the content data, so that data must hold at least one item.
			this.BackgroundImage.Image = this.ContentData.Items[0].Image;

			if (this.EnablePins)
			{
				bool hasPins = ((SingleWithImageData)this.ContentData).HasAnyXY;

				this.ImageCheckPanel.Visibility = Visibility.Visible;

				this.UncheckedTextblock      .Text = MILATOR.Wordwall.Localization.Resources.GameLabelNoAnswers;
				this.CheckedTextblock.Text        = MILATOR.Wordwall.Localization.Resources.GameLabelMarkable;

				// The initial state follows the data: any stored XY turns pins on.
				this.Uncheck.IsChecked = !hasPins;
				this.Check  .IsChecked = hasPins;
				this.BackgroundImage.Pins = (hasPins) ? this.Items : null;
				// Switching pins off hides them and clears every item's sub-items at once, without
				// waiting for RetreiveData.
				this.Uncheck.Checked += (s, e) => 
				{
					this.BackgroundImage.Pins = null;

					foreach (Item item in this.Items)
					{
						item.Items.Clear();
					}
				};
				this.Check  .Checked += (s, e) => 
				{
					this.BackgroundImage.Pins = this.Items;
				};
			}

			this.Items.CollectionChanged += (sender, e) => this.IsAddAllowed = this.CanAddItem(0);
			this.UpdateItemLimits();
		}

		public override void UpdatePreview()
		{
			if (this.BackgroundImage.Pins != null)
			{
				// Re-raises the collection change on the pin list so the image redraws its pins;
				// nothing happens while pins are off.
				this.BackgroundImage.Pins.InvokeCollectionChanged();
			}
		}

		public override void UpdateItemLimits()
		{
			this.AddButton.IsEnabled = this.CanAddItem(0);
		}

		public override void RetreiveData()
		{
			base.RetreiveData();

			this.ImageItem.Image = this.BackgroundImage.Image;

			// Pins being null means pins are off, so any sub-items still attached are discarded
			// before the data is used.
			if (this.BackgroundImage.Pins == null)
			{
				foreach (Item item in this.Items)
				{
					item.Items.Clear();
				}
			}
		}

		protected override void UpdatePasteItemsButtons(bool clear)
		{
			// Passing clear hides the button even when the clipboard holds items.
			if (Application.Clipboard.ClipboardManager.IsItemsAvailable && !clear)
			{
				if (Application.Clipboard.ClipboardManager.ItemCount == 1)
				{
					this.PasteButton.Tag = MILATOR.Wordwall.Localization.Resources.ContentItemPaste;
				}
				else
				{
					// The count replaces the {0} placeholder, so three clipboard items give the
					// plural label with 3 in it.
					this.PasteButton.Tag = MILATOR.Wordwall.Localization.Resources.ContentItemsPaste.Replace("{0}", Application.Clipboard.ClipboardManager.ItemCount.ToString());
				}

				this.PasteButton.Visibility = Visibility.Visible;
			}
			else
			{
				this.PasteButton.Visibility = Visibility.Collapsed;
			}
		}

		protected override bool CanAddItem(ListEditor listEditor)
		{
			// With MaxItemCount 5, four items allow an add and five do not.
			return this.Items.Count < this.MaxItemCount;
		}

		protected override void AddItem(ListEditor listEditor = null, bool select = true)
		{
			if (listEditor == null) listEditor = this.listEditors[0];
			if (!this.CanAddItem(listEditor)) return;

			// Current edits are saved and a history step recorded before the list changes, so an
			// undo returns to the state before the add.
			this.RetreiveData();
			this.ContentData.DoHistory();

			Item item = new Item();
			// The index is taken before Add, so the new item gets the next zero-based position;
			// with three items it gets 3.
			item.Index = this.Items.Count;

			this.Items.Add(item);
			this.SafeSetRenderer(item, true);

			if (select)
			{
				this.SetSelection(this.Items, item);
				this.ItemsScroller.ScrollToBottom();

				Application.Documents.DocumentManager.TheDocument.UpdateAchievements();
			}

			this.UpdateItemLimits();
		}

		public override System.Collections.Generic.List<IImageDropTarget> GetImageDropTargets()
		{
			// The background image is added after the base targets, so images can also be dropped
			// onto it.
			var t = base.GetImageDropTargets();

			t.Add(this.BackgroundImage);

			return t;
		}
	}
}
