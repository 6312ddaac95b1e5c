using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.ViewModels.Commands;
using CALNORA.CatalogueVersion3.Views.Controls;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents a view model for the contact content view
    /// </summary>
    public class ContactContentViewModel
    {
        /// <summary>
        /// Gets or sets the contact content commands.
        /// </summary>
        /// <value>
        /// The contact content commands.
        /// </value>
        public ContactContentCommands ContactContentCommands { get; private set; }

        /// <summary>
        /// Backing store to hold the contact content view
        /// </summary>
        private ContactContent _view;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactContentViewModel"/> class.
        /// </summary>
        /// <param name="view">The contact content the view model shall belong</param>
        public ContactContentViewModel(ContactContent view)
        {
            // The view is kept here, but no member of this class uses it.
            _view = view;
            // The commands come from the runtime and are shared across contact views.
            ContactContentCommands = CurrentRuntime.ContactContactCommands;
        }
        #endregion
    }
}
