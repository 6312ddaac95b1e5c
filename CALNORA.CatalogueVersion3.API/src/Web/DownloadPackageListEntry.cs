/*
 * Holds one queued download together with its priority and a tag that groups packages added
 * together, and supplies the ordering DownloadPackageList uses when it sorts. Ordering looks only
 * at priority, while equality looks at all three fields.
 */
using System;

namespace CALNORA.CatalogueVersion3.API.Web
{
    public class DownloadPackageListEntry : IComparable<DownloadPackageListEntry>, IEquatable<DownloadPackageListEntry>
    {
        private Priority _priority;
        private string _packageTag; // For example aftermarket or offline manual -- Tags together, if one offline manual is in for aftermarket and offline manual queue
        private IDownloadPackage _downloadPackage;

        public Priority Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }
        public string PackageTag
        {
            get { return _packageTag; }
            set { _packageTag = value; }
        }
        public IDownloadPackage DownloadPackage
        {
            get { return _downloadPackage; }
            set { _downloadPackage = value; }
        }

        public DownloadPackageListEntry(IDownloadPackage package, string tag)
        {
            Initialize(package, Priority.Normal, tag);
        }

        public DownloadPackageListEntry(IDownloadPackage package, Priority priority, string tag)
        {
            Initialize(package, priority, tag);
        }

        private void Initialize(IDownloadPackage package, Priority priority, string tag)
        {
            this.DownloadPackage = package;
            this.Priority = priority;
            this.PackageTag = tag;
        }

        public override string ToString()
        {
            return string.Format("Download Package: {0} Priority: {1} PackageTag: {2} ", DownloadPackage.PackageName, Priority, PackageTag);
        }

        /// <summary>
        /// Compares the underlying enum values, so the priority with the lower value sorts first
        /// and is the one DownloadPackageList.Next returns first. Tag and package are ignored, and
        /// because List.Sort is not stable, entries of equal priority keep no guaranteed order.
        /// </summary>
        public int CompareTo(DownloadPackageListEntry other)
        {
            return Priority.CompareTo(other.Priority);
        }

        /// <summary>
        /// Stricter than CompareTo: two entries of equal priority are equal only if their tag and
        /// package also match.
        /// </summary>
        public bool Equals(DownloadPackageListEntry other)
        {
            if (other == null) return false;
            return Priority.Equals(other.Priority) && PackageTag.Equals(other.PackageTag) && DownloadPackage.Equals(other.DownloadPackage);
        }
    }

}
