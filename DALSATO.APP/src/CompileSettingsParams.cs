/*
 * Holds a source file name, command-line arguments and two flags, one for cancelled and one for
 * updated, as plain fields.
 */
namespace DALSATO.APP
{
    #region Using directives


    #endregion

    internal class CompileSettingsParams {

        internal string         SourceFilename;
        internal string[]       CommandLine;
        internal bool           Cancelled;
        internal bool           Updated;
    }

}
