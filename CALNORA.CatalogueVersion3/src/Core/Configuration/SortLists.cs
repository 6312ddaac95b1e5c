/*
 * Defines the sort options offered for publications, images, collections and the converter. Every
 * property access builds a new SortByList, so a caller may change its entries without affecting
 * other callers. Each entry pairs a text key with a flag, and across all four lists only the
 * relevance entries set that flag.
 */
using CALNORA.CatalogueVersion3.Models.Sorting;

namespace CALNORA.CatalogueVersion3.Core.Configuration
{
    public static class SortLists
    {
        /// <summary>
        /// Sort list for publications
        /// </summary>
        public static SortByList SortListForPublications
        {
            get { return GetSortListForPublications(); }
        }

        /// <summary>
        /// Sort list for images
        /// </summary>
        public static SortByList SortListForImages
        {
            get { return GetSortListForImages(); }
        }

        /// <summary>
        /// Sort list for collections
        /// </summary>
        public static SortByList SortListForCollection
        {
            get { return GetSortListForCollection(); }
        }

        /// <summary>
        /// Sort list for converter
        /// </summary>
        public static SortByList SortListForConverter
        {
            get { return GetSortListForConverter(); }
        }

        private static SortByList GetSortListForPublications()
        {
            // The collection initializer adds to the Entries collection that SortByList already
            // holds, so Entries must be non-null after construction. Entries are added in the
            // order listed here.
            return new SortByList()
            {
                Entries =
                {
                    new SortByEntry("WordTitle", false),
                    new SortByEntry("WordPublicationNumber", false),
                    new SortByEntry("WordType", false),
                    new SortByEntry("WordEntrySize", false),
                    new SortByEntry("WordPublishingDate", false),
                    new SortByEntry("WordRelevance", true)
                }            
            };
        }

        private static SortByList GetSortListForImages()
        {
            // Images get the publication options minus publication number and type.
            return new SortByList()
            {
                Entries =
                {
                    new SortByEntry("WordTitle", false),
                    new SortByEntry("WordEntrySize", false),
                    new SortByEntry("WordPublishingDate", false),
                    new SortByEntry("WordRelevance", true)
                }
            };
        }

        private static SortByList GetSortListForCollection()
        {
            // Unlike publications and images, collections get an internal-number entry first and
            // no relevance entry.
            return new SortByList()
            {
                Entries =
                {
                    new SortByEntry("WordForInternalNumber", false),
                    new SortByEntry("WordTitle", false),
                    new SortByEntry("WordEntrySize", false),
                    new SortByEntry("WordPublishingDate", false),
                }
            };
        }

        private static SortByList GetSortListForConverter()
        {
            // The converter list offers title as its single option.
            return new SortByList()
            {
                Entries =
                {
                    new SortByEntry("WordTitle", false),
                }
            };
        }
    }
}
