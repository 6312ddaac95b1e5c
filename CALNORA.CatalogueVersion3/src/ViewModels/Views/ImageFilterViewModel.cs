using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Filtering;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents a view model for the image filter view.
    /// </summary>
    public class ImageFilterViewModel
    {
        /// <summary>
        /// Backing store to hold the lubrication systems
        /// </summary>
        private List<LubricationSystemFacetEntry> _lubricationSystems;

        /// <summary>
        /// Backing store to hold the system components
        /// </summary>
        private List<SystemComponentFacetEntry> _systemComponents;

        /// <summary>
        /// Backing store to hold the industries
        /// </summary>
        private List<IndustryFacetEntry> _industries;

        #region Public Properties

        /// <summary>
        /// Gets or sets the Lubrification systems
        /// </summary>
        public List<LubricationSystemFacetEntry> LubricationSystems
        {
            get
            {
                return _lubricationSystems;
            }
            set
            {
                _lubricationSystems = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the System components
        /// </summary>
        public List<SystemComponentFacetEntry> SystemComponents
        {
            get
            {
                return _systemComponents;
            }
            set
            {
                _systemComponents = value;
            }
        }

        /// <summary>
        /// Gets or sets the Industries
        /// </summary>
        public List<IndustryFacetEntry> Industries
        {
            get
            {
                return _industries;
            }
            set
            {
                _industries = value;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageFilterViewModel"/> class.
        /// </summary>
        public ImageFilterViewModel()
        {
            // These lists are the runtime's own instances, not copies, so changes to them show up
            // in every image filter.
            LubricationSystems = CurrentRuntime.LubricationSystemFilterList;
            SystemComponents = CurrentRuntime.SystemComponentFilterList;
            Industries = CurrentRuntime.IndustryFilterList;
        }
    }
}
