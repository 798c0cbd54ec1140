/*
 * Runs template generation in separate AppDomains, one for each generator folder, and reuses them
 * through a static cache keyed by the lower-cased folder path. Each instance holds a generator
 * definition made of a path, an assembly and a type. Its calls take the cache lock, fetch or
 * create the domain and its remote manager, then forward the work to that manager. A domain is
 * created over the generator folder with shadow-copied files, and the manager wrapper is built
 * inside it from a DLL beside the executable. The static Unload methods unload cached domains and
 * mark their entries invalid, so the next call for that path builds a fresh domain.
 */
namespace DALSATO.APP {

    using System;
    using System.IO;
    using System.Collections;

    using System.Runtime;
    using System.Runtime.Remoting;
    using System.EnterpriseServices;

    using System.Windows.Forms;

    using DALSATO.GEN;

    public class DomainManager {

        GeneratorDefinition defn = new GeneratorDefinition();

        /// <summary>
        /// Leaves assembly and type null. The remote manager receives the definition as given.
        /// </summary>
        public DomainManager (string path) {
            this.defn.path      = path;
            this.defn.assembly  = null;
            this.defn.type      = null;
        }

        public DomainManager (string path, string assembly, string type) {
            this.defn.path      = path;
            this.defn.assembly  = assembly;
            this.defn.type      = type;
        }

        /// <summary>
        /// Holds the static cache lock across both loading and the remote call. Generation calls
        /// from all instances therefore run one at a time, and Unload cannot run while a call is in
        /// progress. The status and message come straight from the remote manager.
        /// </summary>
        public bool GenerateTemplate (string pipename, GeneratorConfig config, bool closepipe, out string message) {

            bool status;
            RemoteDomainManager remote;
			
            lock (DomainCache) {

                remote = LoadRemoteDomain();
                status = remote.GenerateTemplate(DalsatoConfig.DebugEnabled, defn, pipename, config, closepipe, out message);
            }
            return status;
        }

        /// <summary>
        /// Follows the same locking pattern as GenerateTemplate. The table comes from the remote
        /// manager for this definition and config.
        /// </summary>
        public Hashtable GetTemplateVariables (GeneratorConfig config) {
            RemoteDomainManager remote;
            Hashtable hx;

            lock (DomainCache) {
                remote = LoadRemoteDomain();
                hx = remote.GetTemplateVariables(defn, config);
            }
            return hx;
        }

        /// <summary>
        /// Unload remote domains.
        /// </summary>
        public static void Unload() {

            lock (DomainCache) {

                // Entries are never removed from the cache. Only valid is cleared, so
                // LoadRemoteDomain later rebuilds the domain inside the same entry.
                foreach (string name in DomainCache.Keys) {

                    DomainInfo info = (DomainInfo) DomainCache[name];

                    if (info.valid) {
                        try {
                            // A domain that is already finalizing for unload is skipped, and its
                            // entry is left as it is.
                            if (! info.remote.IsFinalizingForUnload()) {						
                                if (DalsatoConfig.DebugEnabled) {
                                    Console.WriteLine("DEBUG: AppDomain unload '{0}'", info.remote.BaseDirectory);
                                }
                                AppDomain.Unload (info.remote);
                                info.valid = false;
                            }
                        }
                        catch (AppDomainUnloadedException x) {						
                            if (DalsatoConfig.DebugEnabled) {
                                Console.WriteLine("DEBUG: AppDomain unload error '{0}'", x.Message);
                            }
                            info.valid = false;
                        }
                    }
                }
            }
        }

        public static void Unload(string path) {

            // Lower-cased to match the keys LoadRemoteDomain stores. A path that is not in the
            // cache is ignored.
            string key = path.ToLower();

            lock (DomainCache) {               

                if (DomainCache.ContainsKey(key)) {
                    DomainInfo info = (DomainInfo) DomainCache[key];

                    if (info.valid) {
                        try {
                            if (! info.remote.IsFinalizingForUnload()) {						
                                if (DalsatoConfig.DebugEnabled) {
                                    Console.WriteLine("DEBUG: AppDomain unload '{0}'", info.remote.BaseDirectory);
                                }
                                AppDomain.Unload (info.remote);
                                info.valid = false;
                            }
                        }
                        catch (AppDomainUnloadedException x) {						
                            if (DalsatoConfig.DebugEnabled) {
                                Console.WriteLine("DEBUG: AppDomain unload error '{0}'", x.Message);
                            }
                            info.valid = false;
                        }
                    }
                }
            }
        }

