using CALNORA.CatalogueVersion3.Interfaces;

namespace CALNORA.CatalogueVersion3.Models.Converter
{
    /// <summary>
    /// Links a converter topic id to the unit list shown for it. The default constructor leaves
    /// both null.
    /// </summary>
    public class VisualTopic
    {
        private string _topicGuiID;
        private IConverterUnitList _unitListBox;

        /// <summary>
        /// Topic gui id.
        /// </summary>
        public string TopicGuiID
        {
            get { return _topicGuiID; }
            set { _topicGuiID = value; }
        }

        /// <summary>
        /// Unit list box.
        /// </summary>
        public IConverterUnitList UnitListBox
        {
            get { return _unitListBox; }
            set { _unitListBox = value; }
        }
        
        /// <summary>
        /// default ctor.
        /// </summary>
        public VisualTopic() { }
        
        /// <summary>
        /// param ctor
        /// </summary>
        /// <param name="unitList">Unit list box</param>
        /// <param name="topicGuiID">topic gui id.</param>
        public VisualTopic(IConverterUnitList unitList, string topicGuiID)
        {
            TopicGuiID = topicGuiID;
            UnitListBox = unitList;
        }
    }
}
