/*
 * Turns a template source file into a compiled .NET assembly in four passes that must run in
 * order, each reading fields the earlier ones set. Compile resets the per-run state. Pass 1 reads
 * the definition header and fills the template-variable table. Pass 2 scans the template body and
 * writes an intermediate C# class whose GenerateSource method replays the literal text and tag
 * code through _igen. Pass 3 writes the definition back and builds a resource file, and pass 4
 * compiles the intermediate file with the CodeDom C# compiler. In pass 2, ProcessTag dispatches
 * command tags to the Directive methods, which share the parser position, the @IF and @SELECT
 * stacks, the clip writers and the user-code markers; all generated code goes through WriteLine.
 */
using DALSATO.GEN;

using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Threading;
using Microsoft.CSharp;
using Microsoft.Win32;
using System.Xml.XPath;

namespace DALSATO.APP {
/// <summary>
/// This class controls the compiling of a Dalsato Source file
/// </summary>
public class DalsatoCompiler {
	/// <summary>
	/// Type given to a template whose file has no definition header at all.
	/// </summary>
	private const GeneratorType DefaultGeneratorType = GeneratorType.Template;
	private const int MaximumDepth = 32 ;
	private const int SelectMaxDepth = 32 ;
	/// <summary>
	/// Suffix appended to substituted expressions so the generated code always hands a string to
	/// GenWrite or to string concatenation.
	/// </summary>
	private const string StringFormat = ".ToString()" ;

    /// <summary>
    /// Does nothing; every field a compile depends on is reset at the start of Compile().
    /// </summary>
    public DalsatoCompiler() {

	}

    public void ParseCommandLine(string[] args) {
	
    }

    /// <summary>
    /// Stores the file name and runs the full four-pass pipeline; the debugger attributes make the
    /// debugger step over it rather than into it.
    /// </summary>
    [DebuggerHidden]
    [DebuggerStepThrough]
    public bool Compile(string filename) {
        ParamInputFileName = filename;
        return Compile();
    }
    
    [DebuggerStepThrough]
    [DebuggerHidden]
    public bool Compile() {
        // The input is checked before any license work or temp-file creation, so a bad path fails
        // without side effects.
        if (!File.Exists(ParamInputFileName)) {
            throw new CompilerException("The file '" + ParamInputFileName + "' does not exist");
        }
        Console.WriteLine("Compiling ...  Initialising (" + ParamInputFileName + ")");

		// Debug-only diagnostics; GetTotalMemory(true) forces a collection before measuring, so
		// the figure reflects live memory.
		if (DalsatoConfig.DebugEnabled) {
			int numThreads = Process.GetCurrentProcess().Threads.Count;
			long mem = GC.GetTotalMemory(true);	
			Console.WriteLine("Compiling ... threads: {0} memory: {1}", numThreads, mem );
		}
       
		// A ThreadAbortException is reset and rethrown as CompilerException, so a cancelled
		// compile reaches the caller as an ordinary compiler error instead of an abort that keeps
		// propagating.
		try {
			LicenseManager.CheckCompilerLicense();
		}
		catch (ThreadAbortException) {
			// shutting down
			Thread.ResetAbort();
			throw new CompilerException("Compile cancelled");
		}
		catch (LicenseException ex) {
			throw new CompilerException(ex.Message,ex);
		}

        if (!File.Exists(ParamInputFileName)) {
            throw new CompilerException("File '" + ParamInputFileName + "' does not exist");
        }

        // temporary file is in the form
        // Template.Generator () {
        //   void GenerateSource( IGenerator _igen ) {
        // }
        // }

        // setup output file
        if (TemporaryCompilerFile == null) {
            // The temp file is created only once per instance and then reused by later compiles on
            // that instance; File.CreateText in pass 2 overwrites its contents.
            TemporaryCompilerFile = Path.GetTempFileName();
        }
        if (DalsatoConfig.DebugEnabled) {
            Console.WriteLine("DEBUG: Output file is '" + TemporaryCompilerFile + "'");
        }

        // Per-run state is cleared here because one instance can compile several times, and tables
        // such as ClipList, LoadReferences and UserCodeIdentifiers would otherwise carry entries
        // into the next run.
        UserCodeIdentifiers = new Hashtable();
        LastUserId = null;
        LastUserLocation = null;
        _TemplateVariables = new Hashtable();
        // Must match the namespace that WritePrologue writes ("DALSATO.USER"), because pass 3
        // builds TypeName from it.
        ParamNameSpace = "DALSATO.USER";
        ParamResourceFileName = null;
        LineNumber = 0;
        LineBuffer = "";
        LineOffset = 0;
        DefinitionChanged = false;
        // First source line to process, 0 = first line, etc
        ParamInputStartLine = 0;

        CurrentDepth = 0;
        ClipList = new Hashtable();
        ClipName = new Hashtable();
        LoadReferences = new Hashtable();
        SelectDepth = 0;
        _sw = null;


        // Do the grunt work

        // pass 1 - grab attributes from source template file and fix up
        if (!CompilePass1()) {
            // A false from any pass stops the pipeline at once; the temp file is then left on disk
            // and nothing after that pass runs.
            return false;
        }

        // pass 2 - translate source to c#
        if (!CompilePass2()) {
            return false;
        }

        // pass 3 - modify source template file
        if (!CompilePass3()) {
            return false;
        }

        // pass 4 - compile source
        if (!CompilePass4()) {
            return false;
        }
        // Successful ..

        if (!DalsatoConfig.DebugEnabled) {
            // In debug mode the intermediate C# file stays on disk; its path was printed earlier.
            File.Delete(TemporaryCompilerFile);
        }
        Console.WriteLine("Compiling ...  Complete at " + DateTime.Now);

		if (DalsatoConfig.DebugEnabled) {
			int numThreads = Process.GetCurrentProcess().Threads.Count;
			long mem = GC.GetTotalMemory(true);	
			Console.WriteLine("Compiling ... threads: {0} memory: {1}", numThreads, mem );
		}

        return true;
    }

    /// <summary>
    /// Pass 1 - Set some default attribute values
    /// </summary>
    private bool CompilePass1() {

        // Pass 1 fills _TemplateVariables and validates the header; it only writes to the source
        // file indirectly, through DefinitionChanged, which pass 3 reads.
        Console.WriteLine("Compiling ...  STEP 1 - set default template variables");

        // Besides the definition, which may be null, this returns through the out parameter the
        // number of header lines; pass 2 skips that many lines before treating text as template
        // body.
        SourceTemplateDefinition = TemplateFile.ReadTemplateDefinition(ParamInputFileName, out ParamInputStartLine);
        DefinitionChanged = false;

        // default some attributes

        // Type attribute
        if (SourceTemplateDefinition == null) {
            // A file without a header gets a fresh definition of the default type; setting
            // DefinitionChanged makes pass 3 write the new header back into the source file.
            SourceTemplateDefinition = new TemplateDefinition();
            SourceTemplateDefinition.Type = DefaultGeneratorType;
            DefinitionChanged = true;
        }

        // UID attribute
        if (SourceTemplateDefinition.UID == System.Guid.Empty) {
            // The UID names both the generated class and the output assembly, so a new one is
            // saved back into the file; later compiles then reuse it and overwrite the same
            // assembly.
            SourceTemplateDefinition.UID = System.Guid.NewGuid();
            DefinitionChanged = true;
        }

        // Custom templates derive from a user-supplied type in a user assembly, so both attributes
        // are required; every other type must have neither, or compilation stops here.
        if (SourceTemplateDefinition.Type == GeneratorType.Custom) {
            if (!DalsatoConfig.CustomEnabled) {
                throw new CompilerException("CUSTOM templates cannot be compiled");
            }
            if (SourceTemplateDefinition.CustomAssembly == null || SourceTemplateDefinition.CustomAssembly.Length == 0) {
                throw new CompilerException("CustomAssembly attribute required");
            }
            if (SourceTemplateDefinition.CustomType == null || SourceTemplateDefinition.CustomType.Length == 0) {
                throw new CompilerException("CustomType attribute required");
            }
        }
		else {
			if (SourceTemplateDefinition.CustomAssembly != null || SourceTemplateDefinition.CustomType != null) {
				throw new CompilerException("CustomAssembly and CustomType attributes are not allowed");
			}
		}

        // check the output language, if specified
        if (SourceTemplateDefinition.Output != null && SourceTemplateDefinition.Output.Language != null) {
            // The language is validated up front, and @USERCODE checks it again before loading its
            // user-code markers.
            if (!Language.ValidLanguage(SourceTemplateDefinition.Output.Language)) {
                throw new CompilerException("The output language '" + SourceTemplateDefinition.Output.Language + "' is not valid");
            }
        }

        // setup runtime variables contributed by the class
        foreach (TemplateAttribute attr in SourceTemplateDefinition.Attributes) {
            // Header attributes go in first, so the fixed names assigned below replace any header
            // attribute of the same name; for example, a header attribute "Name" is replaced by
            // the definition's Name or "".
            _TemplateVariables[attr.Name] = attr.Value;
        }

        // constant template variables
        _TemplateVariables["Name"] = (SourceTemplateDefinition.Name == null ? "" : SourceTemplateDefinition.Name);
        _TemplateVariables["Description"] = (SourceTemplateDefinition.Description == null ? "" : SourceTemplateDefinition.Description);
        _TemplateVariables["UID"] = SourceTemplateDefinition.UID_string;
        _TemplateVariables["Type"] = SourceTemplateDefinition.Type_string;
        // Placeholder only: WriteTemplateInfo skips this key and instead emits code that reads the
        // version of the compiled template assembly at run time.
        _TemplateVariables["TemplateVersion"] = "0.0.0.0";      // set at run time
        _TemplateVariables["TemplateFile"] = Path.GetFileName(ParamInputFileName);
        _TemplateVariables["TemplateTime"] = DateTime.Now.ToString();
        // Records the version of the assembly running this compiler, not the version of the
        // template being built.
        _TemplateVariables["CompilerVersion"] = Assembly.GetAssembly(this.GetType()).GetName().Version.ToString();
        // Without a distribution mode, only the trial license's expiry is recorded; with one, that
        // distribution license's description and expiry are recorded, and each is added only when
        // present.
        if (DalsatoConfig.DistributionMode == null) {
            License license = LicenseManager.GetLicenseDetails(License.LicenseType.CompilerTrial);
            if (license != null) {
                if (license.ExpiryDateSpecified) {
                    _TemplateVariables["TemplateExpires"] = license.ExpiryDate.ToShortDateString();
                }
            }
        }
        else {
            License license = LicenseManager.GetLicenseDetails(License.LicenseType.Distribution,DalsatoConfig.DistributionMode);
            if (license != null) {
                if (license.Description != null) {
                    _TemplateVariables["LicenseDescription"] = license.Description;
                }
                if (license.ExpiryDateSpecified) {
                    _TemplateVariables["LicenseExpiry"] = license.ExpiryDate.ToShortDateString();
                }
            }
        }

        // More is assigned at run-time to _TemplateVariables

        return true;
    }
	
