/*
 * Refreshes the review screen for the active document: Restart is enabled only while the document
 * has a game, the convert and results boxes update, and the results column is laid out by whether
 * the log has entries. Update runs once in the constructor and has to be called again to show
 * later changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;

namespace MILATOR.Wordwall.View.Edit
{
    public partial class ReviewPage : UserControl
    {
        public ReviewPage()
        {
            InitializeComponent();

            RestartButton.Click += delegate { GameManager.Start(); };

            Update();
        }

        public void Update()
        {
            if (DocumentManager.TheDocument.TheGame != null)
            {
                RestartButton.IsEnabled = true;
            }
            else
            {
                RestartButton.IsEnabled = false;
            }

            ConvertBox.Update();
            ResultsBox.Update();

            if (DocumentManager.TheDocument.TheLog == null || DocumentManager.TheDocument.TheLog.IsEmpty)
            {
                ResultsColumn.Width = new GridLength(0.0, GridUnitType.Auto);
                ResultsBox.Width = 450.0;
            }
            else
            {
                ResultsColumn.Width = new GridLength(1.0, GridUnitType.Star);
                // NaN restores automatic width, so the box stretches to fill the star-sized
                // column.
                ResultsBox.Width = Double.NaN;
            }
        }
    }
}
