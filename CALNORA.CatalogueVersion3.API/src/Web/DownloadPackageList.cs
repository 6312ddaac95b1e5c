using System.Collections.Generic;
using System.Linq;

namespace CALNORA.CatalogueVersion3.API.Web
{
    /// <summary>
    /// A prioritised download queue. Every change re-sorts it so that Next always takes the first
    /// entry.
    /// </summary>
    public class DownloadPackageList
    {
        #region Eventdeklarations

        public event System.Action<int> CountChanged;

        #endregion Eventdeklarations

        #region Variables

        private List<DownloadPackageListEntry> _packages;

        #endregion Variables

        #region Properties

        private List<DownloadPackageListEntry> Packages
        {
            get { return _packages; }
            set { _packages = value; }
        }

        /// <summary>
        /// Number of entries of the package list
        /// </summary>
        public int Count
        {
            get { return Packages.Count; }
        }

        /// <summary>
        /// Total size of all packages of the list in byte
        /// </summary>
        public long PackageListSizeInByte
        {
            get
            {
                long packagesSize = 0;
                // The sum is taken in the lock, so concurrent Add or Next calls cannot change the
                // list while it is read.
                lock (Packages)
                {
                    Packages.ForEach(x => packagesSize += x.DownloadPackage.Size.SizeInByte);
                }
                return packagesSize;
            }
        }

        #endregion Properties

        #region Constructors

        public DownloadPackageList()
        {
            Packages = new List<DownloadPackageListEntry>();
        }

        #endregion Constructors

        #region Packages Add

        /// <summary>
        /// Add a range of items to the package list with normal priority
        /// </summary>
        /// <param name="downloadPackages">The list of packages to add</param>
        /// <param name="packageTag">The tag for the bunch of packages (maybe a catalogue id...)</param>
        public void AddRange(List<IDownloadPackage> downloadPackages, string packageTag)
        {
            AddRange(downloadPackages, Priority.Normal, packageTag);
        }

        /// <summary>
        /// Add a range of items to the package list with a special priority
        /// </summary>
        /// <param name="downloadPackages">The list of packages to add</param>
        /// <param name="priority">The priority for the bunch of packages (you can modify it for a single item later)</param>
        /// <param name="packageTag">The tag for the bunch of packages (maybe a catalogue id...)</param>
        public void AddRange(List<IDownloadPackage> downloadPackages, Priority priority, string packageTag)
        {
            foreach (var downloadPackage in downloadPackages)
            {
                AddPackage(downloadPackage, priority, packageTag);
            }
            // The count event is raised once for the whole batch, not once for each package.
            RaiseCountChanged();
            SortPackageList();
        }

        /// <summary>
        /// Add a single item to the download list with normal priority
        /// </summary>
        /// <param name="downloadPackage">The package to add</param>
        /// <param name="packageTag">The tag for the package (maybe a catalogue id...)</param>
        public void Add(IDownloadPackage downloadPackage, string packageTag)
        {
            Add(downloadPackage, Priority.Normal, packageTag);
        }

        /// <summary>
        /// Add a single item with a special priority to the download list
        /// </summary>
        /// <param name="downloadPackage">The package to add</param>
        /// <param name="priority">The priority for the package (you can modify it later)</param>
        /// <param name="packageTag">The tag for the package (maybe a catalogue id...)</param>
        public void Add(IDownloadPackage downloadPackage, Priority priority, string packageTag)
        {
            AddPackage(downloadPackage, priority, packageTag);
            RaiseCountChanged();
            SortPackageList();
        }

        /// <summary>
        /// Internal method to add an entry
        /// </summary>
        /// <param name="downloadPackage">The package to add</param>
        /// <param name="priority">The priority for the package (you can modify it later)</param>
        /// <param name="packageTag">The tag for the package (maybe a catalogue id...)</param>
        private void AddPackage(IDownloadPackage downloadPackage, Priority priority, string packageTag)
        {
            DownloadPackageListEntry packageLE = new DownloadPackageListEntry(downloadPackage, priority, packageTag);
            lock (Packages)
            {
                Packages.Add(packageLE);
            }
        }

        #endregion Packages Add

        #region Packages Remove

        /// <summary>
        /// Gives the next package according to the priority...
        /// </summary>
        /// <returns>The package with the highest priority...</returns>
        public IDownloadPackage Next()
        {
            IDownloadPackage downloadPackage = null;
            // Count is read in the lock, so no other thread can take the last entry between this
            // check and First().
            lock (Packages)
            {
                if (Count > 0)
                {
                    downloadPackage = Packages.First().DownloadPackage;
                    Packages.RemoveAt(0);
                }
            }
            return downloadPackage;
        }