    /// <summary>
    /// Pass 2 - create a intermediate c# source file
    /// </summary>
    private bool CompilePass2() {

        Console.WriteLine("Compiling ...  STEP 2 - create intermediate source");

        // Set compiler escape sequences
        SubBegin = "<%";
        // Default markers are <% %> for substitution and <# #> for command tags; a
        // <Compiler><Syntax> header replaces all four together.
        SubEnd = "%>";
        CmdBegin = "<#";
        CmdEnd = "#>";
        if (SourceTemplateDefinition.Compiler != null && SourceTemplateDefinition.Compiler.Syntax != null) {
            SubBegin = SourceTemplateDefinition.Compiler.Syntax.SubBegin;
            SubEnd = SourceTemplateDefinition.Compiler.Syntax.SubEnd;
            CmdBegin = SourceTemplateDefinition.Compiler.Syntax.CmdBegin;
            CmdEnd = SourceTemplateDefinition.Compiler.Syntax.CmdEnd;
        }

        // ProcessTag ends a command tag at the first CmdEnd without counting nesting, so when
        // SubEnd equals CmdEnd, a substitution inside a command tag would close the command early.
        if (SubEnd == CmdEnd) {
            Console.WriteLine("Compiling ...      WARNING: Substition will not work within code blocks, make SubEnd and CmdEnd in <Compiler> definition distinct");
        }

        bool result = false;
        StreamReader sr = null;
        TextWriter sw = null;
        try {

            sw = File.CreateText(TemporaryCompilerFile);

            LineNumber = 0;

            Console.WriteLine("Compiling ...      writing prologue");
            WritePrologue( sw );

            Console.WriteLine("Compiling ...      generating template");

            sr = new StreamReader(ParamInputFileName);

            // The template body becomes the body of the GenerateSource override; the class and its
            // base type were opened by WritePrologue just above.
            WriteLine(sw, "\t\tprotected override void GenerateSource( DALSATO.GEN.IGenerator _igen ) {");
            WriteLine(sw, "");

            LineBuffer = sr.ReadLine();
            while (LineBuffer != null) {

                LineNumber++;
                if (LineNumber > ParamInputStartLine) {

                    // locate tag
                    string buffer = "";
                    // textwritten means this line already emitted text, so its trailing text is
                    // emitted even if it is only whitespace; tagflag means the line held a tag, so
                    // a line consisting only of tags does not emit an empty GenWriteLine.
                    bool textwritten = false;
                    bool tagflag = false;
                    // LineOffset is a field because ProcessTag advances it past the tag and may
                    // replace LineBuffer with later lines for a multi-line tag; the loop then
                    // resumes just after the tag's end marker.
                    for (LineOffset = 0; LineOffset < LineBuffer.Length; LineOffset++) {
                        // Each position is tested for either begin marker; the length check keeps
                        // Substring inside the line.
                        if (LineOffset + SubBegin.Length <= LineBuffer.Length && LineBuffer.Substring(LineOffset, SubBegin.Length) == SubBegin
                            || LineOffset + CmdBegin.Length <= LineBuffer.Length && LineBuffer.Substring(LineOffset, CmdBegin.Length) == CmdBegin) {
                            // start of tag

                            // output buffer
                            if (textwritten || buffer.Trim().Length != 0) {
                                // Pending text is flushed unless it is whitespace only and nothing
                                // has been written yet; in that case it is handed to ProcessTag,
                                // so indentation before a plain code tag is dropped.
                                WriteLine(sw, "_igen.GenWrite(\"" + Utilities.Esc(buffer) + "\") ;");
                                buffer = "";
                                textwritten = true;
                            }

                            // process tag
                            if (ProcessTag( buffer, ref sw, sr )) {
                                // text output
                                buffer = "";
                                // True means the tag produced output, which forces the rest of the
                                // line, including its newline, to be emitted.
                                textwritten = true;
                            }

                            // change state
                            EndTagProcessing();
                            tagflag = true;
                        }
                        else {
                            // copy input to output
                            buffer += LineBuffer[LineOffset];
                        }
                    }

                    // emit remaining text
                    if (textwritten || buffer.Trim().Length > 0 || !tagflag) {
                        // GenWriteLine adds the newline for the template line; a line holding only
                        // code or directive tags emits nothing, so directive lines leave no blank
                        // lines in the generated output.
                        WriteLine(sw, "_igen.GenWriteLine(\"" + Utilities.Esc(buffer) + "\") ;");
                    }
                }

                LineBuffer = sr.ReadLine();

            }

            // An @IF still open at end of file is an error; unmatched @SELECT or @USERCODE_BEGIN
            // blocks are not checked here.
            if (CurrentDepth != 0) {
                throw new CompilerException("Missing @ENDIF directive");
            }

            WriteLine(sw, "");
            // Closes GenerateSource; the template-info overrides, GenerateClip, the clip methods
            // and the closing braces follow inside the same class.
            WriteLine(sw, "\t\t}");

            Console.WriteLine("Compiling ...      writing template variables");
            WriteTemplateInfo( sw );

            WriteClips( sw ) ;

            Console.WriteLine("Compiling ...      writing epilogue");
            WriteEpilogue( sw );

            Console.WriteLine("Compiling ...      intermediate source complete");

            result = true;

        }
        catch (FileNotFoundException) {
        }
        catch (ThreadAbortException) {
            // shutting down
            Thread.ResetAbort();
            throw new CompilerException("Compile cancelled");
        }
        catch (Exception e) {

            Console.WriteLine("------------------------------------------- ");
            Console.WriteLine(ParamInputFileName + " (" + LineNumber + ":" + LineOffset + ") " + e.Message);
            if (DalsatoConfig.DebugEnabled) {
                Console.WriteLine("DEBUG: " + e);
            }
            Console.WriteLine("------------------------------------------- ");
        }
        finally {
            // While a clip is open, sw is the clip's StringWriter and _sw holds the file writer,
            // so closing _sw here is what closes the intermediate file on an early exit.
            if (sr != null) sr.Close();
            if (sw != null) sw.Close();
            if (_sw != null) { _sw.Close(); _sw = null; }
        }
        return result;
    }

