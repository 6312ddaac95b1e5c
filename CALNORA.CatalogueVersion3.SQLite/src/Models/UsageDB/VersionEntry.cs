/*
 * Stores one version as separate int major, minor and patch parts, together with a VersionID and
 * an Introduced DateTime. The three-part split matches the version ints of
 * PersistentUsageEntryDTO. Properties are unchecked get/set pairs, and a new instance holds 0 in
 * every int and DateTime.MinValue in Introduced.
 */
using System;

namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class VersionEntry
    {
        private int _versionid;
        private int _majorversion;
        private int _minorversion;
        private int _patchversion;
        private DateTime _introduced;

        public int VersionID
        {
            get
            {
                return _versionid;
            }

            set
            {
                _versionid = value;
            }
        }
        public int MajorVersion
        {
            get
            {
                return _majorversion;
            }

            set
            {
                _majorversion = value;
            }
        }
        public int MinorVersion
        {
            get
            {
                return _minorversion;
            }

            set
            {
                _minorversion = value;
            }
        }
        public int PatchVersion
        {
            get
            {
                return _patchversion;
            }

            set
            {
                _patchversion = value;
            }
        }
        public DateTime Introduced
        {
            get
            {
                return _introduced;
            }

            set
            {
                _introduced = value;
            }
        }

        public VersionEntry()
        {

        }

    }
}
