using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Configuration;

namespace CALNORA.CatalogueVersion3.Models.Features
{
    /// <summary>
    /// Holds the features of the catalogue.
    /// </summary>
    public class CatalogueFeatureList
    {
        private List<Feature> _featureList;

        public List<Feature> FeatureList
        {
            get { return _featureList; }
            set { _featureList = value; }
        }

        /// <summary>
        ///  Default Constructor
        /// </summary>
        public CatalogueFeatureList()
        {
            FeatureList = CatalogueFeatures.DefaultCatalogueFeatures;

            // Feature names are then refreshed in place on every application language change.
            CurrentRuntime.ApplicationLanguageChanged += UpdateFeatureNames;
        }

        /// <summary>
        /// Updates the names of the features.
        /// </summary>
        public void UpdateFeatureNames()
        {
            // FeatureList has a public setter and may be set to null; a language change then does
            // nothing.
            if (FeatureList == null)
                return;
            foreach (Feature feature in FeatureList)
                feature.UpdateFeatureName();
        }
    }
}