    /// <summary>
    /// Pass 3 - update the template definition and create the resource file
    /// </summary>
    private bool CompilePass3() {

        // The header is written back only when pass 1 created or completed it, such as by adding a
        // missing UID.
        if (DefinitionChanged) {
            Console.WriteLine("Compiling ...  STEP 3 - update template variables and source file");
            TemplateFile.ReplaceTemplateDefinition(ParamInputFileName, SourceTemplateDefinition);
        }
        else {
            Console.WriteLine("Compiling ...  STEP 3 - update template variables");
        }

        // Every template variable, including any added by WriteTemplateInfo, becomes a string
        // attribute; Hashtable order makes their order unspecified.
        TemplateAttribute[] attributes = new TemplateAttribute[_TemplateVariables.Count];
        int index = 0;
        foreach (string attributeName in _TemplateVariables.Keys) {
            attributes[index] = new TemplateAttribute();
            attributes[index].Name = attributeName;
            attributes[index].Value = _TemplateVariables[attributeName].ToString();
            index++;
        }
        SourceTemplateDefinition.Attributes = attributes;

        // The template's source path is recorded only outside distribution mode; distribution
        // builds store null.
        if (DalsatoConfig.DistributionMode == null) {
            SourceTemplateDefinition.TemplateSourceFilename = ParamInputFileName;
        }
        else {
            SourceTemplateDefinition.TemplateSourceFilename = null;
        }
        // Must equal the class WritePrologue declared: the namespace plus the UID-derived name
        // from ClassName.
        SourceTemplateDefinition.TypeName = ParamNameSpace + "." + ClassName(SourceTemplateDefinition.UID_string);

        // The resource file is embedded through /res in pass 4 and deleted in that pass's finally
        // block.
        ParamResourceFileName = TemplateFile.CreateTemplateResourceFile(SourceTemplateDefinition);

        return true;
    }

    /// <summary>
    /// Pass 4 - compile the intermediate source into an assembly
    /// </summary>
    private bool CompilePass4() {

        Console.WriteLine("Compiling ...  STEP 4 - build assembly");

        // Config is re-read so the project's compiled-template folder is current before the output
        // path is built.
        DalsatoConfig.ReadConfig();
        ProjectConfig project = ProjectConfig.Current;
        // Called on the compiled-template folder before an assembly is compiled into it.
        DomainManager.Unload(project.TemplateCompiledBasePath);

        // The output path depends only on the project folder and the UID, so recompiling a
        // template overwrites its previous assembly.
        _OutputFileName = GetOutputFileName(project, SourceTemplateDefinition);

        CodeDomProvider provider = new CSharpCodeProvider();
        ICodeCompiler compiler = provider.CreateCompiler();
        CompilerParameters parameters = new CompilerParameters();
        parameters.GenerateExecutable = false;
        parameters.GenerateInMemory = false;
        if (DalsatoConfig.DebugEnabled) {
            parameters.IncludeDebugInformation = true;
        }
        else {
            parameters.IncludeDebugInformation = false;
        }
        // Warnings at level 4 count as errors, so any warning in generated or tag code fails the
        // build.
        parameters.TreatWarningsAsErrors = true;
        parameters.WarningLevel = 4;
        parameters.OutputAssembly = _OutputFileName;
        parameters.CompilerOptions = "/res:\"" + ParamResourceFileName + "\"";

        // Path.Combine returns its rooted second argument unchanged here, so this resolves to the
        // generator DLL in the executable's folder.
        parameters.ReferencedAssemblies.Add(Path.Combine(Path.GetPathRoot(Application.ExecutablePath), Path.GetDirectoryName(Application.ExecutablePath)) + Path.DirectorySeparatorChar + "Dalsato.Gen.DLL");
        if (SourceTemplateDefinition.Type == GeneratorType.Custom) {
            string customAssembly = FindAssembly(SourceTemplateDefinition.CustomAssembly);
            parameters.ReferencedAssemblies.Add(customAssembly);
        }
        parameters.ReferencedAssemblies.Add("System.Data.dll");
        parameters.ReferencedAssemblies.Add("System.EnterpriseServices.dll");
        parameters.ReferencedAssemblies.Add("System.Xml.dll");
        parameters.ReferencedAssemblies.Add("System.dll");
        // References collected by @LOAD and @REFERENCE; names starting with "System" are passed
        // as-is for the compiler to resolve, and any other name goes through FindAssembly, which
        // throws if the file cannot be found.
        foreach (string reference in LoadReferences.Values) {
            string assembly = reference;
            if (!assembly.StartsWith("System")) {
                assembly = FindAssembly(assembly);
            }
            parameters.ReferencedAssemblies.Add(assembly);
        }

        bool result = false;
        try {
            // Because each emitted line follows a #line directive, the reported error locations
            // point into the template file rather than the temp file.
            CompilerResults results = compiler.CompileAssemblyFromFile(parameters, TemporaryCompilerFile);
            if (results.Errors.Count > 0) {
                Console.WriteLine("------------------------------------------- ");
                for (int i = 0; i < results.Errors.Count; i++) {
                    Console.WriteLine(results.Errors[i].ToString());
                }
                Console.WriteLine("------------------------------------------- ");
            }
            else {
                Console.WriteLine("Compiling ...      assembly generation complete");
            }
            result = (results.Errors.Count == 0);
        }
        catch (ThreadAbortException) {
            // shutting down
            Thread.ResetAbort();
            throw new CompilerException("Compile cancelled");
        }
        catch (Exception e) {
            Console.WriteLine(e);
        }
        finally {
            // The resource file is deleted whether the compile succeeded, failed or threw.
            File.Delete(ParamResourceFileName);
            ParamResourceFileName = null;
        }

        provider = null;
        compiler = null;
        GC.Collect();

        return result;
    }

    /// <summary>
    /// Search order: a rooted path is returned unchanged; otherwise the compiled-template folder is
    /// tried, then the executable's folder, and then an exception is thrown. For example,
    /// "Helpers.dll" is looked for first as TemplateCompiledBasePath\Helpers.dll.
    /// </summary>
    private string FindAssembly(string filename) {
        if (Path.IsPathRooted(filename)) {
            return filename;
        }
        string path = Path.Combine(ProjectConfig.Current.TemplateCompiledBasePath, filename);
        if (File.Exists(path)) {
            return path;
        }
        path = Path.Combine(Path.Combine(Path.GetPathRoot(Application.ExecutablePath), Path.GetDirectoryName(Application.ExecutablePath)), filename);
        if (File.Exists(path)) {
            return path;
        }
        throw new CompilerException("Assembly '" + filename + "' not found. Must be in the template/bin path or the application executable path");
    }

    /// <summary>
    /// The path is built from the project's compiled folder and a file name that DalsatoConfig
    /// derives from the UID.
    /// </summary>
    public static string GetOutputFileName(ProjectConfig p, TemplateDefinition td) {
        return Path.Combine(p.TemplateCompiledBasePath, DalsatoConfig.AssemblyFilenameFromUid(td.UID_string));
    }

	void WriteClips ( TextWriter sw ) {

		WriteLine(sw, "");
		WriteLine(sw, "\t\tprotected override void GenerateClip( DALSATO.GEN.IGenerator _igen, string name, object[] args ) {");
		WriteLine(sw, "");
		WriteLine(sw, "            switch (name) {");
		WriteLine(sw, "");

		// ClipList and ClipName share the same keys, so each case calls the method name assigned
		// to that clip.
		foreach (string clipname in ClipList.Keys) {
			WriteLine(sw, "            case \"" + clipname + "\" :");
			WriteLine(sw, "               " + (string)ClipName[clipname] + "( _igen, args ) ; ");
			WriteLine(sw, "                break ;");
		}

		WriteLine(sw, "            default :");
		WriteLine(sw, "                throw new DALSATO.GEN.GeneratorException(\"Unknown clip '\" + name + \"'\") ;");
		WriteLine(sw, "            }");
		WriteLine(sw, "        }");

		// output the clip functions

		foreach (string clipname in ClipList.Keys) {
			WriteLine(sw, "");
			StringWriter clipsw = (StringWriter) ClipList[clipname];
			if (clipsw == null) throw new CompilerException("Cannot read clip from list");
			// The clip text was itself written through WriteLine, so it already carries its own
			// #line directives and runtime line updates.
			clipsw.Flush () ;
			WriteLine(sw, clipsw.ToString());
		}


	}

    /// <summary>
    /// Is output allowed at the current position
    /// </summary>
    bool OutputAllowed {
        // At depth 0 output is always allowed; otherwise the innermost flag decides, and that flag
        // was already combined with its parents when it was set.
        get {
            if (CurrentDepth == 0) return true ;
			return _OutputAllowed[CurrentDepth];
        }
    }


