using System;

namespace DALSATO.GEN
{
    /// <summary>
    /// This interface must be supported by any <see cref="System.MarshalByRefObject">MarshalByRefObject</see> instantiated in the transient AppDomain.
    /// In fact, the assembly <see cref="System.Reflection.Assembly">Assembly</see> is loaded in the transient AppDomain and any object implementing
    /// this interface which is instantiated by Dalsato generator is a RemoteDomainManager.
    /// Dalsato generator uses the GenerateTemplate method to run the generation of the templates.
    /// </summary>
    public interface RemoteDomainManager
    {
        /// <summary>
        /// Returns true when generation succeeds; the out message carries the text reported back
        /// either way. Arguments must be marshalable across the AppDomain boundary.
        /// </summary>
        bool GenerateTemplate(bool debug,GeneratorDefinition defn, string pipename, GeneratorConfig config, bool closepipe, out string message);
        /// <summary>
        /// Returns a non-generic Hashtable of the variables the template declares.
        /// </summary>
        System.Collections.Hashtable GetTemplateVariables(GeneratorDefinition defn, GeneratorConfig config);
    }
}