        private RemoteDomainManager LoadRemoteDomain () {
            return LoadRemoteDomain(defn.path);
        }
	    
        /// <summary>
        /// Two paths that differ only in letter case share one cache entry. A new DomainInfo starts
        /// invalid, so it always goes through domain creation below.
        /// </summary>
        private static RemoteDomainManager LoadRemoteDomain (string path) {

            string key = path.ToLower();
		
            DomainInfo info;
		
            if (DomainCache.ContainsKey(key)) {
                info = (DomainInfo) DomainCache[key];
            }
            else {
                info = new DomainInfo ();
            }

            if (! info.valid) {
                info.remote = AppDomainLoad(path);

                // DALSATO.MGR.DomainController stays in here

                string wrapper  = "DALSATO.MGR.DomainController";
                string assembly = "DALSATO.MGR";
			
                // Builds the path of DALSATO.MGR.dll in the executable's folder. The executable
                // path is absolute, so its directory name already carries the root, and
                // Path.Combine returns that directory name unchanged.
                string filename = Path.Combine(Path.GetPathRoot(Application.ExecutablePath), Path.GetDirectoryName(Application.ExecutablePath)) + Path.DirectorySeparatorChar + assembly + ".dll";
                // Creates the wrapper inside the remote domain. Unwrap then yields a proxy, which
                // is cast to RemoteDomainManager.
                ObjectHandle wrapperHandle = info.remote.CreateInstanceFrom (filename, wrapper);
                if (wrapperHandle == null) {
                    throw new Exception ("Could not load remote domain manager in '" + path + "'");
                }

                try {
                    info.manager = (RemoteDomainManager) wrapperHandle.Unwrap();
                }
                catch (Exception x) {
                    throw new Exception ("Could not unwrap remote domain manager for '" + path + "', " + x.Message, x);
                }
                // Set only after unwrapping succeeds. On a failure above, the method throws and
                // the entry stays invalid. A new entry is not cached at all, because the insert
                // below is never reached.
                info.valid = true;
            }

            // DomainInfo is a reference type, so an existing entry was already updated in place.
            // Only a new one needs inserting.
            if (! DomainCache.ContainsKey(key)) {
                DomainCache[key] = info;
            }
            return info.manager;
        }

        /// <summary>
        /// Every domain gets the same friendly name. Its base is the generator folder, and shadow
        /// copying loads assemblies from copies, which leaves the files in that folder unlocked.
        /// </summary>
        private static AppDomain AppDomainLoad (string path) {

            string sandbox = "DALSATO.USER";
            AppDomain domain;

            AppDomainSetup setup = new AppDomainSetup();

            setup.ApplicationName = sandbox;
            setup.ApplicationBase = path;
            setup.ShadowCopyFiles = "true";

            domain = AppDomain.CreateDomain(sandbox, null, setup);
            // The generator core is not in the sandbox's base folder: load it there from its own file.
            domain.Load(typeof(Generator).Assembly.GetName());

            if (DalsatoConfig.DebugEnabled) {
                Console.WriteLine("DEBUG: AppDomain load '{0}'", domain.BaseDirectory);
            }
            return domain;
        }

        #region DomainCache

        /// <summary>
        /// Ties a domain to its manager proxy. valid says whether both can be used, and it is
        /// cleared after an unload.
        /// </summary>
        internal class DomainInfo  {

            internal AppDomain               remote;
            internal RemoteDomainManager     manager;
            internal bool                    valid = false;
        }

        /// <summary>
        /// Shared by every instance and also used as the lock object for all cache access.
        /// </summary>
        static Hashtable DomainCache = new Hashtable ();
	
        #endregion
    }
}