    /// <summary>
    /// The condition is only whether the symbol in tokens[1] is defined in
    /// RuntimeEnvironment.DefinedSymbols; false branches are suppressed at compile time, so they
    /// never reach the C# file.
    /// </summary>
    void DirectiveIf( TextWriter sw, string[] tokens ) {
        // With CurrentDepth already at 31, one more level would index past the 32-element
        // _OutputAllowed array.
        if (CurrentDepth == MaximumDepth-1) {
            throw new CompilerException("Maximum @IF nesting depth reached");
        }

        bool result = RuntimeEnvironment.DefinedSymbols.ContainsKey(tokens[1]);
    
        CurrentDepth++;   
        // A child takes its own result only under an enabled parent; with @IF A false and a nested
        // @IF B true, depth 2 stays false. Directives inside false branches still run, which keeps
        // the nesting balanced.
        if (CurrentDepth == 1 || _OutputAllowed[CurrentDepth-1]) {
			// parent is true so test logical value
			_OutputAllowed[CurrentDepth] = result;
		}
		else {
			// parent is false so lock at current value
            _OutputAllowed[CurrentDepth] = false;
        }
	}
	

    void DirectiveEndif( TextWriter sw, string[] tokens ) {
        if (CurrentDepth==0) {
            throw new CompilerException("@ENDIF without preceding @IF");
        }
        CurrentDepth--;
	}
	

    void DirectiveElse( TextWriter sw, string[] tokens ) {
        if (CurrentDepth==0) {
            throw new CompilerException("@ELSE without preceding @IF");
        }
        if (CurrentDepth == 1 || _OutputAllowed[CurrentDepth-1]) {
			// parent is true so invert value
			_OutputAllowed[CurrentDepth] = !_OutputAllowed[CurrentDepth];
        }
        else {
			// parent is false so lock at current value
			_OutputAllowed[CurrentDepth] = false;
        }
    }
	
    // [ @LOAD symbol assembly typename ]
    void DirectiveLoad( TextWriter sw, string[] tokens ) {
        // Expands to a declaration of var of the given type, created with its parameterless
        // constructor and registered with _igen, and records the assembly for pass 4; the
        // reference is recorded even inside a false @IF branch.
        if (tokens.Length != 4) {
            throw new CompilerException("Syntax for @LOAD is " 
                + CmdBegin + " @LOAD var assembly typename" + CmdEnd + "");
        }

        // %symbol% names are replaced in the assembly and type name, but the variable name is used
        // as written.
        string assembly = SymbolReplace(tokens[2] );
        string load_typename = SymbolReplace(tokens[3]);

        WriteLine(sw, load_typename + " " + tokens[1] + " = new " + load_typename + "() ;");
        WriteLine(sw, "_igen.RegisterHelper( " + tokens[1] + ");");
        
        // Keys are upper-cased, so the same assembly named with different casing is referenced
        // once, using the last spelling given.
        LoadReferences[assembly.ToUpper()] = assembly;

    }
	
    // [ @REFERENCE assembly ]
    void DirectiveReference( TextWriter sw, string[] tokens ) {
        // Unlike @LOAD, this only records an assembly reference and emits no code.
        if (tokens.Length != 2) {
            throw new CompilerException("Syntax for @REFERENCE is " 
                + CmdBegin + " @REFERENCE assembly" + CmdEnd + "");
        }
        string assembly = SymbolReplace(tokens[1] );
        LoadReferences[assembly.ToUpper()] = assembly;
    }
	
	//[ @select symbol expression FROM var ]
	void DirectiveSelectStart( TextWriter sw, string[] tokens ) {

		// The form is "@SELECT var expression FROM source"; the FROM keyword is matched
		// case-insensitively.
		if (tokens.Length != 5 || tokens[3].ToLower() != "from") {
			throw new CompilerException ("Syntax for @SELECT is " 
				+ CmdBegin  + " @SELECT var expression FROM var" + CmdEnd + "");
		}

		// validate
		for (int i=0; i < SelectDepth ; i++) {
			// Nested loops would declare the same local twice, so an open @SELECT may not reuse a
			// variable name.
			if (SelectIdentifier[i] == tokens[1]) {
				throw new CompilerException("Already have a @SELECT using variable '" + tokens[1] + "'");
			}
		}
		// Once SelectDepth reaches SelectMaxDepth-1, another @SELECT is refused before the arrays
		// are indexed.
		if (SelectDepth>=SelectMaxDepth-1) {
			throw new CompilerException("Can only have " + SelectMaxDepth + " levels of nested select statements");
		}

		// store identifier
		SelectIdentifier[SelectDepth] = tokens[1];
		// SelectNumber only increases, so every loop in a template gets a distinct iterator name
		// (i_100, i_101, ...), even sibling loops at the same depth.
		SelectSequence[SelectDepth] = SelectNumber++;

        // Select(@SourceDomain,@TargetDomain) within Modeller/Domains
        // loop begin
        WriteLine(sw, "System.Xml.XPath.XPathNodeIterator i_" + SelectSequence[SelectDepth] + " = " + tokens[4] + ".Select(" + SubstituteString(tokens[2]) + ");");
        WriteLine(sw, "while (i_" + SelectSequence[SelectDepth] + ".MoveNext()) {" );
        WriteLine(sw, "    DalsatoXPathNavigator " + tokens[1] + " = new DalsatoXPathNavigator( i_" + SelectSequence[SelectDepth] + " ) ;" );

        SelectDepth++;
	}
	
	// [ @endselect var ]
	void DirectiveSelectEnd( TextWriter sw, string[] tokens ) {
		
		if (tokens.Length != 2) {
			throw new CompilerException ("Syntax is " 
				+ CmdBegin  + " @END_SELECT var " + CmdEnd + "");
		}
		// check select variable
		int seq = -1;
		// Searches the open selects for the variable named in the tag; it must be the innermost
		// one, so @SELECT a, @SELECT b, @END_SELECT a fails the nesting check.
		for (int i=0; i < SelectDepth && seq == -1; i++) {
			if (SelectIdentifier[i] == tokens[1]) {
				seq = i;
			}
		}
		if (seq == -1) {
			throw new CompilerException ("No @SELECT for '" + tokens[1] + "' found");
		}
		if (seq != SelectDepth-1) {
			throw new CompilerException ("@SELECT must be nested correctly");
		}
		
		// Closes the while loop opened by the matching @SELECT; the comment carries its sequence
		// number.
		WriteLine(sw, "}   // end loop " + SelectSequence[seq] );
		SelectDepth--;

	}

    /// <summary>
    /// Replaces each %name% with the value of a defined symbol; this is case-sensitive, and a
    /// %name% with no matching symbol is left untouched.
    /// </summary>
    string SymbolReplace( string s ) {
        if (RuntimeEnvironment.DefinedSymbols != null) {
            foreach (string name in RuntimeEnvironment.DefinedSymbols.Keys) {
                s = s.Replace("%" + name + "%", (string)RuntimeEnvironment.DefinedSymbols[name]);
            }
        }
        return s;
    }

	/// <summary>
	/// Perform variable substitution within the tag
	/// </summary>
	string Substitute( string tag, bool literal ) {

        // With literal false, the result is read by its first character: ~x becomes
        // _igen.GetUserVariable("x"), @x becomes _igen.GetTemplateVariable("x"), and % text
        // becomes a quoted string with symbols replaced. Anything else gets .ToString() unless it
        // already ends with it or with a quote; for example, "<% @Name %>" yields
        // _igen.GetTemplateVariable("Name").
        tag = tag.Trim();
        string res = "";

        // process any substitutions
        for (int i = 0; i < tag.Length; i++) {
            if (tag[i] == '"') {
                // Only a quote not preceded by a backslash starts a literal; escaped quotes are
                // copied like any other character.
                if (i == 0 || tag[i - 1] != '\\') {
                    int k;
                    // ProcessQuote sets k to the closing quote, so the loop resumes just after the
                    // literal.
                    res += ProcessQuote(tag, i, out k);
                    i = k;
                    continue;
                }
            }
            // A nested substitution outside quotes becomes its own expression, with k pointing at
            // the last character of its end marker.
            if ((i + SubBegin.Length) <= tag.Length && tag.Substring(i, SubBegin.Length) == SubBegin) {
                int k;
                string tmp = ProcessSubstitute(tag, i, out k);
                // Appends ".ToString()" unless the text already ends with it.
                if (!tmp.EndsWith(StringFormat)) {
                    tmp += StringFormat;
                }
                res += tmp;
                i = k;
            }
            else {
                res += tag[i];
            }
        }

        if (!literal) {
            if (res[0] == '~') {
                res = "_igen.GetUserVariable(\"" + res.Substring(1) + "\")";
            }
            else if (res[0] == '@') {
                res = "_igen.GetTemplateVariable(\"" + res.Substring(1) + "\")";
            }
            else if (res[0] == '%') {
                res = "\"" + SymbolReplace(res) + "\"";
            }
            else {
                if (!res.EndsWith(StringFormat)
                    && res[res.Length - 1] != '"'
                    ) {
                    res += StringFormat;
                }
            }
        }
		return res;		
	}

