/*
 * Gives callers access to converter topics and units through a ConverterDatabaseController that is
 * attached after construction via the internal DatabaseController setter. Each method checks for a
 * missing controller first. In that case GetConverterTopics returns an empty list, and the insert,
 * update and delete methods do nothing, so calls made before a controller is attached have no
 * effect and do not throw.
 */
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Converter;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    public class ConverterDatabase
    {
        #region Private Variables
        private ConverterDatabaseController dataBaseController;
        #endregion

        #region DataBaseController
        internal ConverterDatabaseController DatabaseController
        {
            get { return dataBaseController; }
            set { dataBaseController = value; }
        }
        #endregion

        #region General Mehtods
        public ConverterDatabase()
        {
            // Starts detached; until a controller is set, every method here either does nothing or
            // returns an empty list.
            this.DatabaseController = null;
        }

        #region Topic
        public List<Topic> GetConverterTopics()
        {
            List<Topic> topics = new List<Topic>();
            if (this.DatabaseController != null)
                topics = this.DatabaseController.GetConverterTopics();

            return topics;
        }

        public void InsertUpdateAnTopic(Topic topic)
        {
            if (this.DatabaseController != null)
                this.DatabaseController.UpdateOrInsertAnTopic(topic);
        }
        #endregion

        #region Unit
        /// <summary>
        /// The topic is passed along because the controller needs it when the unit has to be
        /// inserted as new.
        /// </summary>
        public void InsertUpdateAnUnit(Unit unit, Topic topic)
        {
            if (this.DatabaseController != null)
                this.DatabaseController.UpdateOrInsertAnUnit(unit, topic);
        }

        public void DeleteAnTopic(Topic topic)
        {
            if (this.DatabaseController != null)
                this.DatabaseController.DeleteTopic(topic);
        }

        public void DeleteAnUnit(Unit unit)
        {
            if (this.DatabaseController != null)
                this.DatabaseController.DeleteUnit(unit);
        }

        public void DeleteUnitsFromTopic(Topic topic)
        {
            if (this.DatabaseController != null)
                this.DatabaseController.DeleteUnits(topic);
        }
        #endregion
        #endregion
    }
}
