// Stand-in for MoonPdfLib, the PDF renderer control (not served by any registry): only the
// members the catalogue calls. It has no renderer: it draws no PDF page and reads no page of the document;
// it keeps the opened source, the view type and the zoom, and shows a plain notice in place of
// the pages (scaled by the zoom). With no pages read, TotalPages stays 0.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MoonPdfLib.MuPdf;

namespace MoonPdfLib
{
    /// <summary>
    /// The panel that shows a PDF document.
    /// </summary>
    public class MoonPdfPanel : UserControl
    {
        private const double ZoomStep = 0.1;

        private readonly ScaleTransform _zoom = new ScaleTransform(1, 1);
        private int _currentPage;

        public MoonPdfPanel()
        {
            MinZoomFactor = 0.2;
            MaxZoomFactor = 5;
            ViewType = ViewType.SinglePage;

            TextBlock notice = new TextBlock()
            {
                Text = "PDF pages are not shown: this MoonPdfLib is a stand-in without a renderer.",
                TextWrapping = TextWrapping.Wrap,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                LayoutTransform = _zoom
            };
            Content = notice;
        }

        /// <summary>
        /// Raised when the shown page changes.
        /// </summary>
        public event Action CurrentPageChanged;

        /// <summary>
        /// Raised when a document has been opened.
        /// </summary>
        public event EventHandler PdfLoaded;

        /// <summary>
        /// The opened document; null until one is opened.
        /// </summary>
        public IPdfSource CurrentSource { get; private set; }

        /// <summary>
        /// The number of pages of the opened document.
        /// </summary>
        public int TotalPages { get; private set; }

        public ViewType ViewType { get; set; }

        public double CurrentZoom
        {
            get { return _zoom.ScaleX; }
            private set
            {
                double zoom = Math.Max(MinZoomFactor, Math.Min(MaxZoomFactor, value));
                _zoom.ScaleX = zoom;
                _zoom.ScaleY = zoom;
            }
        }

        public double MinZoomFactor { get; set; }

        public double MaxZoomFactor { get; set; }

        public void Open(IPdfSource source)
        {
            CurrentSource = source;
            TotalPages = 0;
            _currentPage = 0;

            if (PdfLoaded != null)
            {
                PdfLoaded(this, EventArgs.Empty);
            }
        }

        public int GetCurrentPageNumber()
        {
            return _currentPage;
        }

        public void GotoPage(int pageNumber)
        {
            if (pageNumber < 1 || pageNumber > TotalPages || pageNumber == _currentPage)
            {
                return;
            }

            _currentPage = pageNumber;

            if (CurrentPageChanged != null)
            {
                CurrentPageChanged();
            }
        }

        public void GotoNextPage()
        {
            GotoPage(_currentPage + 1);
        }

        public void GotoPreviousPage()
        {
            GotoPage(_currentPage - 1);
        }

        public void ZoomIn()
        {
            CurrentZoom = CurrentZoom + ZoomStep;
        }

        public void ZoomOut()
        {
            CurrentZoom = CurrentZoom - ZoomStep;
        }

        /// <summary>
        /// Fits the page to the panel's width; with no page drawn, the notice is shown at its own
        /// size.
        /// </summary>
        public void ZoomToWidth()
        {
            CurrentZoom = 1;
        }

        /// <summary>
        /// Fits the page to the panel's height; with no page drawn, the notice is shown at its own
        /// size.
        /// </summary>
        public void ZoomToHeight()
        {
            CurrentZoom = 1;
        }
    }
}