    /// <summary>
    /// i points at the opening quote; the closing unescaped quote is found and the literal's
    /// content is rebuilt by SubstituteString, so "a&lt;%x%&gt;b" becomes "a" + x.ToString() + "b",
    /// and an empty literal stays as "".
    /// </summary>
    string ProcessQuote(string tag, int i, out int k) {
        // substitute any variables in a literal, locate closing '"' that is not escaped

        // atI, the tag is in the form  ... '\"' blah blah '\"' ...
        i++;
        for (int j = i; j < tag.Length; j++) {
            if (tag[j] == '\\' && j < tag.Length - 1 && tag[j+1] == '"') {
                j++;
                continue;
            }
            if (tag[j] == '"') {
                // at J, the tag is in the form  ... '\"' blah blah '"' ...
                    string sub = tag.Substring(i, j - i);
                    k = j;
                    string output = SubstituteString(sub);
                    if (output.Length == 0) {
                        output = "\"\"";
                    }
                    return output;
            }
        }
        throw new CompilerException("Unmatched closing quote");

    }

    /// <summary>
    /// Counts begin and end markers from i so the matching end marker is found; in
    /// "&lt;%a&lt;%b%&gt;%&gt;" the inner pair raises nested to 2 and lowers it back before the
    /// outer end brings it to 0. The inner text is trimmed and converted by Substitute with literal
    /// false, and k is set to the last character of the end marker.
    /// </summary>
    string ProcessSubstitute(string tag, int i, out int k) {
        // locate the '>'
        int nested = 1 ;
        for (int j = i + SubBegin.Length; j < tag.Length; j++) {
            if (j + SubEnd.Length <= tag.Length && tag.Substring(j, SubEnd.Length) == SubEnd) {
                nested--;
                if (nested == 0) {
                    string sub = tag.Substring(i + SubBegin.Length, j - (i + SubBegin.Length)).Trim();
                    k = j + SubEnd.Length - 1;
                    string output = Substitute(sub, false);
                    return output;
                }
                if (nested < 0) {
                    throw new BugcheckException("oops nesting level bug");
                }
            }
            if (j + SubBegin.Length <= tag.Length && tag.Substring(j, SubBegin.Length) == SubBegin) {
                nested++;
            }
        }
        throw new CompilerException("Nested tag is missing end marker");
    }

    /// <summary>
    /// Builds a C# concatenation from text containing substitutions: plain pieces are quoted and
    /// each substitution becomes an expression ending in .ToString(). Empty input returns "".
    /// </summary>
    string SubstituteString(string s) {
        string ss = "";
        while (true) {
            int i = s.IndexOf(SubBegin);
            if (i == -1) {
                break;
            }
            int j;
            // The IndexOf only confirms that an end marker exists; the real end comes from
            // ProcessSubstitute, which honours nesting.
            if ((j = s.IndexOf(SubEnd, i + SubBegin.Length)) != -1) {
                if (ss.Length > 0) {
                    ss += " + ";
                }
                if (i > 0) {
                    ss += "\"" + s.Substring(0, i) + "\" + ";
                }
                int k;
                string tmp = ProcessSubstitute(s, i, out k);
                if (!tmp.EndsWith(StringFormat)) {
                    tmp += StringFormat;
                }
                ss += tmp;
                // j is recomputed as the start of the matching end marker; for "a<%x%>b", k is 5,
                // j becomes 4 and the rest is "b".
                j = k-SubEnd.Length+1;
                s = s.Substring(j + SubEnd.Length, s.Length - (j + SubEnd.Length));
            }
            else {
                throw new CompilerException("Substitution end marker missing" );
            }

        }
        if (ss.Length > 0 && s.Length > 0) {
            ss += " + ";
        }
        if (s.Length > 0) {
            ss += "\"" + s + "\"";
        }
        return ss;

    }

	void DirectiveUserCodeBegin ( TextWriter sw, string[] tokens ) {

        if (tokens.Length != 2) {
            throw new CompilerException("Syntax is " + CmdBegin + " @USERCODE \"identifier\" " + CmdEnd + ". The 'identifier' can include simple variable substitution, eg \"" + SubBegin + " var " + SubEnd + "\".@USERCODE_BEGIN is also allowed");
        }

        // User-code blocks cannot nest; a block must be closed before another starts.
        if (LastUserId != null) {
            throw new CompilerException("Missing a @USERCODE_END directive");
        }

        string lid = Substitute( "\""+tokens[1]+"\"", true ) ;

        // Duplicates are detected on the lower-cased, compile-time form of the identifier
        // expression; they produce a warning naming the earlier location, not an error.
        if (UserCodeIdentifiers.ContainsKey(lid.ToLower())) {
            Console.WriteLine("Compiling ...      warning user code '" + tokens[1] + "' already defined at " + UserCodeIdentifiers[lid.ToLower()].ToString());
        }
        LastUserLocation = ParamInputFileName + "(" + LineNumber + ")";
        UserCodeIdentifiers[lid.ToLower()] = LastUserLocation;

        // locate language sequences
        if (SourceTemplateDefinition.Output == null || SourceTemplateDefinition.Output.Language == null) {
            throw new CompilerException("Must specify the output language using <Output Language=\"xxx\" ... > in the template header to insert user code");
        }
        if (!Language.ValidLanguage(SourceTemplateDefinition.Output.Language)) {
            throw new CompilerException("Output language '" + SourceTemplateDefinition.Output.Language + "' is not valid");
        }
        // The output language must define both user-code markers, or the block is rejected.
        Language language = Language.LoadLanguage(SourceTemplateDefinition.Output.Language);
        if (language.UserCodeBegin == null || language.UserCodeBegin == "" || language.UserCodeEnd == null || language.UserCodeEnd == "") {
            throw new CompilerException("Output language '" + SourceTemplateDefinition.Output.Language + "' does not support user code");
        }

		WriteLine(sw,"if (!_igen.InsertUserCodeBegin( \"" + SourceTemplateDefinition.Output.Language +"\", System.String.Format(" + lid + ").ToLower() )) {" ) ;


        LastUserId = lid;
	}
	


	/// <summary>
	/// Closes the if block opened by DirectiveUserCodeBegin and emits InsertUserCodeEnd with the
	/// same identifier expression.
	/// </summary>
	void DirectiveUserCodeEnd ( TextWriter sw, string[] tokens ) {
        if (LastUserId == null) {
            throw new CompilerException("Unmatched @USERCODE_END directive");
        }
        WriteLine(sw, "}" ) ;
		WriteLine(sw, "_igen.InsertUserCodeEnd( \"" + SourceTemplateDefinition.Output.Language +"\", System.String.Format(" + LastUserId + ").ToLower() ) ;" ) ;

        LastUserId = null;
        LastUserLocation = null;
	}

	void DirectiveClipBegin ( ref TextWriter sw, string[] tokens ) {

		if (tokens.Length<2) {
			throw new CompilerException ("Syntax error: @CLIP_BEGIN name [ arguments .. ]");
		}

		string name = tokens[1];
		if (ClipList.ContainsKey(name)) {
			throw new CompilerException("Clip '" + name + "' already defined");
		}

		if (_sw != null) {
			throw new CompilerException("Cannot start a new clip before ending the previous clip");
		}
		// save sw
		_sw = sw;
		// switch output TextWriter to new location
		sw = new StringWriter();
		// add to clip list

		ClipList[name] = sw;
		ClipName[name] = "_Clip" + ClipSeq++;

		// The method header is written straight to the StringWriter, bypassing WriteLine, so it is
		// neither suppressed by @IF nor given a #line.
		sw.WriteLine("private void " + ClipName[name] + "( DALSATO.GEN.IGenerator _igen, object[] args ) { ");
		sw.WriteLine("");

		// processs parameters
		int num=0;
		for (int t=2 ; t < tokens.Length; t+= 2 ) {
			// Catches a trailing type without a name, such as three tokens after the clip name.
			if (t>tokens.Length-2) {
				throw new CompilerException ("Invalid number of parameters for clip definition");
			}
			sw.WriteLine("         " + tokens[t] + " " + tokens[t+1] + "; ") ;
			num++;
		}

		// A clip without parameters accepts only null or empty args.
		if (num == 0) {
			sw.WriteLine("         if (args != null && args.Length > 0)");
			sw.WriteLine("               throw new DALSATO.GEN.GeneratorException(\"Too many parameters passed to @CLIP '" + name + "'\" ) ;");
		}
		else {
			sw.WriteLine("" );
			sw.WriteLine("         if (args == null || args.Length != " + num + ")" );
			sw.WriteLine("               throw new DALSATO.GEN.GeneratorException(\"Wrong number of parameters passed to @CLIP '" + name + "'\" ) ;");
		}
			
		sw.WriteLine("" );
		sw.WriteLine("         try {" );
		num=0;
		for (int t=2 ; t < tokens.Length; t+= 2 ) {
			if (t>tokens.Length-2) {
				throw new CompilerException ("Invalid number of parameters for clip definition");
			}
			sw.WriteLine("             " + tokens[t+1] + " = (" + tokens[t] + ")args[" + num + "] ; ") ;
			num++;
		}
		// A failed cast of any argument is reported as a GeneratorException that names the clip.
		sw.WriteLine("           } catch( System.InvalidCastException) {");
		sw.WriteLine("               throw new DALSATO.GEN.GeneratorException(\"Invalid parameter passed to @CLIP '" + name + "'\" ) ;");
		sw.WriteLine("           }");
		sw.WriteLine("" );
		// The generator's SourceFilename is saved and set to this template's file while the clip
		// body runs; DirectiveClipEnd writes the line that restores it.
		sw.WriteLine("           string TempSourceFilename = _igen.SourceFilename ;") ;
		sw.WriteLine("           _igen.SourceFilename = @\"" + SourceTemplateDefinition.TemplateSourceFilename + "\" ;");
		sw.WriteLine("" );

	}

