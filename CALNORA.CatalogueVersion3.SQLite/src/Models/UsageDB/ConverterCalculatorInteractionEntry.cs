/*
 * Holds a tally for one calculator interaction within a session. SessionID is a string,
 * InteractionID and FeatureTypeID are int codes, and Count is the tally itself. All properties are
 * unchecked get/set pairs, and the empty constructor leaves every int at 0 and SessionID null.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class ConverterCalculatorInteractionEntry
    {
        private int _id;
        private string _sessionid;
        private int _interactionid;
        private int _count;
        private int _featureTypeID;


        public int ID
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }
        public string SessionID
        {
            get
            {
                return _sessionid;
            }

            set
            {
                _sessionid = value;
            }
        }
        public int InteractionID
        {
            get
            {
                return _interactionid;
            }

            set
            {
                _interactionid = value;
            }
        }
        /// <summary>
        /// Nothing in this class increments or bounds Count. Any accumulation happens in the code
        /// that fills the object, and a negative value is accepted as is.
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }

            set
            {
                _count = value;
            }
        }
        public int FeatureTypeID
        {
            get
            {
                return _featureTypeID;
            }

            set
            {
                _featureTypeID = value;
            }
        }

        public ConverterCalculatorInteractionEntry()
        {

        }

    }
}
