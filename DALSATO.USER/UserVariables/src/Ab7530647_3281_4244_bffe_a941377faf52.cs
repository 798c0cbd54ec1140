/*
 * Generates a plain-text document that walks through five user-entered fields. It writes fixed
 * explanatory text to the supplied generator and places each field's value between the markers
 * Value = ' and '. The base class drives the work: SetTemplateInfo registers template metadata and
 * a prompt for each of Field1 to Field5, and GenerateSource later reads those values back by the
 * same names. Field1 is read both through the IGenerator and through the base class, and is
 * finally passed through a helper object that is registered with the generator before use. Any
 * clip request fails with an exception.
 */
namespace DALSATO.USER
{
    using DALSATO.GEN;
using System;
    using System.Security.Cryptography;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Reflection;
using DALSATO.UTIL;

    internal class Ab7530647_3281_4244_bffe_a941377faf52 : DALSATO.GEN.NoneGenerator
    {
        /// <summary>
        /// Output is produced strictly in call order: GenWriteLine ends the current line, while
        /// GenWrite appends to it, so reordering calls changes the layout. Each trailing ///--N
        /// marker ties a call to a line of the template source.
        /// </summary>
        protected override void GenerateSource( IGenerator _igen )
        {
_igen.GenWriteLine(@""); ///--1
_igen.GenWriteLine(@"This template demonstrates the definition and use of 'user' variables."); ///--2
_igen.GenWriteLine(@"These variables are defined in the template header (above) and are"); ///--3
_igen.GenWriteLine(@"entered when the generator is executed."); ///--4
_igen.GenWriteLine(@""); ///--5
_igen.GenWriteLine(@"Note that you may not be able to use ""right-click .. Generate"" option"); ///--6
_igen.GenWriteLine(@"because the fields will require values before the generator can run."); ///--7
_igen.GenWriteLine(@""); ///--8
_igen.GenWriteLine(@"Also, the entered values are saved with the generator (in the .agent file)"); ///--9
_igen.GenWriteLine(@"and will be used as the default values next time the generator is"); ///--10
_igen.GenWriteLine(@"used."); ///--11
_igen.GenWriteLine(@""); ///--12
_igen.GenWriteLine(@"======================================================================"); ///--13
_igen.GenWriteLine(@"Example 4-1:"); ///--14
_igen.GenWriteLine(@""); ///--15
_igen.GenWriteLine(@"This displays the text field value"); ///--16
_igen.GenWriteLine(@""); ///--17
_igen.GenWriteLine(@"--"); ///--18
// Each value line is built from four calls: the opening text, an empty write, the field value and
// the closing quote with a line break. For example, if Field1 is abc, the emitted line is Value =
// 'abc'.
_igen.GenWrite(@"Value = '"); ///--19
_igen.GenWrite(@""); ///--19
_igen.GenWrite(_igen.GetUserVariable(@"Field1")); ///--19
_igen.GenWriteLine(@"'"); ///--19
_igen.GenWriteLine(@"--"); ///--20
_igen.GenWriteLine(@""); ///--21
_igen.GenWriteLine(@"======================================================================"); ///--22
_igen.GenWriteLine(@"Example 4-2:"); ///--23
_igen.GenWriteLine(@""); ///--24
_igen.GenWriteLine(@"This displays the checkbox field value"); ///--25
_igen.GenWriteLine(@""); ///--26
_igen.GenWriteLine(@"--"); ///--27
_igen.GenWrite(@"Value = '"); ///--28
_igen.GenWrite(@""); ///--28
// Field2 is printed exactly as GetUserVariable returns it, inside the same quote markers as the
// text field.
_igen.GenWrite(_igen.GetUserVariable(@"Field2")); ///--28
_igen.GenWriteLine(@"'"); ///--28
_igen.GenWriteLine(@"--"); ///--29
_igen.GenWriteLine(@""); ///--30
_igen.GenWriteLine(@"======================================================================"); ///--31
_igen.GenWriteLine(@"Example 4-3:"); ///--32
_igen.GenWriteLine(@""); ///--33
_igen.GenWriteLine(@"This displays the list field value"); ///--34
_igen.GenWriteLine(@""); ///--35
_igen.GenWriteLine(@"--"); ///--36
_igen.GenWrite(@"Value = '"); ///--37
_igen.GenWrite(@""); ///--37
_igen.GenWrite(_igen.GetUserVariable(@"Field3")); ///--37
_igen.GenWriteLine(@"'"); ///--37
_igen.GenWriteLine(@"--"); ///--38
_igen.GenWriteLine(@""); ///--39
_igen.GenWriteLine(@"======================================================================"); ///--40
_igen.GenWriteLine(@"Example 4-4:"); ///--41
_igen.GenWriteLine(@""); ///--42
_igen.GenWriteLine(@"This displays the file input field. Files within the project driectory"); ///--43
_igen.GenWriteLine(@"structure will be converted to a project relative filename, so that"); ///--44
_igen.GenWriteLine(@"if the project directory is moved the file reference will be maintained."); ///--45
_igen.GenWriteLine(@""); ///--46
_igen.GenWriteLine(@"--"); ///--47
_igen.GenWrite(@"Value = '"); ///--48
_igen.GenWrite(@""); ///--48
// Field4 is written exactly as GetUserVariable returns it, so any path conversion described in the
// text above is not performed here.
_igen.GenWrite(_igen.GetUserVariable(@"Field4")); ///--48
_igen.GenWriteLine(@"'"); ///--48
_igen.GenWriteLine(@"--"); ///--49
_igen.GenWriteLine(@""); ///--50
_igen.GenWriteLine(@"======================================================================"); ///--51
_igen.GenWriteLine(@"Example 4-5:"); ///--52
_igen.GenWriteLine(@""); ///--53
_igen.GenWriteLine(@"This displays the file output field"); ///--54
_igen.GenWriteLine(@""); ///--55
_igen.GenWriteLine(@"--"); ///--56
_igen.GenWrite(@"Value = '"); ///--57
_igen.GenWrite(@""); ///--57
_igen.GenWrite(_igen.GetUserVariable(@"Field5")); ///--57
_igen.GenWriteLine(@"'"); ///--57
_igen.GenWriteLine(@"--"); ///--58
_igen.GenWriteLine(@""); ///--59
_igen.GenWriteLine(@"======================================================================"); ///--60
_igen.GenWriteLine(@"Example 4-6:"); ///--61
_igen.GenWriteLine(@""); ///--62
_igen.GenWriteLine(@"An alternate way of accessing the user variable that can be used in"); ///--63
_igen.GenWriteLine(@"template logic."); ///--64
_igen.GenWriteLine(@""); ///--65
_igen.GenWriteLine(@"--"); ///--66
_igen.GenWrite(@"Value = '"); ///--67
_igen.GenWrite(@""); ///--67
// Reading Field1 through the base class gives a value with both ToString and Length. For example,
// hello produces Value = 'hello'  Length = 5, with two spaces before Length because they belong to
// the literal on the next line.
_igen.GenWrite(base.GetUserVariable("Field1").ToString()); ///--67
_igen.GenWrite(@"'  Length = "); ///--67
_igen.GenWrite(@""); ///--67
_igen.GenWrite(base.GetUserVariable("Field1").Length.ToString()); ///--67
// The empty GenWriteLine only ends the line after the length digits.
_igen.GenWriteLine(@""); ///--67
_igen.GenWriteLine(@"--"); ///--68
_igen.GenWriteLine(@""); ///--69
_igen.GenWriteLine(@"======================================================================"); ///--70
_igen.GenWriteLine(@"Example 4-7:"); ///--71
_igen.GenWriteLine(@""); ///--72
_igen.GenWriteLine(@"The field can be manipulated using the helper class."); ///--73
_igen.GenWriteLine(@""); ///--74

		  // LineNumber is kept in step with the template source line, matching the ///--92 and
		  // ///--93 markers on the generated calls that follow.
		  _igen.LineNumber = 92;
			SampleHelper SampleHelper = new SampleHelper( );
		  // The helper is created and registered before its ChangeCase call below, which uses the
		  // same instance.
		  _igen.LineNumber = 92; _igen.RegisterHelper( SampleHelper );
		  _igen.LineNumber = 93;

_igen.GenWriteLine(@"--"); ///--93
_igen.GenWrite(@"Value = '"); ///--94
_igen.GenWrite(@""); ///--94
// The helper's result is converted with ToString and written between the quote markers. Its effect
// on the text is decided by SampleHelper, not here.
_igen.GenWrite(SampleHelper.ChangeCase( base.GetUserVariable("Field1") ).ToString()); ///--94
_igen.GenWriteLine(@"'"); ///--94
_igen.GenWriteLine(@"--"); ///--95
		}

