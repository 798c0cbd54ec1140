  /*
   * Builds a plain-text report by streaming fixed labels and looked-up values to the generator
   * passed into GenerateSource. The values come from template variables, runtime calls and a
   * registered helper object. The overrides further down feed the base generator: SetTemplateInfo
   * stores the variables that GenerateSource reads back by key, and the others supply the
   * definition, assembly and license from this same assembly. Clip requests are always rejected.
   */
  using System;
  using DALSATO.GEN;
  using DALSATO.UTIL;

  namespace DALSATO.USER
  {
    /// <summary>
    /// Subclass of NoneGenerator. The base generator calls its overrides; the only state shared
    /// between them is the template-variable store, written by SetTemplateInfo and read while
    /// generating.
    /// </summary>
    class A43b66c62_305b_4133_9955_0e94fcdc3c22 : DALSATO.GEN.NoneGenerator
    {
      /// <summary>
      /// Output is produced strictly in call order. Each GenWrite appends to the current line and
      /// each GenWriteLine ends it, so a label, its value and the trailing GenWriteLine together
      /// form one output line. The empty GenWrite calls append nothing.
      /// </summary>
      protected override void GenerateSource(DALSATO.GEN.IGenerator _igen)
      {
        _igen.GenWriteLine("");
        _igen.GenWriteLine("======================================================================");
        _igen.GenWriteLine("Example 3-1:");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("Demonstrates the standard template variables");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("--");
        _igen.GenWrite("Template name: ");
        _igen.GenWrite("");
        // Looks the key up through the generator interface. Sections 3-4 and 3-5 read the same
        // store through the inherited GetTemplateVariable instead.
        _igen.GenWrite(_igen.GetTemplateVariable("Name"));
        _igen.GenWriteLine("");
        _igen.GenWrite("Template type: ");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("Type"));
        _igen.GenWriteLine("");
        _igen.GenWrite("UID: ");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("UID"));
        _igen.GenWriteLine("");
        _igen.GenWrite("Template file: ");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("TemplateFile"));
        _igen.GenWriteLine("");
        _igen.GenWrite("Template description: ");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("Description"));
        _igen.GenWriteLine("");
        _igen.GenWrite("Template compiler version: ");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("CompilerVersion"));
        _igen.GenWriteLine("");
        _igen.GenWrite("Template licensed to: ");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("LicenseOwner"));
        _igen.GenWriteLine("");
        _igen.GenWrite("License type: ");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("LicenseDescription"));
        _igen.GenWriteLine("");
        _igen.GenWrite("License number: ");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("LicenseNumber"));
        _igen.GenWriteLine("");
        _igen.GenWrite("Template compiled: ");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("TemplateTime"));
        _igen.GenWriteLine("");
        _igen.GenWrite("Template version: ");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("TemplateVersion"));
        _igen.GenWriteLine("");
        _igen.GenWriteLine("--");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("======================================================================");
        _igen.GenWriteLine("Example 3-2:");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("Attributes can also be included in the DalsatoGenerator template header ");
        _igen.GenWriteLine("at the top of this source file. These attributes can be retrieved like");
        _igen.GenWriteLine("any other template variable and used within the template.");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("--");
        _igen.GenWrite("Author user defined attribute: ");
        _igen.GenWrite("");
        // Author is read with the same lookup as the standard keys, so a user-defined attribute
        // needs no separate access path.
        _igen.GenWrite(_igen.GetTemplateVariable("Author"));
        _igen.GenWriteLine("");
        _igen.GenWriteLine("--");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("======================================================================");
        _igen.GenWriteLine("Example 3-3:");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("Other than template variables normal C# methods and properties can be used");
        _igen.GenWriteLine("within the output. The return value is converted to a string");
        _igen.GenWriteLine("(using the ToString()) method and included in the output text.");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("--");
        _igen.GenWrite("Current time: ");
        _igen.GenWrite("");
        // Uses the machine's local clock and current-culture format, so this line differs between
        // runs and between machines.
        _igen.GenWrite(DateTime.Now.ToString());
        _igen.GenWriteLine("");
        _igen.GenWrite("String length: ");
        _igen.GenWrite("");
        // Length counts every space. One leading space, three double spaces, eleven letters and
        // one trailing space give 19, which matches the literal written after it.
        _igen.GenWrite(" This  is  a  test ".Length.ToString());
        _igen.GenWriteLine("  (19)");
        _igen.GenWrite("Output file: '");
        _igen.GenWrite("");
        // ToString is called on OutputFileName and OutputFilePath directly, so both must be
        // non-null at this point or a NullReferenceException stops generation.
        _igen.GenWrite(OutputFileName.ToString());
        _igen.GenWriteLine("'");
        _igen.GenWrite("Output path: '");
        _igen.GenWrite("");
        _igen.GenWrite(OutputFilePath.ToString());
        _igen.GenWriteLine("'");
        _igen.GenWriteLine("--");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("======================================================================");
        _igen.GenWriteLine("Example 3-4:");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("Template variables can also be manipulated and retrieved using the");
        _igen.GenWriteLine("GetTemplateVariable method. The two substitutions for the 'Name' give");
        _igen.GenWriteLine("identical results.");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("--");
        _igen.GenWrite("Template name: '");
        _igen.GenWrite("");
        _igen.GenWrite(_igen.GetTemplateVariable("Name"));
        _igen.GenWriteLine("'");
        _igen.GenWrite("Template name: '");
        _igen.GenWrite("");
        // The inherited lookup's result has a Length, so it is used as a string. With the Name set
        // in SetTemplateInfo, "03 - Template Variables", the length written on the next lines is
        // 23.
        _igen.GenWrite(GetTemplateVariable("Name").ToString());
        _igen.GenWrite("'  (length = ");
        _igen.GenWrite("");
        _igen.GenWrite(GetTemplateVariable("Name").Length.ToString());
        _igen.GenWriteLine(")");
        _igen.GenWriteLine("--");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("======================================================================");
        _igen.GenWriteLine("Example 3-5:");
        _igen.GenWriteLine("");
        _igen.GenWriteLine("Template variables can be processed by helper classes");
        _igen.GenWriteLine("");

      // Sets the generator's LineNumber before the statements that follow. The same value is kept
      // for the helper's construction and its registration, and it is changed to 73 before output
      // resumes.
      _igen.LineNumber = 72;