	/// <summary>
	/// Writes the restore line and the closing brace of the clip method, then switches the caller's
	/// sw back to the saved file writer; _sw returns to null, which marks that no clip is open.
	/// </summary>
	void DirectiveClipEnd ( ref TextWriter sw, string[] tokens ) {
		if (_sw == null) {
			throw new CompilerException ("Cannot end a new clip without starting");
		}

		sw.WriteLine ("           _igen.SourceFilename = TempSourceFilename ;");
		sw.WriteLine("    }");
		sw.WriteLine();

		// restore source writer
		sw = _sw;
		_sw = null;
	}

	void DirectiveClipInsert ( TextWriter sw, string[] tokens ) {
		if (tokens.Length<3) {
			throw new CompilerException ("Syntax error: @CLIP UID name [ params .. ]");
		}

		string uid = tokens[1];
		string name = tokens[2] ;
		if (uid == "this") {
			uid = "\"" + SourceTemplateDefinition.UID_string + "\"";
		}
		else if (uid[0] != '"') {
			uid = "\"" + uid + "\"" ;
		}
		if (name[0] != '"') {
			name = "\"" + name + "\"" ;
		}

		uid = Substitute ( uid, true);
		name = Substitute ( name, true);

		string args = "";
		for (int i=3; i<tokens.Length; i++) {
			args += ", " + Substitute ( tokens[i], true);
		}
		WriteLine(sw, "_igen.InsertClip( System.String.Format(" + uid + "), System.String.Format(" + name + ")" + args + ");");
	}

// System.EnterpriseServices require to project
	void WritePrologue ( TextWriter sw ) {



        // Opens the intermediate file: usings, assembly attributes, the namespace and a class
        // declaration left open for GenerateSource.
        WriteLine(sw, "");
        WriteLine(sw, "using DALSATO.GEN ;");
        WriteLine(sw, "using System.EnterpriseServices;");
        WriteLine(sw, "using System.Reflection;");
        WriteLine(sw, "using System;");
        // For Custom templates, the namespace of CustomType is imported unless it is DALSATO.GEN
        // or DALSATO.USER.
        if (SourceTemplateDefinition.Type == GeneratorType.Custom) {
            // import namespace
            string ns = SourceTemplateDefinition.CustomType;
            int i = ns.LastIndexOf(".");
            if (i != -1) {
                ns = ns.Substring(0, i);
                if (ns.ToUpper() != "DALSATO.GEN" && ns.ToUpper() != "DALSATO.USER") {
                    WriteLine(sw, "using " + ns.Substring(0, i) + ";");
                }
            }
        }

        WriteLine(sw, "");

        // An assembly version is set only when the header gives one.
        if (SourceTemplateDefinition.Version != null && SourceTemplateDefinition.Version.Length != 0) {
            WriteLine(sw, "[assembly: AssemblyVersion(\"" + SourceTemplateDefinition.Version + "\")]");
        }
        // In distribution mode, the assembly is signed with a key file taken from the executable's
        // folder.
        if (DalsatoConfig.DistributionMode != null) {
            // public key in RenveLix.dll directory
			string keyfile = Path.Combine(Path.GetPathRoot(Application.ExecutablePath), Path.GetDirectoryName(Application.ExecutablePath)) + Path.DirectorySeparatorChar + "DalsatoTemplate.snk";
            WriteLine(sw, "[assembly: AssemblyKeyFile(@\"" + keyfile + "\")]");
        }
        WriteLine(sw, "[assembly: AssemblyCompanyAttribute(\"Dalsato\")]");
        WriteLine(sw, "[assembly: AssemblyProductAttribute(\"Developer\")]");
        WriteLine(sw, "[assembly: AssemblyCopyrightAttribute(\"Copyright (c) 2003-2004, Dalsato Pty Ltd. All rights reserved.\")]");
        WriteLine(sw, "");

        WriteLine(sw, "namespace DALSATO.USER {");
        WriteLine(sw, "");
		
		string typename;
		// The base class is the custom type, or the class GeneratorController maps to the
		// generator type.
		if (SourceTemplateDefinition.Type == GeneratorType.Custom) {
			typename = SourceTemplateDefinition.CustomType;
		}
		else {
			typename = GeneratorController.GeneratorTypeName(SourceTemplateDefinition.Type);
		}
		WriteLine(sw, "");	

		// The class name comes from the UID through ClassName, the same mapping pass 3 uses for
		// TypeName; the brace is closed by WriteEpilogue.
		WriteLine(sw, "\tclass " + ClassName(SourceTemplateDefinition.UID_string) + " : " + typename + " {");

		WriteLine(sw, "");

	}

	/// <summary>
	/// Both the class declaration and pass 3's TypeName use this mapping, which keeps the two
	/// equal.
	/// </summary>
	string ClassName(string s) {

		return DalsatoConfig.AssemblyTypenameFromUid( s ) ;

	}
	

	/// <summary>
	/// Closes the class and namespace opened by WritePrologue, so it must be the last thing
	/// written.
	/// </summary>
	void WriteEpilogue ( TextWriter sw ) {
		WriteLine(sw, "\t}");
		WriteLine(sw, "}");
		WriteLine(sw, "");
	}

	[DebuggerStepThrough]
	[DebuggerHidden]
	void WriteTemplateInfo ( TextWriter sw ) {

		if (!_TemplateVariables.ContainsKey("Name")) {
			_TemplateVariables["Name"] = "Template " + ParamInputFileName;
		}
		if (!_TemplateVariables.ContainsKey("Description")) {
			_TemplateVariables["Description"] = "";
		}

		// EXTERNAL ACCESS METHODS - these methods need to be overrided
		// if changed
		
		WriteLine(sw, "");					
		// Emitted code loads the template definition from the executing template assembly.
		WriteLine(sw, "        protected override DALSATO.GEN.TemplateDefinition LoadTemplateDefinition() {");
		WriteLine(sw, "");
		WriteLine(sw, "            return DALSATO.GEN.TemplateAssembly.GetTemplateDefinition( System.Reflection.Assembly.GetExecutingAssembly() ) ;");
		WriteLine(sw, "}");
		WriteLine(sw, "");
			
		WriteLine(sw, "\t\tprotected override void SetTemplateInfo() {");
		WriteLine(sw, "");
		// Every variable except TemplateVersion is written with its value escaped, so quotes and
		// backslashes survive inside the generated string literal.
		foreach (string attributeName in _TemplateVariables.Keys) {
			if (attributeName == "TemplateVersion") continue;
			// clean for escape sequences
			WriteLine(sw, " \t\t\tSetTemplateVariable( \"" + attributeName + "\", \"" + Utilities.Esc(_TemplateVariables[attributeName].ToString()) + "\" ) ; ");
		}

		// Version of the Template
		WriteLine(sw, "          SetTemplateVariable( \"TemplateVersion\", System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Version.ToString()); ");

		// Information about the User Variables
		foreach (TemplateDefinitionUserVariable userVariable in SourceTemplateDefinition.UserVariables) {
			// Prompts are escaped, but user-variable names are written as they are.
			WriteLine(sw, " \t\t\tSetUserVariableInfo( \"" + userVariable.Name + "\", \"" + Utilities.Esc(userVariable.Prompt) + "\" ) ; ");
		}

		WriteLine(sw, "\t\t}");
		WriteLine(sw, "");

				
		WriteLine(sw, "");					
		WriteLine(sw, "\t\tprotected override Assembly GetTemplateAssembly() {");
		WriteLine(sw, "");
		WriteLine(sw, "          return System.Reflection.Assembly.GetExecutingAssembly() ;");
		WriteLine(sw, "      }");
		WriteLine(sw, "");

		WriteLine(sw, "\t\tprotected override License GetTemplateLicense() {");
		WriteLine(sw, "");

		// embed license

		string lic = "";
		// The license string is embedded as 80-character literals joined with +. For 200
		// characters, the pieces are 0-79, then 80-159, and the final piece 160-199, because the
		// loop stops once i is no longer below Length-80.
		if (DalsatoConfig.DistributionMode != null) {
			lic = LicenseManager.CreateEmbeddedDistributionLicense(DalsatoConfig.DistributionMode);
			Console.WriteLine("Compiling ...      distribution license '" + DalsatoConfig.DistributionMode + "'");
		}
		else {
			lic = LicenseManager.CreateEmbeddedUserLicense();
		}
		// break it up
		WriteLine(sw, "\t\t\tstring TemplateLicense = \"" + lic.Substring(0,80) + "\" + ");
		int i;
		for (i=80; i < lic.Length-80; i+= 80) {
			WriteLine(sw, "\t\t\t\t\t\"" + lic.Substring(i,80) + "\" + ");
		}
		WriteLine(sw, "\t\t\t\t\t\"" + lic.Substring(i, lic.Length - i) + "\" ; ");

		WriteLine(sw, "");
		WriteLine(sw, "\t\t\treturn DALSATO.GEN.LicenseManager.GetEmbeddedLicense(TemplateLicense) ;");
		WriteLine(sw, "\t\t}");


	}

