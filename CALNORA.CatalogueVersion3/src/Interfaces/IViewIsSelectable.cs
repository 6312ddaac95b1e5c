/*
 * Internal contract for views whose selected assets can be read and reset, with a plain
 * EventHandler event when the selection changes.
 */
using CALNORA.CatalogueVersion3.Assets;
using System;
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.Interfaces
{
    internal interface IViewIsSelectable
    {
        event EventHandler SelectionChanged;

        bool IsAItemSelected { get; }

        List<Asset> SelectedAssets { get; }

        void ResetSelection();
    }
}
