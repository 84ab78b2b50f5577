/*
 * Builds the results table once, at construction. Row 0 is the header row, and each player takes
 * the next row down. Column 0 holds the place number, column 1 the name, and up to four further
 * columns hold one heading and each player's value under it. A mouse-up anywhere on the overlay
 * hides it and marks the event handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.View.Play.Overlays
{
	/// <summary>
	/// Shows the players' results as a table, in the order given (best first): place, name, and
	/// one column per heading. A tap, click or key closes it.
	/// </summary>
	public partial class LeaderboardOverlay : OverlayControl
	{
		private const int maxResultColumns = 4;

		public LeaderboardOverlay(LeaderboardResults results)
		{
			InitializeComponent();

			// Headings past four are dropped because each result carries only four values, and
			// null headings give a place-and-name table; for example, 6 headings give 4 result
			// columns and 6 grid columns.
			int resultColumns = results.Headings == null ? 0 : Math.Min(results.Headings.Length, maxResultColumns);

			for (int column = 0; column < resultColumns + 2; column++)
			{
				ResultsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			}

			// The header row has no cells in the place and name columns.
			ResultsGrid.RowDefinitions.Add(new RowDefinition());
			for (int column = 0; column < resultColumns; column++)
			{
				AddCell(0, column + 2, results.Headings[column], FontWeights.Bold);
			}

			if (results.PlayerResults != null)
			{
				for (int i = 0; i < results.PlayerResults.Count; i++)
				{
					LeaderboardResult result = results.PlayerResults[i];
					// Indexed by column, which stays below four, so the lookup is always in range.
					string[] values = { result.Result1, result.Result2, result.Result3, result.Result4 };
					int row = i + 1;

					ResultsGrid.RowDefinitions.Add(new RowDefinition());
					// The place is the player's 1-based position in the given list, not a rank
					// worked out here, so equal scores still get different places.
					AddCell(row, 0, (i + 1).ToString(), FontWeights.Bold);
					AddCell(row, 1, result.Name, FontWeights.Normal);
					for (int column = 0; column < resultColumns; column++)
					{
						AddCell(row, column + 2, values[column], FontWeights.Normal);
					}
				}
			}

			MouseUp += (sender, e) =>
			{
				Hide(true);
				// Handled keeps the mouse-up from travelling further up the element tree.
				e.Handled = true;
			};
		}

		private void AddCell(int row, int column, string text, FontWeight weight)
		{
			var textBlock = new TextBlock { Text = text, FontWeight = weight, Margin = new Thickness(12, 4, 12, 4) };
			Grid.SetRow(textBlock, row);
			Grid.SetColumn(textBlock, column);
			ResultsGrid.Children.Add(textBlock);
		}
	}
}