    /// <summary>
    /// Path of the assembly built by pass 4; null until a compile reaches that pass.
    /// </summary>
    public string OutputFileName {
        get {
            return _OutputFileName;
        }
    }

    string _OutputFileName ;

    /// <summary>
    /// Line-mapping state: NumberNextLine asks for a runtime _igen.LineNumber update, InTag marks
    /// an open command tag, and TagLineNumber is the line where that tag began.
    /// </summary>
    bool NumberNextLine = true;
    bool InTag = false;
    int TagLineNumber = 0;

    /// <summary>
    /// Once InTag is cleared, #line uses the current line again and NumberNextLine can be cleared
    /// after the next emitted line.
    /// </summary>
    void EndTagProcessing() {
        // this is called when a complete tag is written

        InTag = false;
    }

    /// <summary>
    /// Every line emitted for a command tag maps to the tag's first line, even when the tag spans
    /// several lines, and each of those lines also updates _igen.LineNumber.
    /// </summary>
    void StartTagProcessing() {
        // this is called before a tag is written

        NumberNextLine = true;
        InTag = true;

        TagLineNumber = LineNumber;
    }

    /// <summary>
    /// Writes the runtime line update when requested and then a #line directive before every
    /// emitted line, so compiler errors point into the template. Outside a tag, the update is
    /// written only once after each command tag.
    /// </summary>
    void EmitLineNumber(TextWriter s) {
        if (NumberNextLine) {
            // this is called before writing a line of text

            WriteLineNumber(s);

			if (!InTag) {
				NumberNextLine = false;
			}
        }

		int emitLineNumber;
		if (InTag) {
			emitLineNumber = TagLineNumber;
		}
		else {
			emitLineNumber = LineNumber;
		}

		if (emitLineNumber > 0) {
			s.WriteLine("#line " + emitLineNumber + " \"" + Path.GetFullPath(ParamInputFileName) + "\"" );
		}
		else {
			// no idea why only way to make this work - the above won't work with
			// @include file.sam
			s.WriteLine("#line 1 \"" + Path.GetFullPath(ParamInputFileName) + "\"");
		}
    }

    void WriteLineNumber(TextWriter s) {
        if (LineNumber > 0) {
            s.WriteLine("_igen.LineNumber = " + LineNumber + ";");
        }
    }

