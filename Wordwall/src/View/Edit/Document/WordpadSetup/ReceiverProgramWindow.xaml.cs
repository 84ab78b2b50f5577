/*
 * A draggable dialog that tells the user the receiver firmware will go from the detected version
 * to the resource version, and on OK starts programming through WordpadManager. Progress reports
 * update a progress bar by way of the main thread. The dialog closes with a true result once
 * progress reaches the total, and with false from the template's close button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MILATOR.Response.Wordpad.Interface.Firmware;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.View.Edit.Document.WordpadSetup
{
	/// <summary>
	/// Interaction logic for ReceiverProgramWindow.xaml
	/// </summary>
	public partial class ReceiverProgramWindow : Window
	{
		private int programReceiverProgress;
		private int programReceiverTotal;

		public ReceiverProgramWindow()
		{
			InitializeComponent();

			this.MouseDown += delegate(object sender, MouseButtonEventArgs e)
			{
				if (e.LeftButton == MouseButtonState.Pressed)
				{
					this.DragMove();
				}
			};

			// Initialize is called before the detected and resource versions are read for the
			// message below.
			ProgramHelper.Initialize();

			string text = "This process will upgrade the firmware from version {0} to version {1}.\r\n\r\n" +
				"Ensure the USB receiver is securely inserted and then press OK to start.  Do not remove the receiver during this process.";
			// {0} becomes the detected receiver version and {1} the resource version, each turned
			// into text by ProgramHelper.ConvertVersionToText.
			MessageBlock.Text = text
				.Replace("{0}", ProgramHelper.ConvertVersionToText(ProgramHelper.ReceiverDetectedVersion))
				.Replace("{1}", ProgramHelper.ConvertVersionToText(ProgramHelper.ReceiverResourceVersion));

			WordwallApp.AttachOwner(this);

			OkButton.Click += delegate(object s, RoutedEventArgs e)
			{
				OnOkClick();
			};
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			Button closeButton = this.GetTemplateChild("Part_CloseButton") as Button;
			if (closeButton != null)
			{
				closeButton.Click += delegate(object sender, RoutedEventArgs e)
				{
					// A false result marks the dialog as cancelled, as opposed to the true set on
					// completion.
					this.DialogResult = false;
					this.Close();
				};
			}
		}

		// Event handlers

		private void OnOkClick()
		{
			// Disabling OK stops a second click from starting programming again and adding a
			// second progress handler.
			OkButton.IsEnabled = false;

			// The handler is attached before StartProgramReceiver so that early progress reports
			// are not missed.
			WordpadManager.ProgramReceiverProgress += delegate(object s, ProgressEventArgs e)
			{
				OnProgramReceiverProgress(e.Progress, e.Total);
			};

			WordpadManager.StartProgramReceiver();
		}

		private void OnProgramReceiverProgress(int progress, int total)
		{
			programReceiverProgress = progress;
			programReceiverTotal = total;

			// The dispatched delegate reads the fields when it runs, so if several reports queue
			// up, it shows the newest one.
			ThreadManager.DispatchToMain(delegate()
			{
				Progress.Value = programReceiverProgress;
				Progress.Maximum = programReceiverTotal;

				// For example, 100 of 100 closes with true. The IsVisible check keeps a repeated
				// final report from setting DialogResult on a window that has already closed.
				if (Progress.Value == Progress.Maximum && this.IsVisible)
				{
					this.DialogResult = true;
					Close();
				}
			});
		}
	}
}
