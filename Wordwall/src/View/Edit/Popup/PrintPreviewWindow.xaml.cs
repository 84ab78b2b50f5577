/*
 * Shows a print preview of the current document and prints it on a chosen printer. The constructor
 * wires the combo boxes and buttons and starts a background screenshot. The resulting JPEG is
 * decoded on the UI thread, shown in Preview and later reused for printing. The combo boxes fill
 * themselves on Loaded, and their selection handlers copy the choices into numberOfCopiesPerPage,
 * totalPages and selectedPrinter. Printing lays the bitmap out in a grid of one, two or four
 * copies and sizes it to the printable area. It sends that grid once per requested page and then
 * closes the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Application.Managers;
using MILATOR.Wordwall.View.Toolbox;
using MILATOR.Wordwall.View.Toolbox.Threading;
using WindowController = System.Windows.Window;
using WpfSize = System.Windows.Size;
using WpfPoint = System.Windows.Point;
using WpfPrinter = System.Windows.Controls.PrintDialog;

namespace MILATOR.Wordwall.View.Edit.Popup
{
    /// <summary>
    /// Interaction logic for PrintPreviewWindow.xaml
    /// </summary>
    public partial class PrintPreviewWindow : WindowController
    {
     

        /// <summary>
        /// Pixel size requested from ScreenshotManager for the print screenshot;
        /// ScaleReductionFactor is passed along with it.
        /// </summary>
        private const int ScreenshotWidth = 1800;
        private const int ScreenshotHeight = 1350;
        private const double ScaleReductionFactor = 0.18;

        private int numberOfCopiesPerPage;
        private int totalPages;
        private string selectedPrinter;

        private MemoryStream ScreenShotStream;
        private BitmapSource screenshotImage;
        /// <summary>
        /// Setting this also puts the bitmap into the Preview image, so the preview appears as soon
        /// as the screenshot is decoded.
        /// </summary>
        private BitmapSource ScreenShotImage
        {
            get { return screenshotImage; }
            set
            {
                screenshotImage = value;
                Preview.Source = ScreenShotImage;
            }
        }

        public PrintPreviewWindow()
        {
            InitializeComponent();
            this.MouseDown += (s, e) => { if (e.LeftButton == MouseButtonState.Pressed) DragMove(); };
            CopiesPerPage.Loaded += new RoutedEventHandler(CopiesPerPage_Loaded);
            CopiesPerPage.SelectionChanged += new SelectionChangedEventHandler(CopiesPerPage_SelectionChanged);
            Printers.Loaded += new RoutedEventHandler(Printers_Loaded);
            Printers.SelectionChanged += new SelectionChangedEventHandler(Printers_SelectionChanged);
            TotalPages.Loaded += new RoutedEventHandler(CopiesTotal_Loaded);
            TotalPages.SelectionChanged += new SelectionChangedEventHandler(CopiesTotal_SelectionChanged);
            PrintButton.Click += new RoutedEventHandler(onPrintButtonClicked);
            CancelButton.Click += new RoutedEventHandler(CancelButton_Click);

            // Started here so the screenshot is rendered while the user picks options; the preview
            // stays empty until it arrives.
            GetScreenShot();

            WordwallApp.AttachOwner(this);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
          
        }

        private void CopiesTotal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list holds 1 to 40 in order, so index 0 means one page and index 39 means forty.
            totalPages = TotalPages.SelectedIndex + 1;
        }

        private void CopiesTotal_Loaded(object sender, RoutedEventArgs e)
        {
            List<string> options = new List<string>();

            for (int i = 1; i <= 40; i++)
            {
                options.Add(i.ToString());
            }

            ComboBox comboBox = sender as ComboBox;
            comboBox.ItemsSource = options;
            comboBox.SelectedIndex = 0;
        }

        private void Printers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            selectedPrinter = Printers.SelectedItem.ToString();
        }

        /// <summary>
        /// Event on combobox load - Printer combobox
        /// </summary>
        private void Printers_Loaded(object sender, RoutedEventArgs e)
        {
            List<string> options = new List<string>();
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                options.Add(printerName);
            }

            // With no installed printers the box gets no items, selectedPrinter stays null and
            // printing returns at once.
            if (options.Count > 0)
            {
                ComboBox comboBox = sender as ComboBox;
                comboBox.ItemsSource = options;
                comboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Copies per page selection change
        /// </summary>
        private void CopiesPerPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The items are the strings 1, 2 and 4, so parsing yields the copy count that picks
            // the grid layout.
            numberOfCopiesPerPage = int.Parse(CopiesPerPage.SelectedItem.ToString());
        }

        /// <summary>
        /// Copies per page - combobox laded
        /// </summary>
        private void CopiesPerPage_Loaded(object sender, RoutedEventArgs e)
        {
            List<string> options = new List<string>();
            options.Add("1");
            options.Add("2");
            options.Add("4");

            ComboBox comboBox = sender as ComboBox;
            comboBox.ItemsSource = options;
            comboBox.SelectedIndex = 0;
        }

        protected void onPrintButtonClicked(object sender, EventArgs e)
        {
            Grid printGrid = new Grid();
            WpfPrinter dialog = new WpfPrinter();

            if (selectedPrinter == null)
            {
                return;
            }

            // The queue is looked up by the name taken from PrinterSettings and assigned to the
            // dialog without showing it, and the ticket is set to landscape.
            System.Printing.LocalPrintServer server = new System.Printing.LocalPrintServer();
            System.Printing.PrintQueue customPrintQueue = server.GetPrintQueue(selectedPrinter);
            dialog.PrintQueue = customPrintQueue;
            dialog.PrintTicket.PageOrientation = System.Printing.PageOrientation.Landscape;

            // Two copies print in portrait because they are placed one above the other, while one
            // and four copies stay landscape.
            if (numberOfCopiesPerPage == 2)
            {
                dialog.PrintTicket.PageOrientation = System.Printing.PageOrientation.Portrait;
            }

            // Any other value, including 0 before any selection is made, prints a single copy.
            int columns = 1, rows = 1;
            switch (numberOfCopiesPerPage)
            {
                case 1:
                    rows = 1;
                    columns = 1;
                    break;
                case 2:
                    rows = 1;
                    columns = 2;
                    break;
                case 4:
                    rows = 2;
                    columns = 2;
                    break;
                default:
                    rows = 1;
                    columns = 1;
                    break;
            }

            // The outer loop adds a column for each i, and the first pass of the inner loop adds a
            // row for each j, and each image goes to column i, row j. For two copies this gives
            // one column and two rows, so the images stack vertically, and for four it gives a 2
            // by 2 grid.
            for (int i = 0; i < rows; i++)
            {
                printGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
                for (int j = 0; j < columns; j++)
                {
                    if (i == 0)
                    {
                        printGrid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
                    }
                    // Each cell gets its own Image element sharing the same bitmap, since one
                    // element can have only one parent.
                    System.Windows.Controls.Image viewElement = new System.Windows.Controls.Image();
                    viewElement.Source = ScreenShotImage;
                    printGrid.Children.Add(viewElement);

                    Grid.SetColumn(viewElement, i);
                    Grid.SetRow(viewElement, j);
                }
            }

            // The grid is never shown in a window, so layout is run by hand; without Measure and
            // Arrange it would have no size.
            printGrid.Measure(new WpfSize(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight));
            printGrid.Arrange(new Rect(new WpfPoint(0, 0), printGrid.DesiredSize));

            // Print each page
            for (int i = 0; i < totalPages; i++)
            {
                // The same laid-out grid is sent once per requested page, each as a separate job
                // whose name carries the zero-based index.
                dialog.PrintVisual(printGrid, "Wordwall printing page " + i);
            }

            this.Close();
        }

        protected void onCloseButtonClicked(object sender, EventArgs e) {

            this.Close();
        }

        private void GetScreenShot()
        {
            // The screenshot is taken on a worker thread so the window stays responsive while the
            // document is rendered.
            ThreadManager thread = new ThreadManager(
            ThreadEnum.SingleWorker,
            0,
            1
            )
            {
                Execute = (s, e) =>
                {
                    MemoryStream screenshotStream;
                    MemoryStream printStream;
                    ScreenshotManager.GetScreenshot(
                        DocumentManager.TheDocument,
                        out screenshotStream,
                        out printStream,
                        new System.Windows.Size(ScreenshotWidth, ScreenshotHeight),
                        ScreenshotTypeEnum.Print,
                        ScaleReductionFactor
                        );

                    // When no stream comes back, the preview simply stays empty and printing uses
                    // images with no source.
                    if (screenshotStream != null)
                        ThreadManager.DispatchToMain(
                            () =>
                            {
                                // Rewinding makes decoding start at the first byte, whatever
                                // position writing left the stream at.
                                screenshotStream.Seek(0, SeekOrigin.Begin);
                                // OnLoad reads all pixels now, so the bitmap no longer needs the
                                // stream; this runs on the UI thread, which owns Preview.
                                JpegBitmapDecoder jpgDecoder = new JpegBitmapDecoder(
                                screenshotStream,
                                BitmapCreateOptions.PreservePixelFormat,
                                BitmapCacheOption.OnLoad
                            );
                                ScreenShotImage = jpgDecoder.Frames[0];
                            }
                            , DispatcherPriority.Normal);
                }
            };
            thread.Start(System.Threading.ThreadPriority.Normal);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The close button comes from the window template and may be absent, hence the null
            // check.
            Button Part_CloseButton = this.GetTemplateChild("Part_CloseButton") as Button;
            if (Part_CloseButton != null)
            {
                Part_CloseButton.Click += (sender, e) =>
                {
                    DialogResult = false;
                    Close();
                };
            }
        }
    }
}
