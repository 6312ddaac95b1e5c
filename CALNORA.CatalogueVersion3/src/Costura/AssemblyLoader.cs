/*
 * Loads assemblies and native libraries packed into this executable as manifest resources. Attach
 * must run first: it sets the temporary folder, then extracts and loads the native libraries
 * listed for the current bitness while holding a machine-wide mutex, then hooks
 * AppDomain.AssemblyResolve. Each resolve request then tries, in order, a negative cache, the
 * assemblies already loaded, DLL or EXE files in the temporary folder, and the embedded resources,
 * which may be deflate-compressed and may carry symbols. The static constructor fills the lookup
 * tables that all these steps share.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Threading;
using System.Security.Principal;
using System.Text;
using System.IO.Compression;

namespace Costura
{
    internal static class AssemblyLoader
    {
        /// <summary>
        /// Holds requested names, as full strings, that the embedded resources could not supply; a
        /// later request for the same string returns null at once.
        /// </summary>
        static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        /// <summary>
        /// Set only by Attach. If ResolveAssembly runs before Attach, this is null when passed to
        /// Path.Combine, which throws.
        /// </summary>
        static string tempBasePath;

        /// <summary>
        /// Keys are lower-case simple names, with a culture prefix for satellite assemblies, mapped
        /// to manifest resource names; symbolNames uses the same keys for .pdb resources.
        /// </summary>
        static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        static readonly Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        /// <summary>
        /// Resource names of native libraries to extract and load in Attach; only the 32-bit list
        /// has an entry.
        /// </summary>
        static readonly List<string> preload32List = new List<string>();
        static readonly List<string> preload64List = new List<string>();

        /// <summary>
        /// Expected uppercase hex SHA1 of each extracted native library, keyed by resource name;
        /// every preloaded library needs an entry here.
        /// </summary>
        static readonly Dictionary<string, string> checksums = new Dictionary<string, string>();

        static AssemblyLoader()
        {
            checksums.Add("costura32.libmupdf.dll", "6EEAFA2E513461C931A08E8906CBBD95095A540C");
            assemblyNames.Add("log4net", "costura.log4net.dll.zip");
            assemblyNames.Add("microsoft.practices.enterpriselibrary.common", "costura.microsoft.practices.enterpriselibrary.common.dll.zip");
            assemblyNames.Add("microsoft.practices.enterpriselibrary.logging", "costura.microsoft.practices.enterpriselibrary.logging.dll.zip");
            assemblyNames.Add("moonpdflib", "costura.moonpdflib.dll.zip");
            symbolNames.Add("moonpdflib", "costura.moonpdflib.pdb.zip");
            assemblyNames.Add("mousekeyboardactivitymonitor", "costura.mousekeyboardactivitymonitor.dll.zip");
            assemblyNames.Add("newtonsoft.json", "costura.newtonsoft.json.dll.zip");
            assemblyNames.Add("calnora.catalogueversion3.api", "costura.calnora.catalogueversion3.api.dll.zip");
            symbolNames.Add("calnora.catalogueversion3.api", "costura.calnora.catalogueversion3.api.pdb.zip");
            assemblyNames.Add("calnora.catalogueversion3.assets", "costura.calnora.catalogueversion3.assets.dll.zip");
            symbolNames.Add("calnora.catalogueversion3.assets", "costura.calnora.catalogueversion3.assets.pdb.zip");
            assemblyNames.Add("calnora.catalogueversion3.collections", "costura.calnora.catalogueversion3.collections.dll.zip");
            symbolNames.Add("calnora.catalogueversion3.collections", "costura.calnora.catalogueversion3.collections.pdb.zip");
            assemblyNames.Add("calnora.catalogueversion3.converter", "costura.calnora.catalogueversion3.converter.dll.zip");
            symbolNames.Add("calnora.catalogueversion3.converter", "costura.calnora.catalogueversion3.converter.pdb.zip");
            assemblyNames.Add("calnora.catalogueversion3.exceptions", "costura.calnora.catalogueversion3.exceptions.dll.zip");
            symbolNames.Add("calnora.catalogueversion3.exceptions", "costura.calnora.catalogueversion3.exceptions.pdb.zip");
            assemblyNames.Add("calnora.catalogueversion3.searchapplication", "costura.calnora.catalogueversion3.searchapplication.dll.zip");
            symbolNames.Add("calnora.catalogueversion3.searchapplication", "costura.calnora.catalogueversion3.searchapplication.pdb.zip");
            assemblyNames.Add("calnora.catalogueversion3.sqlite", "costura.calnora.catalogueversion3.sqlite.dll.zip");
            symbolNames.Add("calnora.catalogueversion3.sqlite", "costura.calnora.catalogueversion3.sqlite.pdb.zip");
            assemblyNames.Add("calnora.catalogueversion3.updates", "costura.calnora.catalogueversion3.updates.dll.zip");
            symbolNames.Add("calnora.catalogueversion3.updates", "costura.calnora.catalogueversion3.updates.pdb.zip");
            assemblyNames.Add("calnora.extensions", "costura.calnora.extensions.dll.zip");
            symbolNames.Add("calnora.extensions", "costura.calnora.extensions.pdb.zip");
            assemblyNames.Add("system.data.sqlite", "costura.system.data.sqlite.dll.zip");
            preload32List.Add("costura32.libmupdf.dll");
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool SetDllDirectory(string lpPathName);

        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// A name with no registered resource is added to nullCache before the retargetable retry.
        /// So if that Assembly.Load raises a nested resolve for the same string, the nested call
        /// returns null instead of recursing.
        /// </summary>
        public static Assembly ResolveAssembly(string assemblyName)
        {
            if (nullCache.ContainsKey(assemblyName))
            {
                return null;
            }

            var name = new AssemblyName(assemblyName);

            var existing = ReadExistingAssembly(name);
            if (existing != null)
            {
                return existing;
            }

            var assembly = ReadFromDiskCache(tempBasePath, name);
            if (assembly != null)
            {
                return assembly;
            }

            assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, name);
            if (assembly == null)
            {
                nullCache.Add(assemblyName, true);
                // Only names whose flags equal exactly Retargetable get a normal load attempt;
                // every other unresolved name returns null.
                if (name.Flags == AssemblyNameFlags.Retargetable)
                {           
                        assembly = Assembly.Load(name);
                }
            }

            return assembly;
        }

        static string CultureToString(System.Globalization.CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        /// <summary>
        /// Matches on simple name and culture, ignoring case and version, so any loaded version of
        /// the name is reused. A null culture counts as the empty name, so it equals the neutral
        /// culture.
        /// </summary>
        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();
                if (string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return null;
        }

        /// <summary>
        /// In a 64-bit process "log4net" is probed as log4net.dll, then log4net.exe, in the folder,
        /// then as both in its "64" subfolder; the first file that exists is loaded with LoadFile.
        /// </summary>
        static Assembly ReadFromDiskCache(string tempBasePath, AssemblyName requestedAssemblyName)
        {
            var name = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, name);
            }
            var bitness = IntPtr.Size == 8 ? "64" : "32";

            var path = Path.Combine(tempBasePath, name + ".dll");
            if (File.Exists(path))
            {
                return Assembly.LoadFile(path);
            }

            path = Path.ChangeExtension(path, "exe");
            if (File.Exists(path))
            {
                return Assembly.LoadFile(path);
            }

            path = Path.Combine(Path.Combine(tempBasePath, bitness), name + ".dll");
            if (File.Exists(path))
            {
                return Assembly.LoadFile(path);
            }

            path = Path.ChangeExtension(path, "exe");
            if (File.Exists(path))
            {
                return Assembly.LoadFile(path);
            }

            return null;
        }

        /// <summary>
        /// Copies in 81920-byte chunks until Read returns zero.
        /// </summary>
        private static void CopyTo(Stream source, Stream destination)
        {
            var array = new byte[81920];
            int count;
            while ((count = source.Read(array, 0, array.Length)) != 0)
            {
                destination.Write(array, 0, count);
            }
        }

        static Stream LoadStream(string fullname)
        {
            var thisAssembly = Assembly.GetExecutingAssembly();

            // A ".zip" resource holds deflate data, which is decompressed whole into memory and
            // rewound so callers read from the start. The resource streams are disposed, and only
            // the MemoryStream is returned.
            if (fullname.EndsWith(".zip"))
            {
                using (var arch = thisAssembly.GetManifestResourceStream(fullname))
                using (var stream = new DeflateStream(arch, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();
                    CopyTo(stream, memStream);
                    memStream.Position = 0;
                    return memStream;
                }
            }

            // An uncompressed resource is returned as the raw resource stream, which the caller
            // disposes.
            return thisAssembly.GetManifestResourceStream(fullname);
        }

        /// <summary>
        /// Returns null when the name has no entry in the given table.
        /// </summary>
        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }
            return null;
        }

        /// <summary>
        /// Makes one Read into a buffer of the stream's full length; for a MemoryStream from
        /// LoadStream, that fills the buffer.
        /// </summary>
        static byte[] ReadStream(Stream stream)
        {
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        /// <summary>
        /// Builds the key the same way as the disk cache, in lower case with "culture." in front
        /// for satellites, such as "de.foo" for culture de. Returns null when no assembly resource
        /// is registered. A symbol resource, if present, is loaded together with the assembly.
        /// </summary>
        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var name = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, name);
            }

            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, name))
            {
                if (stream == null) return null;
                assemblyData = ReadStream(stream);
            }

            using (var stream = LoadStream(symbolNames, name))
            {
                if (stream != null)
                {
                    var symbolsData = ReadStream(stream);
                    return Assembly.Load(assemblyData, symbolsData);
                }
            }
            return Assembly.Load(assemblyData);
        }

        static void CreateDirectory(string tempBasePath)
        {
            if (!Directory.Exists(tempBasePath))
            {
                Directory.CreateDirectory(tempBasePath);
            }
        }

        /// <summary>
        /// "costura.log4net.dll.zip" becomes "log4net.dll". In a 32-bit process
        /// "costura32.libmupdf.dll" loses its 10-character prefix and becomes libmupdf.dll under a
        /// "32" folder. In a 64-bit process that name matches neither prefix and is kept whole.
        /// </summary>
        static string ResourceNameToPath(string lib)
        {
            var bitness = IntPtr.Size == 8 ? "64" : "32";

            var path = lib;
            if (lib.StartsWith("costura" + bitness + "."))
            {
                var name = lib.Substring(10);
                path = Path.Combine(bitness, name);
            }
            else if (lib.StartsWith("costura."))
            {
                var name = lib.Substring(8);
                path = name;
            }

            if (path.EndsWith(".zip"))
            {
                path = path.Substring(0, path.Length - 4);
            }

            return path;
        }

        /// <summary>
        /// Opens the file with FileShare.ReadWrite so it can be read while another process has it
        /// open. Each of the 20 hash bytes is written as two uppercase hex digits, giving 40
        /// characters to compare with the stored value.
        /// </summary>
        static string CalculateChecksum(string filename)
        {
            using (var md5 = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var fs = new BufferedStream(md5))
            using (var sha1 = new SHA1Managed())
            {
                var hash = sha1.ComputeHash(fs);
                var sb = new StringBuilder(2 * hash.Length);
                foreach (var b in hash)
                {
                    sb.AppendFormat("{0:X2}", b);
                }
                return sb.ToString();
            }
        }

        static void InternalPreloadUnmanagedLibraries(string tempBasePath, IEnumerable<string> libs, Dictionary<string, string> checksums)
        {
            foreach (var lib in libs)
            {
                var path = ResourceNameToPath(lib);

                var unmanagedDllPath = Path.Combine(tempBasePath, path);

                // A file that fails the ordinal, case-sensitive comparison is deleted so that it
                // is extracted again; a library with no checksum entry throws
                // KeyNotFoundException.
                if (File.Exists(unmanagedDllPath))
                {
                    if (CalculateChecksum(unmanagedDllPath) != checksums[lib])
                    {
                        File.Delete(unmanagedDllPath);
                    }
                }

                if (!File.Exists(unmanagedDllPath))
                {
                    using (var stream = LoadStream(lib))
                    using (var file = File.OpenWrite(unmanagedDllPath))
                    {
                        CopyTo(stream, file);
                    }
                    // A null new name tells MoveFileEx to delete the file rather than move it; the
                    // call's result is ignored, so loading continues either way.
                    MoveFileEx(unmanagedDllPath, null, 4);
                }
            }

            // Adding the base folder to the native search path lets the loaded libraries find
            // their own dependencies there. Each .dll is then loaded by full path, so later
            // imports by the same module name find it already loaded.
            SetDllDirectory(tempBasePath);
            foreach (var lib in libs)
            {
                var path = ResourceNameToPath(lib);
                if (path.EndsWith(".dll"))
                {
                    LoadLibrary(Path.Combine(tempBasePath, path));
                }
            }
        }

        static void PreloadUnmanagedLibraries(string hash, string tempBasePath, IEnumerable<string> libs, Dictionary<string, string> checksums)
        {
            // The "Global\" prefix makes the mutex visible across sessions, so every process using
            // the same hash shares it; the access rule lets any account open it.
            var mutexId = string.Format("Global\\Costura{0}", hash);
            using (var metadataMutex = new Mutex(false, mutexId))
            {
                var mutexSecurity = new System.Security.AccessControl.MutexSecurity();
                var rule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                mutexSecurity.AddAccessRule(rule);
                metadataMutex.SetAccessControl(mutexSecurity);

                var hasHandle = false;
                try
                {
                    try
                    {
                        // Waits up to 60000 ms and throws TimeoutException if another process
                        // still holds the mutex.
                        hasHandle = metadataMutex.WaitOne(60000, false);
                        if (hasHandle == false)
                            throw new TimeoutException("Timeout waiting for exclusive access");
                    }
                    catch (AbandonedMutexException)
                    {
                        // An abandoned mutex still grants ownership to this thread, so the work
                        // goes ahead and the mutex is released below.
                        hasHandle = true;
                    }

                    var bitness = IntPtr.Size == 8 ? "64" : "32";

                    // Directory.CreateDirectory also creates missing parents, so this creates the
                    // base folder too.
                    CreateDirectory(Path.Combine(tempBasePath, bitness));

                    InternalPreloadUnmanagedLibraries(tempBasePath, libs, checksums);
                }
                finally
                {
                    if (hasHandle)
                        metadataMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Must run before any embedded assembly is needed: the folder and native libraries are set
        /// up first, and only then is the resolve handler added.
        /// </summary>
        public static void Attach()
        {
            var hash = "1D594723BF84740EBD4F112178B2DBCB";
            tempBasePath = Path.Combine(Path.Combine(Path.GetTempPath(), "Costura"), hash);

            // IntPtr.Size is 8 in a 64-bit process. Its list is empty, so there only the folders
            // and SetDllDirectory take effect.
            var preloadList = IntPtr.Size == 8 ? preload64List : preload32List;
            PreloadUnmanagedLibraries(hash, tempBasePath, preloadList, checksums);

            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => ResolveAssembly(e.Name);
        }
    }
}