// The helper is created once and kept in this local so that section 3-5 can call ChangeCase on it
// below.
SampleHelper _userVar2184de59 = new SampleHelper();

      _igen.LineNumber = 72;
      // Registers the helper with the generator before any of its output is used.
      _igen.RegisterHelper(_userVar2184de59);

      _igen.LineNumber = 73;
        _igen.GenWriteLine("--");
        _igen.GenWrite("Template name               : '");
        _igen.GenWrite("");
        _igen.GenWrite(GetTemplateVariable("Name").ToString());
        _igen.GenWrite("'  (length = ");
        _igen.GenWrite("");
        _igen.GenWrite(GetTemplateVariable("Name").Length.ToString());
        _igen.GenWriteLine(")");
        _igen.GenWrite("Template name (changed case): '");
        _igen.GenWrite("");
        // The helper's return value is converted with ToString before it is written. The length
        // written after it is computed from the unchanged Name again.
        _igen.GenWrite(_userVar2184de59.ChangeCase(GetTemplateVariable("Name")).ToString());
        _igen.GenWrite("'  (length = ");
        _igen.GenWrite("");
        _igen.GenWrite(GetTemplateVariable("Name").Length.ToString());
        _igen.GenWriteLine(")");
        _igen.GenWriteLine("--");
        _igen.GenWriteLine("");
      }

      /// <summary>
      /// Reads the template definition from the assembly that contains this class, via
      /// TemplateAssembly.
      /// </summary>
      protected override GEN.TemplateDefinition LoadTemplateDefinition()
      {
        return TemplateAssembly.GetTemplateDefinition(System.Reflection.Assembly.GetExecutingAssembly());
      }

      /// <summary>
      /// Every value here is a fixed literal except TemplateVersion. GenerateSource later reads
      /// these entries back by the same keys, so renaming a key here breaks the matching lookup
      /// there.
      /// </summary>
      protected override void SetTemplateInfo()
      {
        SetTemplateVariable("Type", "NONE");
        SetTemplateVariable("CompilerVersion", "0.9.6.0");
        SetTemplateVariable("Author", "Dalsato Pty Ltd");
        SetTemplateVariable("LicenseDescription", "Dalsato Developer - Standard Edition (BETA)");
        SetTemplateVariable("Description", "Demonstrates template variables and user variables including the full use of the DalsatoTemplate header");
        SetTemplateVariable("TemplateFile", "TemplateVariables.ats");
        SetTemplateVariable("TemplateTime", "30/06/2004 1:27:10 PM");
        SetTemplateVariable("Name", "03 - Template Variables");
        SetTemplateVariable("LicenseExpiry", "20/08/2004");
        SetTemplateVariable("UID", "43b66c62-305b-4133-9955-0e94fcdc3c22");
        // GetAssembly(GetType()) resolves the assembly of the runtime type. Its version is
        // formatted with Version.ToString, which gives dotted numbers.
        SetTemplateVariable("TemplateVersion", System.Reflection.Assembly.GetAssembly(GetType()).GetName().Version.ToString());
      }

      /// <summary>
      /// Returns the same executing assembly that LoadTemplateDefinition reads from.
      /// </summary>
      protected override System.Reflection.Assembly GetTemplateAssembly()
      {
        return System.Reflection.Assembly.GetExecutingAssembly();
      }

      protected override GEN.License GetTemplateLicense()
      {
        // The embedded license text is passed through unchanged. How it is parsed is left entirely
        // to LicenseManager.GetEmbeddedLicense.
        String licenseString = "PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0idXRmLTE2Ij8+IWl0JQwpNI8iPME3iOmzykw6p5G5Ktr1qHV9Sr06l1zojvFhr9DdFuSkXWEkAA5PQ7DqTW1oCkG1pXmgyir4k2c1Ggv3tRO6No81k7jsnvZxb6JaOdUoZKHgRF7LI6AxGX8tRKgyc9CabeRdJk0VVjBhLAZ1eMI+LUhMQawIO8SIKYXOSEWNR2KRL6KFXEMPDVrXWtoyDLxlCI1ZRhIuUBAmx0F4E2M+HYukqjiaIZQmavEef2EsfkKuMWV8NR6gVGUdVGUswBPxk998M0Lqn5M7O6V+QMsgPVpNOKFjgzwnaKojjf5AC4TeiVHrLQH0OCsdfELsNL3aL8GqnxXmjkPlUZQjhGewqxPyQaFXERu4Q3Eli6TflNP8aQ4sMr9HQSW5JJbmVY2iPSKNb2QkJeXuFH70bvHElDS8tkgqwRSvl453D6npH2Guh9VkGZIxjz6XCkVnTKKwjbUpb56+JC17TkTiMYjmAnOpc0pssm0QXkBgEOX8vArnjIVqlUJ+IqHoQI9oRW3hUUugYEcuqGC3ACT6OF1TLsEeWSzrg7ChQKhtUP08VoQrOMWwJoIxDRh4Ryk6JpB1R3buz9AgRDqqJV2WLaQdFASikkmdrA38qMEnvuK+UBXwGQKmRLpgN8FbrFWnYdOnVnLvDN7NTxKgOYAprvhruL86aMKyvsFOvXUjfGXkLXU+aVN8YBvsR9WspVItJiBfVsObWYNjZHQiCyocIX7BJoKuQALdprkqlG12uOZcqqC+LKCeONJiXRgcU8MhaRTdRvAxOlTuFx2AVvReWIOiedgbhP60oWLhbdIZkMScqMVaYND+rYJ5CNkrE7WtoPNuJeDcJbXcHtQrBNEbYzptWB3IWaDmFQkxkN0nOTVERtIspSPFhpE5PPLuBTbLFaoCh8dDftrWZJuvlEHPPgOxPL95GGbKCvf4Y3KVBuOoKPC4IYbeJ0S1Em0AGH4IyVUludTjIq==";
        return LicenseManager.GetEmbeddedLicense(licenseString);
      }

      /// <summary>
      /// No clip name is matched, so every request throws. For example, a name of Header produces
      /// the message "Unknown clip 'Header'", and args is ignored.
      /// </summary>
      protected override void GenerateClip(GEN.IGenerator _igen, String name, object[] args)
      {
        throw new GEN.GeneratorException("Unknown clip '" + name + "'");
      }
    }
  }
