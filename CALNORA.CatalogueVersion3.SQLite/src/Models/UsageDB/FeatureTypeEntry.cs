/*
 * Pairs an int FeatureID with a FeatureType value through plain get/set properties. The empty
 * constructor leaves FeatureID at 0 and FeatureType at that type's default.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class FeatureTypeEntry
    {
        

        private int featureID;
        private FeatureType _featuretype;

        public int FeatureID
        {
            get
            {
                return featureID;
            }

            set
            {
                featureID = value;
            }
        }

        public FeatureType FeatureType
        {
            get
            {
                return _featuretype;
            }

            set
            {
                _featuretype = value;
            }
        }

        public FeatureTypeEntry()
        {

        }

    }
}
