namespace CALNORA.CatalogueVersion3.Updates
{
    /// <summary>
    /// A version of the catalogue application, made of major, minor and patch number.
    /// Versions order by major, then minor, then patch.
    /// </summary>
    public class CatalogueVersion
    {
        private int _majorVersion;
        private int _minorVersion;
        private int _patchVersion;

        public int MajorVersion
        {
            get
            {
                return _majorVersion;
            }

            set
            {
                _majorVersion = value;
            }
        }

        public int MinorVersion
        {
            get
            {
                return _minorVersion;
            }

            set
            {
                _minorVersion = value;
            }
        }

        public int PatchVersion
        {
            get
            {
                return _patchVersion;
            }

            set
            {
                _patchVersion = value;
            }
        }

        /// <summary>
        /// Needed by the XmlSerializer; the version is 0.0.0.
        /// </summary>
        public CatalogueVersion()
        {

        }

        public CatalogueVersion(int major, int minor, int patch)
        {
            MajorVersion = major;
            MinorVersion = minor;
            PatchVersion = patch;
        }

        public static bool operator <(CatalogueVersion left, CatalogueVersion right)
        {
            return Compare(left, right) < 0;
        }

        public static bool operator >(CatalogueVersion left, CatalogueVersion right)
        {
            return Compare(left, right) > 0;
        }

        /// <summary>
        /// Compares by major, then minor, then patch: below zero if left is older, above zero if
        /// left is newer.
        /// </summary>
        private static int Compare(CatalogueVersion left, CatalogueVersion right)
        {
            if (left.MajorVersion != right.MajorVersion)
                return left.MajorVersion.CompareTo(right.MajorVersion);

            if (left.MinorVersion != right.MinorVersion)
                return left.MinorVersion.CompareTo(right.MinorVersion);

            return left.PatchVersion.CompareTo(right.PatchVersion);
        }

        /// <summary>
        /// The version as text, e.g. "3.1.0".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", MajorVersion, MinorVersion, PatchVersion);
        }
    }
}