    void WriteLine(TextWriter s, string t) {
        if (OutputAllowed) {
            EmitLineNumber(s);
			s.WriteLine(t);
        }
    }

	
	/// <summary>
	/// Process a tag
	/// </summary>
    /// <returns>Returns true if output to file</returns>
    bool ProcessTag(string buffer, ref TextWriter sw, StreamReader sr) {

        // Entered with LineOffset on a begin marker. It gathers tagcommand character by character,
        // reading further lines when needed, until the end marker. Command tags become directives
        // or raw C#, and substitution tags become GenWrite calls. It returns true when the tag
        // wrote text.
        bool outputResult = false;

		// The start position is kept so an end-of-file error can report where the tag opened.
		int startLineNumber = LineNumber;
		int startLineOffset = LineOffset;

		string tagcommand = "";
        bool output = false;
        // CmdBegin is tested first; a command tag sets output, and StartTagProcessing pins line
        // mapping to this line.
        if (LineOffset + CmdBegin.Length <= LineBuffer.Length && LineBuffer.Substring(LineOffset, CmdBegin.Length) == CmdBegin) {
            output = true;
            LineOffset += CmdBegin.Length;
            StartTagProcessing();
        }
        else {
            output = false;
            LineOffset += SubBegin.Length;
        }

			char lastcommand = ' ' ;

			bool endoftag = false;

			// Only substitution tags count nesting, so "<% a <% b %> %>" ends at the outer close;
			// command tags end at the first CmdEnd.
			int nested = 1  ;
			while (!endoftag) {
				if (LineOffset >= LineBuffer.Length) {

					// A line ending exactly in '_' continues the tag: the '_' and spaces before it
					// become a single space, and the next line's leading whitespace is dropped. So
					// "<# @load h _" followed by "   Lib.dll T #>" gives "@load h Lib.dll T";
					// without '_', the newline is kept.
					if (lastcommand == '_') {

						// chop the '_'
						int p = tagcommand.LastIndexOf('_');
						if (p == -1) {
							throw new Exception("BUGCHECK .. expected '_' ");
						}
						tagcommand = tagcommand.Substring(0, p).TrimEnd() + ' ';
						LineBuffer = sr.ReadLine().TrimStart();
					}
					else {
						tagcommand += "\n";
						LineBuffer = sr.ReadLine();
					}

					// End of file inside a tag stops the scan; the error is raised after the loop.
					if (LineBuffer == null) {
						endoftag = true;
					}
					else {
						LineNumber++;
						LineOffset = 0;
					}
				}

				if (LineBuffer != null && LineOffset < LineBuffer.Length && !(Utilities.IsWhitespace(LineBuffer[LineOffset]))) {
					lastcommand = LineBuffer[LineOffset];
				}
				else {
					lastcommand = ' ' ;
				}

				if (!endoftag) {
					if (!output && LineOffset + SubEnd.Length <= LineBuffer.Length && LineBuffer.Substring(LineOffset, SubEnd.Length) == SubEnd && nested == 1
                        || output && LineOffset + CmdEnd.Length <= LineBuffer.Length && LineBuffer.Substring(LineOffset, CmdEnd.Length) == CmdEnd
                        ) {

						if (output) {
							// A command starting with '@' is a directive: symbols are replaced, it
							// is split on spaces, and the first token is matched
							// case-insensitively.
							if (tagcommand.Trim().Length > 0 && tagcommand.Trim()[0]=='@') {			
								string[] tokens = Utilities.SplitLine( SymbolReplace(tagcommand.Trim()), ' ' );	
								switch (tokens[0].ToLower()) {
									case "@include" :
                                    // Pending text is flushed before the include; the argument is
                                    // converted by Substitute, so @include "<% @Dir %>/x.tpl"
                                    // passes _igen.GetTemplateVariable("Dir").ToString() +
                                    // "/x.tpl".
                                    WriteLine(sw,"_igen.GenWrite(\"" + buffer + "\") ;" ) ;
                                        WriteLine(sw,"_igen.IncludeFile(" + Substitute(tagcommand.Trim().Substring("@include".Length), true) + ");") ;
                                        outputResult = true ;
										break ;
									case "@output" :
                                        if (buffer.Length > 0) {
                                            WriteLine(sw, "_igen.GenWrite(\"" + buffer + "\") ;");
                                        }
                                        // Switches the generated output file; returning false
                                        // means the directive's line adds no newline of its own.
                                        WriteLine(sw, "_igen.SetOutputFileName(" + Utilities.DeEsc(Substitute(tagcommand.Trim().Substring("@output".Length), true)) + ");");
										WriteLineNumber ( sw ) ;
                                        outputResult = false;
										break ;
									case "@literal" :
										WriteLine(sw,"_igen.GenWrite(\"" + buffer  + "\") ;") ;
										// Writes a marker as plain text without opening a tag: op,
										// cp, oh and ch stand for the substitution and command
										// open and close markers; any other word is written as is.
										switch( tokens[1].Trim().ToLower() ) {
											case "op" :
												WriteLine(sw, "_igen.GenWrite(\"" + SubBegin + "\") ;");
												break;
											case "cp" :
												WriteLine(sw, "_igen.GenWrite(\"" + SubEnd + "\") ;");
												break;
											case "oh" :
												WriteLine(sw, "_igen.GenWrite(\"" + CmdBegin + "\") ;");
                                                break;
											case "ch" :
												WriteLine(sw, "_igen.GenWrite(\"" + CmdEnd + "\") ;");
												break;
											default :
												WriteLine(sw, "_igen.GenWrite(\"" + tokens[1].Trim() + "\") ;");
												break;
										}
                                        outputResult = true;
										break ;
									// Single-tag form: opens a user-code block, emits three empty
									// lines as its default body, and closes it.
									case "@usercode" :
                                        DirectiveUserCodeBegin( sw, tokens ) ;
										WriteLine(sw, "_igen.GenWriteLine( \"\" );");
										WriteLine(sw, "_igen.GenWriteLine( \"\" );");
										WriteLine(sw, "_igen.GenWriteLine( \"\" );");
                                        DirectiveUserCodeEnd( sw, tokens ) ;
										break ;
									case "@usercode_begin" :
                                        DirectiveUserCodeBegin( sw, tokens ) ;
										break ;
									case "@usercode_end" :
                                        DirectiveUserCodeEnd( sw, tokens ) ;
										break ;
									case "@if" :
										DirectiveIf( sw, tokens ) ;
										break ;
									case "@else" :
										DirectiveElse( sw, tokens ) ;
										break ;
									case "@endif" :
										DirectiveEndif( sw, tokens ) ;
										break ;
									case "@load" :
										DirectiveLoad( sw, tokens ) ;
										break ;
                                    case "@reference":
                                        DirectiveReference(sw, tokens);
                                        break;
									case "@select" :
										DirectiveSelectStart( sw, tokens ) ;
										break ;
									case "@end_select" :
										DirectiveSelectEnd( sw, tokens ) ;
										break ;
                                    // Pending text goes to the current writer before the writer is
                                    // swapped, so it does not land inside the clip or after it.
                                    case "@clip_begin":
                                        if (buffer.Length > 0) {
                                            WriteLine(sw, "_igen.GenWrite(\"" + buffer + "\") ;");
                                        }
                                        DirectiveClipBegin( ref sw, tokens);
                                        break;
                                    case "@clip_end":
                                        if (buffer.Length > 0) {
                                            WriteLine(sw, "_igen.GenWrite(\"" + buffer + "\") ;");
                                        }
                                        DirectiveClipEnd( ref sw, tokens);
                                        break;
									case "@clip" :
                                        if (buffer.Length > 0) {
                                            WriteLine(sw, "_igen.GenWrite(\"" + buffer + "\") ;");
                                        }
										// The clip insert re-splits the raw tag text instead of
										// using the symbol-replaced tokens.
										DirectiveClipInsert( sw, Utilities.SplitLine ( tagcommand.Trim(), ' ', true) ) ;
										WriteLineNumber ( sw ) ;
										outputResult = false;
										break ;
									// Unknown directives stop pass 2; the error is reported with
									// the current line and offset.
									default :
										throw new Exception("Unknown directive '" + tokens[0] + "'");
								}
							}
							else {
								// A command tag without '@' is C# code: symbols are replaced and
								// quoted literals are rebuilt with their substitutions, so "<# if
								// (x) { #>" emits if (x) {.
								tagcommand = SymbolReplace(tagcommand);
								tagcommand = Substitute(tagcommand,true);
								WriteLine(sw,tagcommand);
							}
							// LineOffset is left on the last character of the end marker, and the
							// pass-2 loop's increment steps past it.
							LineOffset += CmdEnd.Length-1 ;
						}
						else {
							// A substitution tag becomes a GenWrite of the pending text and then a
							// GenWrite of the expression; "<% ~Author %>" writes
							// _igen.GetUserVariable("Author").
							tagcommand = Substitute(tagcommand,false);
							WriteLine(sw,"_igen.GenWrite(\"" + buffer  + "\") ;") ;
							WriteLine(sw,"_igen.GenWrite( " + tagcommand + " ) ; ")  ;
							outputResult = true ;
							LineOffset += SubEnd.Length-1 ;
						}

						endoftag = true;
					}						
					else {
                        
                        // Inner markers are counted and copied into tagcommand unchanged;
                        // Substitute parses them again later.
                        if (LineOffset + SubBegin.Length <= LineBuffer.Length && LineBuffer.Substring(LineOffset, SubBegin.Length) == SubBegin) {
							nested++ ;
						}
                        if (LineOffset + SubEnd.Length <= LineBuffer.Length && LineBuffer.Substring(LineOffset, SubEnd.Length) == SubEnd) {
                            //! IF WE CHANGE THIS THEN NEED TO CHANGE SUBSTITUTION CODE above
						    if (nested <= 1) {
							    throw new BugcheckException("Something wrong with substitution nesting calculation");
						    }
						    nested--;
						}
                        if (LineOffset < LineBuffer.Length) {
                            tagcommand += LineBuffer[LineOffset++];
                        }
                    }
				}
			}
			// The position is reset to where the tag began, so the pass-2 error message points at
			// the opening marker.
			if (LineBuffer == null) {
                LineOffset = startLineOffset;
				LineNumber = startLineNumber;
                throw new Exception("Unexpected end of file. Are you missing a closing '" + SubEnd + "' or '" + CmdEnd + "' ? ");

			}
            return outputResult ;
	}

    /// <summary>
    /// Static, so the line counter is shared by every DalsatoCompiler instance; Compile resets it
    /// to 0 on each run.
    /// </summary>
    private static int LineNumber = 0;
    /// <summary>
    /// Namespace used for TypeName in pass 3; it must equal the namespace WritePrologue writes.
    /// </summary>
    private string ParamNameSpace = "DALSATO.USER";
    private string TemporaryCompilerFile = null;
    private string ParamInputFileName = null;
    private string ParamResourceFileName = null;
    /// <summary>
    /// The line being scanned, shared with ProcessTag, which may replace it with later lines during
    /// a multi-line tag.
    /// </summary>
    private string LineBuffer = "";
    private int LineOffset = 0;
    /// <summary>
    /// Template variable name to value; filled in pass 1, extended by WriteTemplateInfo, and
    /// written out as attributes in pass 3.
    /// </summary>
    private Hashtable _TemplateVariables = new Hashtable();
    private bool DefinitionChanged = false;
    private int ParamInputStartLine = 0;
    /// <summary>
    /// The four markers stay empty until pass 2 sets them from defaults or the header.
    /// </summary>
    private string SubBegin = "" ;
    private string SubEnd = "" ;
    private string CmdBegin = "" ;
    private string CmdEnd = "" ;
	/// <summary>
	/// Clip name to the StringWriter holding that clip's method text.
	/// </summary>
	private Hashtable ClipList = new Hashtable();
	/// <summary>
	/// Clip name to its generated method name (_Clip0, _Clip1, ...).
	/// </summary>
	private Hashtable ClipName = new Hashtable();
	/// <summary>
	/// Holds the file writer while a clip is open; non-null means a clip is in progress.
	/// </summary>
	private TextWriter _sw = null;
	/// <summary>
	/// Not reset by Compile, so clip method numbers keep increasing across compiles on the same
	/// instance.
	/// </summary>
	private int ClipSeq = 0;
	private int CurrentDepth = 0;
	private bool[] _OutputAllowed = new bool[MaximumDepth];
    /// <summary>
    /// Upper-cased assembly name to the spelling passed to the compiler.
    /// </summary>
    private Hashtable LoadReferences = new Hashtable();
	private string[] SelectIdentifier = new string[SelectMaxDepth] ;
	/// <summary>
	/// Iterator numbers matching SelectIdentifier, used to name i_N and to label the closing brace.
	/// </summary>
	private int[] SelectSequence = new int[SelectMaxDepth] ;
	private int SelectDepth = 0 ;
    /// <summary>
    /// Starts at 100 and is never reset, so iterator names stay unique within and across compiles.
    /// </summary>
    private int SelectNumber = 100;

    /// <summary>
    /// Lower-cased user-code identifier to "file(line)" of its first definition, used for duplicate
    /// warnings.
    /// </summary>
    private Hashtable UserCodeIdentifiers = new Hashtable();
    /// <summary>
    /// Non-null while a user-code block is open; DirectiveUserCodeEnd reuses it as the identifier
    /// expression.
    /// </summary>
    private string LastUserId = null ;
    private string LastUserLocation = null;



    /// <summary>
    /// Set in pass 1 and read by every later pass and most directives.
    /// </summary>
    TemplateDefinition SourceTemplateDefinition;
}
}
