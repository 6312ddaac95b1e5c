using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;
using log4net;

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    /// <summary>
    /// Adds a topic of the user's own, or edits a topic (or the copy of one): its name and its
    /// units with their names, signs and conversion values. OK saves the topic and its units in
    /// the converter database.
    /// </summary>
    public partial class ConverterEditAddTopic : GUIDialog
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger("ConverterEditAddTopic");

        private Topic _internalTopic;

        /// <summary>
        /// The units removed in the dialog; OK deletes them from the database.
        /// </summary>
        private List<Unit> _removedUnits = new List<Unit>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Adds a new topic, with its master unit.
        /// </summary>
        public ConverterEditAddTopic()
        {
            Topic newTopic = new Topic() { Name = CurrentLanguage.ConverterAddNewTopicNameText };
            Unit masterUnit = CreateNewUnit();
            masterUnit.IsMaster = true;
            newTopic.AddUnit(masterUnit);

            Initialize(newTopic, CurrentLanguage.ConverterDialogHeaderAddTopic);
        }

        /// <summary>
        /// Edits the topic.
        /// </summary>
        public ConverterEditAddTopic(Topic topic)
        {
            Initialize(topic, CurrentLanguage.ConverterDialogHeaderEditTopic);
        }

        #endregion

        #region Properties

        public Topic InternalTopic
        {
            get { return _internalTopic; }
            set { _internalTopic = value; }
        }

        private List<Unit> RemovedUnits
        {
            get { return _removedUnits; }
            set { _removedUnits = value; }
        }

        #endregion

        #region Methods

        private void Initialize(Topic topic, string title)
        {
            InternalTopic = topic;
            // The conversion value is entered as text (a comma or a point as decimal sign).
            foreach (Unit unit in InternalTopic.Units)
            {
                unit.ConversionString = unit.ConversionValue.ToString(CultureInfo.InvariantCulture);
            }

            // OK needs a name and a unit.
            OKCondition = x => InternalTopic != null && !string.IsNullOrWhiteSpace(InternalTopic.Name) && InternalTopic.Units.Count > 0;
            InitializeComponent();
            Title = title;
        }

        /// <summary>
        /// A unit of the new-unit texts that counts one to one to the master.
        /// </summary>
        private Unit CreateNewUnit()
        {
            Unit unit = new Unit()
            {
                Name = CurrentLanguage.ConverterAddNewUnitNameText,
                Gauge = CurrentLanguage.ConverterAddNewGaugeUnitNameText,
                ConversionValue = 1
            };
            unit.ConversionString = unit.ConversionValue.ToString(CultureInfo.InvariantCulture);
            return unit;
        }

        private void AddUnit_Click(object sender, RoutedEventArgs e)
        {
            InternalTopic.AddUnit(CreateNewUnit());
            Units.Items.Refresh();
        }

        private void RemoveUnit_Click(object sender, RoutedEventArgs e)
        {
            if (!((sender as Button)?.Tag is Unit unit)) return;

            InternalTopic.RemoveUnit(unit);
            RemovedUnits.Add(unit);
            Units.Items.Refresh();
        }

        private void Abort_Click()
        {
            // Nothing is saved; the converter reads its topics from the database again.
            RaiseDialogHideIsRequested();
        }

        private void Enter_Click()
        {
            try
            {
                ConverterDatabase converterDatabase = CurrentRuntime.Databases.ConverterDatabase;
                foreach (Unit unit in RemovedUnits)
                {
                    converterDatabase.DeleteAnUnit(unit);
                }

                converterDatabase.InsertUpdateAnTopic(InternalTopic);
                foreach (Unit unit in InternalTopic.Units)
                {
                    converterDatabase.InsertUpdateAnUnit(unit, InternalTopic);
                }

                RaiseDialogHideIsRequested();
            }
            catch (Exception e)
            {
                // The dialog stays open, so OK can be tried again.
                Log.Error(string.Format("Unable to save topic with id '{0}' due to: {1}", InternalTopic.ID, e.Message), e);
            }
        }

        #endregion
    }
}
