/*
 * Defines a converter unit list that can be shown or hidden, reports its selected units and raises
 * an event whenever that selection changes.
 */
using CALNORA.CatalogueVersion3.Converter;
using System.Collections.Generic;
using System.Windows;

namespace CALNORA.CatalogueVersion3.Interfaces
{
    public interface IConverterUnitList
    {
        event IConverterUnitListHandler.UnitSelectionChangedHandler UnitSelectionChanged;

        Visibility Visibility { get; set; }

        List<Unit> SelectedItems { get; }

        bool IsAnItemSelected { get; }

        void SelectFirstUnit();

        void ResetSelection();
    }

    public static class IConverterUnitListHandler
    {
        /// <summary>
        /// The handler gets the raising list as well as its selection, so one handler can serve
        /// several lists and still tell them apart.
        /// </summary>
        public delegate void UnitSelectionChangedHandler(IConverterUnitList sender, List<Unit> selectedUnit);
    }
}
