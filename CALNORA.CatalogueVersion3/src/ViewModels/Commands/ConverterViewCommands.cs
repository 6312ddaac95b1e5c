/*
 * Creates the edit, delete, add and duplicate commands for a master view of converter topics and
 * registers their keyboard shortcuts on that view. Each command builds a topic dialog and
 * subscribes ResetFilterAndSearch to both its OK and abort events, so the converter filter and
 * search are refreshed however the dialog closes. The dialog is then handed to the main window.
 * Delete, edit and duplicate act only on the first selected topic and are enabled only while the
 * view reports a selection.
 */
#region using

using System;
using System.Reflection;
using System.Windows.Input;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.CatalogueVersion3.Views.Dialogs;
using CALNORA.CatalogueVersion3.Models.Filtering;

#endregion

namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    #region using

    using log4net;

    #endregion

    /// <summary>
    /// Commands used by ConverterView
    /// </summary>
    public class ConverterViewCommands
    {
        #region Logger

        private readonly static ILog Log = LogManager.GetLogger("ConverterViewCommands");

        #endregion

		#region Public Properties
        /// <summary>
        /// Command for editing a topic
        /// </summary>
        public DelegateCommand EditCommand
        {
            get;
            private set;
        }
		/// <summary>
		/// Command for deleting a topic
		/// </summary>
		public DelegateCommand DeleteCommand
		{
			get;
			private set;
		}

        /// <summary>
        /// Command for adding a topic
        /// </summary>
        public DelegateCommand AddCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// Command for Duplicating a topic
        /// </summary>
        public DelegateCommand DuplicateCommand
        {
            get;
            private set;
        }
		#endregion

		#region Construtor
		public ConverterViewCommands(MasterView<Topic> view)
		{
			//Predicates
			Predicate<object> isSelectedPredicate = delegate(object resultObject) { return view.IsSelectAnItem; };

            // Delete key. The usage call runs before the dialog is shown, so it is made whether
            // the user later confirms or aborts.
            DeleteCommand = new DelegateCommand("Delete Topic", 
                delegate(object f) 
                {
                    ConverterDeleteTopic deletetopic = new ConverterDeleteTopic(view.SelectedItems[0]);
                    deletetopic.OkClickedEvent += ResetFilterAndSearch;
                    deletetopic.AbortClickedEvent += ResetFilterAndSearch;
                    CurrentRuntime.UsageAPI.DeleteTopicWithUnits(view.SelectedItems[0], FeatureType.Converter);
                    CurrentRuntime.MainWindow.ShowUserDialog(deletetopic); 

                }, isSelectedPredicate, new KeyGesture(Key.Delete));
            // Ctrl+E; same order as delete: build the dialog, record usage, then show it.
            EditCommand = new DelegateCommand("Edit Topic", 
                delegate(object f) 
                {
                    ConverterEditAddTopic edittopic = new ConverterEditAddTopic(view.SelectedItems[0]);
                    edittopic.OkClickedEvent += ResetFilterAndSearch;
                    edittopic.AbortClickedEvent += ResetFilterAndSearch;
                    CurrentRuntime.UsageAPI.EditTopicWithUnits(view.SelectedItems[0], FeatureType.Converter);
                    CurrentRuntime.MainWindow.ShowUserDialog(edittopic);
                }, 
                isSelectedPredicate, new KeyGesture(Key.E, ModifierKeys.Control));

            // Ctrl+N; passes no predicate, needs no selection and makes no usage call, opening an
            // empty topic dialog.
            AddCommand = new DelegateCommand("Add Topic", 
                delegate(object f)
                {
                    ConverterEditAddTopic addTopic = new ConverterEditAddTopic();
                    addTopic.OkClickedEvent += ResetFilterAndSearch;
                    addTopic.AbortClickedEvent += ResetFilterAndSearch;
                    CurrentRuntime.MainWindow.ShowUserDialog(addTopic);
                }, null, new KeyGesture(Key.N, ModifierKeys.Control));


			// Ctrl+D; the dialog edits a copy made by CreateCopy with the localized copy-name
			// text, while the usage call receives the original selected topic, not the copy.
			DuplicateCommand = new DelegateCommand("Duplicate Topic",
				delegate(object f) 
				{
                    ConverterEditAddTopic edittopic = new ConverterEditAddTopic(view.SelectedItems[0].CreateCopy(CurrentLanguage.ConverterCopyTopicNameText));
                    edittopic.OkClickedEvent += ResetFilterAndSearch;
                    edittopic.AbortClickedEvent += ResetFilterAndSearch;
                    CurrentRuntime.UsageAPI.DublicateTopicWithUnits(view.SelectedItems[0], FeatureType.Converter);
                    CurrentRuntime.MainWindow.ShowUserDialog(edittopic);
				}, isSelectedPredicate, new KeyGesture(Key.D, ModifierKeys.Control));
            RegisterInputBindings(view);
		}


        #endregion

        #region Private Mehtods

        /// <summary>
        /// Refreshes the converter filter first, then starts a converter search with an empty
        /// search string and a null second argument.
        /// </summary>
        private void ResetFilterAndSearch()
        {
            CurrentRuntime.MainWindow.FilterForConverterArea.RefreshFilter();
            CurrentRuntime.MainWindow.StartConverterSearch("", null);
            
        }
        /// <summary>
        /// Registers the Commands as input bindings for the supplied View 
        /// </summary>
        /// <param name="view"></param>
        private void RegisterInputBindings(MasterView<Topic> view)
        {
            // Reads every public property, which here are the four commands. Each value is cast to
            // BaseCommand, and its InputBinding, when present, is added to the view. A null or
            // non-BaseCommand value throws, is logged, and the loop continues.
            foreach (PropertyInfo commandMember in typeof(ConverterViewCommands).GetProperties())
            {
                try
                {
                    BaseCommand command = (BaseCommand)commandMember.GetValue(this, null);

                    if (command.InputBinding != null)
                    {
                        view.InputBindings.Add(command.InputBinding);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to register input bindings on view '{0}' due to: {1}", view.ToString(), ex.Message), ex);
                }
            }
        }
        #endregion
    }
}
