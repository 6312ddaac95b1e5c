/*
 * Exposes a close-tab command that removes the TabItem passed as the command parameter from the
 * runtime's asset reader; a null or non-TabItem parameter does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CALNORA.CatalogueVersion3.Core;


namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    /// <summary>
    /// The commands for the asset reader tabpanel.
    /// </summary>
    public class AssetReaderTabPanelCommands
    {
        private RelayCommand _cmdCloseCommand;

        /// <summary>
        /// Gets command to close tab.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // The RelayCommand is built on the first read and the same instance is returned
                // afterwards, so every binding shares one command.
                if (_cmdCloseCommand == null)
                {
                    _cmdCloseCommand = new RelayCommand(
                        param => CloseTab_Execute(param),
                        param => CloseTab_CanExecute(param));
                }

                return _cmdCloseCommand;
            }
        }

        private void CloseTab_Execute(object parm)
        {
            TabItem tabItem = parm as TabItem;
            
            if (tabItem != null)
            {
                CurrentRuntime.AssetReader.RemoveTab(tabItem);
            }
        }

        private bool CloseTab_CanExecute(object parm)
        {
            // Closing is always allowed, so bound controls are never disabled by this command.
            return true;
        }
    }
}
