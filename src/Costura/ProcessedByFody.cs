/*
 * Loads bundled libraries from the program's own embedded resources when the runtime cannot find
 * them on disk. Attach hooks ResolveAssembly onto the app domain's AssemblyResolve event once.
 * Each request first checks a cache of names already known to be missing. It then reuses an
 * already loaded assembly with the same name and culture, and only after that inflates the
 * matching resource into memory and loads it. The static constructor fills the name-to-resource
 * map before any of this runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;

internal class ProcessedByFody
{
    internal const string FodyVersion = "3.0.3.0";
    internal const string Costura = "2.0.1.0";
}

namespace Costura
{
    internal static class AssemblyLoader
    {
        static object nullCacheLock;
        /// <summary>
        /// Full names that found no resource once; later requests for them return null at once, and
        /// access is guarded by nullCacheLock because resolve events can arrive on several threads.
        /// </summary>
        static Dictionary<string, bool> nullCache;
        /// <summary>
        /// Maps a lower-case, culture-prefixed assembly name to its manifest resource name;
        /// symbolNames does the same for symbol files and is left empty, so every assembly loads
        /// without symbols.
        /// </summary>
        static Dictionary<string, string> assemblyNames;
        static Dictionary<string, string> symbolNames;

        private static string CultureToString(System.Globalization.CultureInfo culture)
        {
            // A null culture and the invariant culture both compare as an empty name, so a neutral
            // request matches a neutral loaded assembly.
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        private static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                // Version and public key are ignored: a request for any version of linqtoexcel is
                // answered by whichever linqtoexcel is already loaded.
                if (String.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) &&
                    String.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return null;
        }

        private static void CopyTo(Stream source, Stream destination)
        {
            var buffer = new byte[81920];
            int read;

            // Copies chunk by chunk until Read returns zero, which marks the end of the source.
            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        private static Stream LoadStream(string fullname)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            // Names ending in ".compressed" hold deflate data; it is inflated fully into memory
            // and rewound to 0, so the caller can read it after the resource streams are disposed.
            if (fullname.EndsWith(".compressed"))
            {
                using (var stream = executingAssembly.GetManifestResourceStream(fullname))
                using (var compressStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();

                    CopyTo(compressStream, memStream);

                    memStream.Position = 0;
                    return memStream;
                }
            }
            // Uncompressed resources are returned as the manifest stream itself.
            return executingAssembly.GetManifestResourceStream(fullname);
        }

        private static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }
            // An unknown name gives null, which callers treat as not bundled.
            return null;
        }
        private static byte[] ReadStream(Stream stream)
        {
            // The buffer is sized from stream.Length, so the stream must report its length.
            var buffer = new byte[stream.Length];

            stream.Read(buffer, 0, buffer.Length);

            return buffer;
        }

        private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            // Keys are lower-case; a request for "LinqToExcel" with culture "de" becomes
            // "de.linqtoexcel".
            var name = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, name);
            }

            byte[] assemblyBytes;
            using (var assemblyStream = LoadStream(assemblyNames, name))
            {
                if (assemblyStream == null)
                {
                    // Returning null lets ResolveAssembly record the miss.
                    return null;
                }

                assemblyBytes = ReadStream(assemblyStream);
            }
            using (var symbolsStream = LoadStream(symbolNames, name))
            {
                if (symbolsStream != null)
                {
                    var symbolsBytes = ReadStream(symbolsStream);
                    return Assembly.Load(assemblyBytes, symbolsBytes);
                }
            }

            return Assembly.Load(assemblyBytes);
        }

        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            // The lock covers only the cache lookup, so loading runs outside it.
            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(e.Name))
                {
                    return null;
                }
            }

            var name = new AssemblyName(e.Name);
            // Reusing a loaded assembly keeps a second resolve for the same library from loading
            // its bytes again.
            var existingAssembly = ReadExistingAssembly(name);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, name);
            if (assembly == null)
            {
                lock (nullCacheLock)
                {
                    // The miss is recorded before the fallback, so later requests for this full
                    // name stop at the cache check.
                    nullCache[e.Name] = true;
                }

                // Retargetable names get one attempt through the normal loader.
                if ((name.Flags & AssemblyNameFlags.Retargetable) != 0)
                {
                    assembly = Assembly.Load(name);
                }
            }

            return assembly;
        }

        static AssemblyLoader()
        {
            nullCacheLock = new object();
            nullCache = new Dictionary<string, bool>();
            assemblyNames = new Dictionary<string, string>();
            symbolNames = new Dictionary<string, string>();
							// Keys are lower-case simple names, matching the keys built in
							// ReadFromEmbeddedResources.
							assemblyNames.Add("costura", "costura.costura.dll.compressed");
									assemblyNames.Add("linqtoexcel", "costura.linqtoexcel.dll.compressed");
									assemblyNames.Add("remotion.data.linq", "costura.remotion.data.linq.dll.compressed");
									assemblyNames.Add("remotion", "costura.remotion.dll.compressed");
									assemblyNames.Add("remotion.interfaces", "costura.remotion.interfaces.dll.compressed");
						}

        /// <summary>
        /// Stays 0 until the first Attach; Interlocked.Exchange lets only one caller subscribe the
        /// handler, even when Attach runs concurrently.
        /// </summary>
        private static int isAttached;

        public static void Attach()
        {
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            // The event fires only after normal probing fails, so copies found on disk take
            // precedence.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }
    }
}
