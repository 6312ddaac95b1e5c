using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Filtering;
using log4net;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents a view model for the converter filter view.
    /// </summary>
    public class ConverterFilterViewModel
    {
        #region Private Members

        /// <summary>
        /// The log
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("ConverterFilterViewModel");

        /// <summary>
        /// The count of decimal place entries
        /// </summary>
        private const int CountOfDecimalPlaceEntries = 20;
        
        /// <summary>
        /// Backing store to hold the different topics
        /// </summary>
        private ObservableCollection<FilterEntry> _topics;

        /// <summary>
        /// Backing store to hold the different decimal places
        /// </summary>
        private ObservableCollection<FilterEntry> _decimalPlaces;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the available converter topics
        /// </summary>
        public ObservableCollection<FilterEntry> Topics
        {
            get
            {
                return _topics;
            }
            set
            {
                _topics = value;
            }
        }

        /// <summary>
        /// Gets or sets the available converter decimal place entries
        /// </summary>
        public ObservableCollection<FilterEntry> DecimalPlaces
        {
            get
            {
                return _decimalPlaces;
            }
            set
            {
                _decimalPlaces = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ConverterFilterViewModel"/> class.
        /// </summary>
        public ConverterFilterViewModel()
        {
            Topics = new ObservableCollection<FilterEntry>();
            DecimalPlaces = new ObservableCollection<FilterEntry>();

            InitializeTopics();
            InitializeDecimalPlaces();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the topics.
        /// </summary>
        private void InitializeTopics()
        {
            Topics.Add(new FilterEntry(CurrentLanguage.FilterConverterGroupFirstEntry) { LanguageKey = "FilterConverterGroupFirstEntry" });

            // The group followed by a second from flattens the groups back into topics, so
            // duplicate names are kept, not merged.
            var converterTopics = from topicName in CurrentRuntime.Databases.ConverterDatabase.GetConverterTopics() group topicName by topicName.Name into groupedTopicName from topic in groupedTopicName select topic;

            foreach (var topic in converterTopics.OrderBy(x => x.Name))
            {
                // A renamed topic shows its own name; otherwise its ID is used as a resource key.
                if (topic.IsNameModified)
                {
                    Topics.Add(new FilterEntry(topic.Name, topic.ID));
                }
                else
                {
                    try
                    {
                        // FindResource throws when the key is missing, so that topic is logged and
                        // left out of the list.
                        string translatedValue = Application.Current.FindResource(topic.ID).ToString();
                        Topics.Add(new FilterEntry(translatedValue, topic.ID));
                    }
                    catch (Exception exception)
                    {
                        Log.Error(string.Format("Cannot find resource for topic with id '{0}' due to: {1}", topic.ID, exception.Message), exception);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the decimal places.
        /// </summary>
        private void InitializeDecimalPlaces()
        {
            // The LanguageKey string here differs from the CurrentLanguage member name used for
            // the text.
            DecimalPlaces.Add(new FilterEntry(CurrentLanguage.FilterConverterDecimalPlacesFirstEntry) { LanguageKey = "FilterConverterDecimalFirstEntry" });

            // The bound is inclusive, so this adds 21 values from 0 to 20 after the placeholder.
            for (int i = 0; i <= CountOfDecimalPlaceEntries; i++)
	        {
                DecimalPlaces.Add(new FilterEntry(i.ToString(), i));
	        }
        }
        #endregion
    }
}
