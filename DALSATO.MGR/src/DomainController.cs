/*
 * Loads generator types from assembly files on demand and forwards template generation and
 * variable queries to them. Both public methods turn a definition into an .atc file path, then
 * LoadGeneratorFile either returns a cached instance keyed by the lowercased path alone or loads
 * the file's bytes, creates the named type and caches it.
 */
using System;
using System.Reflection;
using System.Collections;
using System.IO;
using DALSATO.GEN;

namespace DALSATO.MGR
{
    public class DomainController : AppDomainClass, RemoteDomainManager
    {
        /// <summary>
        /// Maps lowercased .atc paths to Generator instances, so paths differing only in case share
        /// one entry.
        /// </summary>
        private Hashtable AssemblyCache = new Hashtable();

        public bool GenerateTemplate(bool debug, GeneratorDefinition defn, string pipename, GeneratorConfig config, bool closepipe, out string message)
        {
            return this.LoadGenerator(defn).GenerateTemplate(debug, pipename, config, closepipe, out message);
        }

        public Hashtable GetTemplateVariables(GeneratorDefinition defn, GeneratorConfig config)
        {
            return this.LoadGenerator(defn).GetTemplateVariables(config);
        }

        private Generator LoadGenerator(GeneratorDefinition defn)
        {
            // Example: path "gens" and assembly "Foo" give "gens/Foo.atc" where the separator is
            // '/'.
            string filename = defn.path + Path.DirectorySeparatorChar + defn.assembly + ".atc";

            return LoadGeneratorFile(filename, defn.type);
        }

        private Generator LoadGeneratorFile(string filename, string typename)
        {
            Generator g;

            if (AssemblyCache.ContainsKey(filename.ToLower()))
            {
                g = (Generator)AssemblyCache[filename.ToLower()];
            }
            else
            {
                // Config is read only on a cache miss, before the assembly loads.
                DalsatoConfig.ReadConfig();

                Assembly a = Assembly.Load(Utilities.LoadAssemblyFile(filename));

                if (a == null)
                {
                    throw new GeneratorException("Cannot load assembly '" + filename + "'");
                }
                else
                {
                    // CreateInstance returns null for an unknown type name, which triggers the
                    // exception below.
                    g = (Generator)a.CreateInstance(typename);

                    if (g == null)
                    {
                        throw new GeneratorException("Could not load type '" + typename + "' from assembly '" + filename + "'");
                    }
                    else
                    {
                        // Only successful loads are cached, so a failed file is attempted again on
                        // the next call.
                        AssemblyCache[filename.ToLower()] = g;
                    }
                }
            }

            return g;
        }
    }
}
