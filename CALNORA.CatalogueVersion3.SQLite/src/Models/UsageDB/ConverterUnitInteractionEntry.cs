/*
 * Describes one interaction with a converter unit within a session. It holds the topic and unit
 * IDs, the unit's Name and Gauge text, the session ID, int interaction and feature-type codes, and
 * a count. It repeats the topic entry's fields and adds UnitID, Name and Gauge, but it does not
 * inherit from that class, so the two share no code and changes must be made in both. The empty
 * constructor sets nothing, so the strings start null and the ints start at 0.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class ConverterUnitInteractionEntry
    {
        private int _id;
        private string _topicID;
        private string _unitID;
        private string _name;
        private string _gauge;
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
        public string TopicID
        {
            get
            {
                return _topicID;
            }

            set
            {
                _topicID = value;
            }
        }
        public string UnitID
        {
            get
            {
                return _unitID;
            }

            set
            {
                _unitID = value;
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }
        /// <summary>
        /// Gauge is free text. Nothing here parses or validates it, so its format is whatever the
        /// writer stores.
        /// </summary>
        public string Gauge
        {
            get
            {
                return _gauge;
            }

            set
            {
                _gauge = value;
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
        /// Unlike Name and Gauge, Count and the two codes are ints, so they default to 0 rather
        /// than null.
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


        public ConverterUnitInteractionEntry()
        {

        }

    }
}
