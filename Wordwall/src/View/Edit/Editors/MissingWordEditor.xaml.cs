/*
 * Edits the single sentence of a solo-with-markup content item and refreshes its game preview
 * after typing. Each text change copies the sentence into SoloItem and either reuses a running
 * ThreadManager or starts a new one whose Completed event rebuilds the preview. RetreiveData
 * copies the text once more and stops that manager. The list-editing overrides are empty or refuse
 * additions, because this editor has no item list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.ContentDatas;
using System.Threading;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.View.Edit.Controls;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Threading;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.View.Edit.Document.ChooseGame;

namespace MILATOR.Wordwall.View.Edit.Editors
{
	/// <summary>
	/// Interaction logic for MissingWordEditor.xaml
	/// </summary>
	public partial class MissingWordEditor : ContentEditor, IMissingWordEditor
	{
		/// <summary>
		/// Set by the caller before Initialize, which binds the sentence box to it.
		/// </summary>
		public Item SoloItem { private get; set; }

		private int                      lastCounter = 0;
		/// <summary>
		/// Created on the first edit and replaced only when the current one can no longer be
		/// reused.
		/// </summary>
		private MILATOR.Wordwall.View.Toolbox.Threading.ThreadManager       tm ;

		public override void Initialize()
		{
			// Any other content data type is rejected before the visual tree is built.
			if (!(this.ContentData is SoloWithMarkupData))
			{
				throw new InvalidOperationException();
			}

			this.InitializeComponent();
			this.DataContext = this;

			this.InitializeEditor();

			this.SentenceTextBox.DataContext = this.SoloItem;

			this.UpdateItemLimits();
		}

		private void OnSentenceChanged(object sender, RoutedEventArgs e)
		{
			SoloItem.Text = SentenceTextBox.Text;

			// While the manager is alive, not aborted and its Index is below 4 (the same 4 given
			// to its constructor), its Index is reset to 0 instead of starting another manager.
			if (tm != null && tm.Index < 4 && !tm.IsAborted)
			{
				tm.Index = 0;
			}
			else
			{
				tm = new MILATOR.Wordwall.View.Toolbox.Threading.ThreadManager(ThreadEnum.SingleWorker, 500, 4, ThreadProtectionEnum.Page);
				tm.Completed += (s2, e2) => this.UpdatePreview();
				tm.Start(ThreadPriority.Normal);
			}
		}

		public override void EnsureDataNotBlank()
		{
		}

		/// <summary>
		/// Copies the sentence once more in case no change event has run since the last edit, then
		/// stops any pending preview work.
		/// </summary>
		public override void RetreiveData()
		{
			EnsureDataNotBlank();

			SoloItem.Text = SentenceTextBox.Text;
			
			if (tm != null) tm.Stop();
		}

		public override void UpdateItemLimits() 
		{
		}

		protected override void UpdatePasteItemsButtons(bool clear) 
		{
		}

		protected override bool CanAddItem(ListEditor listEditor)
		{
			return false;
		}

		protected override void AddItem(ListEditor listEditor = null, bool select = true)
		{
		}

		public override void UpdatePreview()
		{
			// Rebuilds the preview from the whole content data rather than only from the sentence.
			this.GamePreview.Start(WordwallGame.CreateMissingWordPreview(this.ContentData), PreviewModeEnum.EnterContent);
		}

		public override void StopPreview()
		{
			this.GamePreview.Stop();
		}
	}
}
