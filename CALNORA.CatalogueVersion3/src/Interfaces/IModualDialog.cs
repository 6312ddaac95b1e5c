/*
 * Dialog contract with show and hide calls and two events about hiding.
 */
using System;

namespace CALNORA.CatalogueVersion3.Interfaces
{
    public interface IModualDialog
    {
        event Action DialogHideIsRequested;

        event Action DialogIsHidingEvent;

        void ShowDialog();
        void HideDialog();
    }
}
