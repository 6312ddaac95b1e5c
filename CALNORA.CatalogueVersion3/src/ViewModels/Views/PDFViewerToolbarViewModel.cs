/*
 * Connects a toolbar's bindings to the PDF viewer's MoonPdfPanel by exposing the current and total
 * page numbers and handing page requests to the panel. The panel's load and page-change events are
 * turned into PropertyChanged notifications so the bound toolbar stays in sync.
 */
using MoonPdfLib;
using CALNORA.CatalogueVersion3.ViewModels.Commands;
using System;
using System.ComponentModel;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    public class PDFViewerToolbarViewModel : INotifyPropertyChanged
    {
        private CALNORA.CatalogueVersion3.Views.Controls.Viewer.PDFViewer _pdfViewer;
        private MoonPdfPanel _pdfPanel;
        
        #region Property changed event.
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Property changed event.
        
        /// <summary>
        /// Write-only and raises no notification itself; the refresh comes later through the
        /// panel's CurrentPageChanged handler.
        /// </summary>
        private int NewPageNumber
        {
            set
            {
                _pdfPanel.GotoPage(value);
            }
        }

        public int CurrentPageNumber
        {
            get
            {
                // With no document loaded this reports 0 instead of asking the panel for a current
                // page.
                if (_pdfPanel.TotalPages == 0)
                    return 0;
                else
                    return _pdfPanel.GetCurrentPageNumber();
            }
            set
            {
                // Accepts only 1..TotalPages; with 10 pages, 12 or 0 is rejected.
                if (value > 0 && value <= _pdfPanel.TotalPages)
                {
                    NewPageNumber = value;                    
                }
                else
                {
                    // A rejected value re-raises the notification so the bound control reads back
                    // the real page instead of keeping the typed one.
                    RaisePropertyChanged("CurrentPageNumber");
                }
            }
        }
        public int TotalPageNumbers
        {
            get
            {
                return _pdfPanel.TotalPages;
            }
        }

        public PDFViewerCommands Commands { get; private set; }

        public PDFViewerToolbarViewModel(CALNORA.CatalogueVersion3.Views.Controls.Viewer.PDFViewer viewer)
        {
            _pdfViewer = viewer;
            _pdfPanel = viewer.PdfPanel;
            Commands = new PDFViewerCommands(_pdfViewer);

            // Subscribed in the constructor, so the panel must already exist on the viewer.
            _pdfPanel.CurrentPageChanged += new Action(PdfPanel_CurrentPageChanged);
            _pdfPanel.PdfLoaded += new EventHandler(_pdfPanel_PdfLoaded);
        }

        private void _pdfPanel_PdfLoaded(object sender, EventArgs e)
        {
            // A new document can change both the page count and the current page.
            RaisePropertyChanged("CurrentPageNumber");
            RaisePropertyChanged("TotalPageNumbers");
        }        
        
        private void PdfPanel_CurrentPageChanged()
        {
            RaisePropertyChanged("CurrentPageNumber");
        }

        /// <summary>
        /// Raise event when the property value is changed
        /// </summary>
        /// <param name="propertyname">property name whose value has to be communicated</param>
        private void RaisePropertyChanged(string propertyname)
        {
            // Does nothing when no listener is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
