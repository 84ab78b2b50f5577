/*
 * Shows the editor's row of stage buttons and keeps each button's checked, enabled, highlighted
 * and number state in step with the current stage and the furthest stage reached. A click goes
 * through MoveToStage. It switches the stage at once and then raises StageClicked, so a listener
 * can refuse the move by setting IsBlocked, and the old stage is then restored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.View.Edit.Controls.Stages;

namespace MILATOR.Wordwall.View.Edit.Main
{
	public class MainStageEventArgs : EventArgs
	{
		public MainStageEventArgs(MainStageEnum stage)
		{
			Stage     = stage;
			IsBlocked = false;
		}

		public MainStageEnum Stage { get; private set; }

		/// <summary>
		/// A StageClicked handler sets this to refuse the move, and MoveToStage then puts back the
		/// stage that was current before the click.
		/// </summary>
		public bool IsBlocked { get; set; }
	}

	public partial class MainStageControl : UserControl
	{
		MainStageEnum currentStage;

		/// <summary>
		/// Running counter for the numbers shown on visible buttons, reset to 1 at the start of
		/// each full refresh.
		/// </summary>
		int updateNumber;

		public MainStageControl()
		{
			InitializeComponent();

			TemplateStageButton.Click += (sender, e) => MoveToStage(MainStageEnum.Template);
			ContentStageButton.Click  += (sender, e) => MoveToStage(MainStageEnum.Content);
			GameStageButton.Click     += (sender, e) => MoveToStage(MainStageEnum.Game);
			WordpadStageButton.Click  += (sender, e) => MoveToStage(MainStageEnum.Wordpad);
			WebStageButton.Click      += (sender, e) => MoveToStage(MainStageEnum.Webgame);
			PlayStageButton.Click     += (sender, e) => MoveToStage(MainStageEnum.Play);
			ReviewStageButton.Click   += (sender, e) => MoveToStage(MainStageEnum.Review);

			// FurthestStage is set first because the CurrentStage setter refreshes the buttons,
			// and that refresh reads FurthestStage.
			FurthestStage = MainStageEnum.Template;
			CurrentStage  = MainStageEnum.Template;
		}

		public event MainStageEventHandler StageClicked;

		void UpdateButtonStates(StageButton stageButton, MainStageEnum stageEnum)
		{
			stageButton.IsFurthestStage = FurthestStage == stageEnum;
			// Enabling compares enum values, so it relies on the stages being declared in button
			// order; every stage up to the furthest one can be clicked.
			stageButton.IsEnabled       = FurthestStage  >= stageEnum;
			stageButton.IsChecked       = CurrentStage   == stageEnum;

			// Only visible buttons take a number, so a hidden stage leaves no gap: with Wordpad
			// hidden, Template to Review are numbered 1 to 6.
			if (stageButton.Visibility == Visibility.Visible)
				stageButton.Number = updateNumber++;
		}

		public bool IsWebgameStageSkipped
		{
			get { return WebStageButton.IsSkipped; }
			set { WebStageButton.IsSkipped = value; }
		}

		public bool IsWordpadStageSkipped
		{
			get { return WordpadStageButton.IsSkipped; }
			set { WordpadStageButton.IsSkipped = value; }
		}

		public bool IsWebgameStageVisible
		{
			get { return WebStageButton.Visibility == Visibility.Visible; }

			set
			{
				// Switching the column to Auto lets it shrink away when the button is collapsed,
				// while visible columns share the width equally.
				LayoutRoot.ColumnDefinitions[4].Width = value ? new GridLength(1.0, GridUnitType.Star) : GridLength.Auto;
				WebStageButton.Visibility             = value ? Visibility.Visible : Visibility.Collapsed;

				UpdateButtonStates();
			}
		}

		public bool IsWordpadStageVisible
		{
			get { return WordpadStageButton.Visibility == Visibility.Visible; }

			set
			{
				LayoutRoot.ColumnDefinitions[3].Width = value ? new GridLength(1.0, GridUnitType.Star) : GridLength.Auto;
				WordpadStageButton.Visibility         = value ? Visibility.Visible : Visibility.Collapsed;

				UpdateButtonStates();
			}
		}

		public MainStageEnum CurrentStage
		{
			get { return currentStage; }

			set
			{
				currentStage = value;
				UpdateButtonStates();
			}
		}

		/// <summary>
		/// Setting this alone does not refresh the buttons, so it shows on the next stage or
		/// visibility change.
		/// </summary>
		public MainStageEnum FurthestStage { get; set; }

		void UpdateButtonStates()
		{
			updateNumber = 1;

			UpdateButtonStates(TemplateStageButton, MainStageEnum.Template);
			UpdateButtonStates(ContentStageButton,  MainStageEnum.Content);
			UpdateButtonStates(GameStageButton,     MainStageEnum.Game);
			UpdateButtonStates(WordpadStageButton,  MainStageEnum.Wordpad);
			UpdateButtonStates(WebStageButton,      MainStageEnum.Webgame);
			UpdateButtonStates(PlayStageButton,     MainStageEnum.Play);
			UpdateButtonStates(ReviewStageButton,   MainStageEnum.Review);
		}

		void MoveToStage(MainStageEnum newStage)
		{
			if (newStage == CurrentStage)
				return;

			MainStageEnum   original = CurrentStage;
			// The stage is switched before the event, so the buttons already show it while
			// handlers run.
			CurrentStage             = newStage;
			MainStageEventArgs e     = new MainStageEventArgs(CurrentStage);

			// With no subscriber the move counts as blocked, so the control never changes stage on
			// its own.
			if (StageClicked != null)	StageClicked(this, e);
			else                    	e.IsBlocked = true;

			if (e.IsBlocked)
				CurrentStage = original;
		}
	}
}