        /// <summary>
        /// The definition is looked up in the assembly containing this class, which
        /// GetExecutingAssembly returns for code running here.
        /// </summary>
        protected override TemplateDefinition LoadTemplateDefinition()
        {
            Assembly templateAssembly = Assembly.GetExecutingAssembly();
            return TemplateAssembly.GetTemplateDefinition( templateAssembly );
        }

        /// <summary>
        /// Fills the template's descriptive variables and one prompt per user field. The five field
        /// names registered here are the same strings GenerateSource reads, so renaming one side
        /// without the other breaks that pairing.
        /// </summary>
        protected override void SetTemplateInfo()
        {
            base.SetTemplateVariable( "Type", "NONE" );
            base.SetTemplateVariable( "CompilerVersion", "0.9.6.0" );
            base.SetTemplateVariable( "LicenseDescription", "RenveLix - Standard Edition (BETA)" );
            base.SetTemplateVariable( "Description", "Demonstrates the use of user veriables" );
            base.SetTemplateVariable( "TemplateFile", "UserVariables.ats" );
            base.SetTemplateVariable( "TemplateTime", "30/06/2004 1:27:13 PM" );
            base.SetTemplateVariable( "Name", "04 - User Variables" );
            base.SetTemplateVariable( "LicenseExpiry", "20/08/2004" );
            base.SetTemplateVariable( "UID", "b7530647-3281-4244-bffe-a941377faf52" );
            // TemplateVersion is taken from the version of the assembly that holds the runtime
            // type of this object, not from a fixed string.
            base.SetTemplateVariable( "TemplateVersion", Assembly.GetAssembly( this.GetType() ).GetName().Version.ToString() );
            base.SetUserVariableInfo( "Field1", "Enter a text value" );
            base.SetUserVariableInfo( "Field2", "Select the check box" );
            base.SetUserVariableInfo( "Field3", "Select one of the entries" );
            base.SetUserVariableInfo( "Field4", "Enter the input file" );
            base.SetUserVariableInfo( "Field5", "Enter the output file" );
        }

        protected override Assembly GetTemplateAssembly()
        {
         return Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// The license is rebuilt from an embedded Base64 string by
        /// LicenseManager.GetEmbeddedLicense and returned unchanged.
        /// </summary>
        protected override License GetTemplateLicense()
        {
            String licBase64 = "<EMBEDDED_LICENSE_BASE64_PLACEHOLDER>";
            return( LicenseManager.GetEmbeddedLicense( licBase64 ) );
        }

        /// <summary>
        /// This template defines no clips, so every clip name throws a GeneratorException that
        /// quotes the requested name.
        /// </summary>
        protected override void GenerateClip( IGenerator _igen, string name, object[] args )
        {
            throw new GeneratorException( "Unknown clip '" + name + "'" );
        }
    }
}
