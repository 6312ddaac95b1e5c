using System;
using System.Windows;

namespace CALNORA.CatalogueVersion3.Core.GUI
{
    /// <summary>
    /// Widths of the entries of a wrapping list: as many entries of at least the minimal width as
    /// fit side by side, sharing the whole row.
    /// </summary>
    public static class DynamicItems
    {
        /// <summary>
        /// The container width divided by the number of entries that fit; e.g. 1000 with a
        /// minimum of 250 gives four entries of 250, 900 gives three of 300. An entry is never
        /// narrower than the minimum, even in a narrower container.
        /// </summary>
        public static double CalculateNewItemWidthWithoutPadding(double minimalItemWidth, double currentContainerWidth)
        {
            double itemsPerRow = Math.Floor(currentContainerWidth / minimalItemWidth);
            if (itemsPerRow < 1)
            {
                return minimalItemWidth;
            }
            return currentContainerWidth / itemsPerRow;
        }

        /// <summary>
        /// As CalculateNewItemWidthWithoutPadding, for a container whose width still includes its
        /// vertical scrollbar.
        /// </summary>
        public static double CalculateNewItemWidthWithoutScrollbar(double minimalItemWidth, double currentContainerWidth)
        {
            return CalculateNewItemWidthWithoutPadding(minimalItemWidth, currentContainerWidth - SystemParameters.VerticalScrollBarWidth);
        }
    }
}
