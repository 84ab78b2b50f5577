/*
 * Shows the webgame address split into a base part and a trailing code. The control hides itself
 * when no webgame is running or no URL is available, and a setter swaps between black-on-white and
 * white-on-black colours.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MILATOR.Wordwall.Application;

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    /// <summary>
    /// Interaction logic for UrlDisplay.xaml
    /// </summary>
    public partial class UrlDisplay : UserControl
    {
        public UrlDisplay()
        {
            InitializeComponent();
        }

        public void Update()
        {
            if (WebgameManager.IsRunning && WebgameManager.HasUrl)
            {
                var url = WebgameManager.DisplayUrl;
                // Splits after the last '/', e.g. "a/b/XYZ" shows "a/b/" and "XYZ"; a URL ending
                // in '/' leaves the code text empty but still visible.
                var index = url.LastIndexOf('/');
                if (index != -1)
                {
                    UrlOutput.Text = url.Substring(0, index + 1);
                    CodeOutput.Text = url.Substring(index + 1);
                    Visibility = Visibility.Visible;
                    CodeOutput.Visibility = Visibility.Visible;
                }
                else
                {
                    // With no '/', the whole URL goes into UrlOutput and the code part is hidden.
                    UrlOutput.Text = url;
                    Visibility = Visibility.Visible;
                    CodeOutput.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Visibility = Visibility.Collapsed;
            }
        }

        public bool IsPositiveContrast
        {
            set
            {
                BackgroundRectangle.Fill = value ? Brushes.White : Brushes.Black;
                UrlOutput.Foreground = value ? Brushes.Black : Brushes.White;
                CodeOutput.Foreground = value ? Brushes.Black : Brushes.White;
            }
        }
    }
}
