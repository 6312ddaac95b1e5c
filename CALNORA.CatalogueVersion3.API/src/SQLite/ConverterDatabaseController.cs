/*
 * Stores converter topics and units for ConverterDatabase on top of the SQLiteAPI given to the
 * constructor. Saving is an upsert decided by ID: the record is looked up first, then inserted
 * when absent and updated otherwise. Deletes and the topic listing go straight to the API.
 */
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Converter;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    internal class ConverterDatabaseController
    {
        private SQLiteAPI _databaseAPI;

        private SQLiteAPI DatabaseAPI
        {
            get { return _databaseAPI; }
            set { _databaseAPI = value; }
        }

        /// <summary>
        /// The API instance is kept for the controller's whole life, and the private setter means
        /// it cannot be replaced from outside this class.
        /// </summary>
        internal ConverterDatabaseController(SQLiteAPI databaseAPI)
        {
            DatabaseAPI = databaseAPI;
        }

        internal List<Topic> GetConverterTopics()
        {
            return DatabaseAPI.FindAllTopics();
        }

        internal void UpdateOrInsertAnTopic(Topic topic)
        {
            Topic foundTopic = DatabaseAPI.FindTopic(topic.ID);
            if (foundTopic == null)
                DatabaseAPI.InsertTopic(topic);
            else
            {
                DatabaseAPI.UpdateTopic(topic);
            }
        }

        /// <summary>
        /// Only the insert path uses the topic. An existing unit is updated from the unit alone,
        /// and the topic argument is then ignored.
        /// </summary>
        internal void UpdateOrInsertAnUnit(Unit unit, Topic topic)
        {
            Unit foundUnit = DatabaseAPI.FindUnit(unit.ID);
            if (foundUnit == null)
                DatabaseAPI.InsertUnit(unit, topic);
            else
            {
                DatabaseAPI.UpdateUnit(unit);
            }
        }

        internal void DeleteUnit(Unit unit)
        {
            DatabaseAPI.DeleteUnit(unit);
        }

        internal void DeleteUnits(Topic topic)
        {
            DatabaseAPI.DeleteUnits(topic);
        }

        internal void DeleteTopic(Topic topic)
        {
            DatabaseAPI.DeleteTopic(topic);
        }
    }
}