        /// <summary>
        /// Change priority off a bunch of items
        /// </summary>
        /// <param name="packageTag">The tag of the bunch of items</param>
        /// <param name="newPriority">new priority</param>
        public void ChangePriority(string packageTag, Priority newPriority)
        {
            lock (Packages)
            {
                // FindAll never returns null. With no match, the list is empty and nothing
                // changes.
                List<DownloadPackageListEntry> items = Packages.FindAll(x => x.PackageTag.Equals(packageTag));
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        item.Priority = newPriority;
                    }
                }
            }
            // The sort runs in its own lock after the changes, so Next can briefly see the old
            // order.
            SortPackageList();
        }


        /// <summary>
        /// Change priority of an item, on which package name and tag is equal the search variables.
        /// This is important for select mutliple assets from different catalogue sections...
        /// Now assets from section A and assets from section B could have the same name.
        /// Changing of the priority must be independend from the selected asset from section A or the selected asset from section B
        /// </summary>
        /// <param name="packageName">The name of the single package</param>
        /// <param name="packageTag">The tag of the bunch of items</param>
        /// <param name="newPriority">The new priority</param>
        public void ChangePriority(string packageName, string packageTag, Priority newPriority)
        {
            lock (Packages)
            {
                // Only the first match is changed, because this uses Find and not FindAll.
                DownloadPackageListEntry item = Packages.Find(x => x.PackageTag.Equals(packageTag) && x.DownloadPackage.PackageName.Equals(packageName));
                if (item != null) item.Priority = newPriority;
            }
            SortPackageList();
        }

        /// <summary>
        /// Changes the priority of a bunch of downloadPackages...
        /// </summary>
        /// <param name="downloadPackages">List off downloadpackages to change their priority</param>
        /// <param name="newPriority">The new priority</param>
        public void ChangePriority(List<IDownloadPackage> downloadPackages, Priority newPriority)
        {
            foreach (var downloadPackage in downloadPackages)
            {
                ChangePriorityOfDownloadPackage(downloadPackage, newPriority);
            }
            SortPackageList();
        }

        /// <summary>
        /// Same as as the other method but only for a single item
        /// </summary>
        /// <param name="downloadPackage">The package to change its priority</param>
        /// <param name="newPriority">The new priority</param>
        public void ChangePriority(IDownloadPackage downloadPackage, Priority newPriority)
        {
            ChangePriorityOfDownloadPackage(downloadPackage, newPriority);
            SortPackageList();
        }

        /// <summary>
        /// Internal method to change packages priority
        /// </summary>
        /// <param name="package">The package that should change its priority</param>
        /// <param name="newPriority">The new priority</param>
        private void ChangePriorityOfDownloadPackage(IDownloadPackage package, Priority newPriority)
        {
            lock (Packages)
            {
                // Equality here is the package's own Equals. Duplicates are possible, and only the
                // first one gets the new priority.
                DownloadPackageListEntry item = Packages.Find(x => x.DownloadPackage.Equals(package));
                if (item != null) item.Priority = newPriority;
            }
        }


        /// <summary>
        /// Removes all packages off the list, where the tag name is equal to the search parameter
        /// </summary>
        /// <param name="packageTag">Search criteria for bunch of items to delete</param>
        public void Remove(string packageTag)
        {
            lock (Packages)
            {
                Packages.RemoveAll(x => x.PackageTag.Equals(packageTag));
            }
            RaiseCountChanged();
            SortPackageList();
        }

        /// <summary>
        /// Removes a bunch of downloadpackages
        /// </summary>
        /// <param name="downloadPackages">List off downloadpackages to delete</param>
        public void Remove(List<IDownloadPackage> downloadPackages)
        {
            foreach (var downloadPackage in downloadPackages)
            {
                Remove(downloadPackage);
            }
            // CountChanged is raised once for each package and then once more for the whole batch.
            RaiseCountChanged();
            SortPackageList();
        }

        /// <summary>
        /// Same as the other method but only for a single item
        /// </summary>
        /// <param name="downloadPackage">The package to delete</param>
        public void Remove(IDownloadPackage downloadPackage)
        {
            RemoveDownloadPackage(downloadPackage);
            RaiseCountChanged();
            SortPackageList();
        }

        /// <summary>
        /// Internal method to remove a package
        /// </summary>
        /// <param name="downloadPackage">The package to remove</param>
        private void RemoveDownloadPackage(IDownloadPackage downloadPackage)
        {
            lock (Packages)
            {
                Packages.RemoveAll(x => x.DownloadPackage.Equals(downloadPackage));
            }
        }

        /// <summary>
        /// Clears the whole package list...
        /// </summary>
        public void Clear()
        {
            lock (Packages)
            {
                Packages.Clear();
            }
            RaiseCountChanged();
        }

        #endregion Packages Remove

        #region Events

        private void RaiseCountChanged()
        {
            if (CountChanged != null) CountChanged(Count);
        }

        #endregion Events

        #region Helper

        /// <summary>
        /// Sorts the package list, according to the priority of the items
        /// </summary>
        private void SortPackageList()
        {
            lock (Packages)
            {
                // List.Sort is not stable, so entries with the same priority can change their
                // relative order on every sort.
                Packages.Sort();
            }
        }

        #endregion Helper
    }

}
