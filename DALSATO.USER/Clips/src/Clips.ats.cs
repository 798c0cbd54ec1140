/*
 * Writes a text document about reusable template fragments ("clips") through an IGenerator, and
 * calls back into five named fragments of the same template with InsertClip. GenerateSource writes
 * the prose and the framed examples. Each InsertClip passes this template's UID, a clip name and
 * an argument array. GenerateClip maps the name to one of the private _Clip methods, which check
 * their arguments, switch the generator's SourceFilename for the duration of their output, and
 * then write their text. The other overrides supply the template's metadata, its assembly and an
 * embedded license.
 */
namespace DALSATO.USER
{
	using System;
	using System.Reflection;
	using DALSATO.GEN;

	/// <summary>
	/// Overrides the NoneGenerator hooks for main output, clip dispatch, template metadata,
	/// assembly lookup and licensing.
	/// </summary>
	class A97d996c1_569d_4d39_93f7_f266d6263ef9 : DALSATO.GEN.NoneGenerator
	{
		/// <summary>
		/// Writes the whole document in order through _igen. Each LineNumber assignment sets the
		/// position that _igen holds while the output that follows is written. Clip calls are
		/// placed between "--" marker lines so each example's result is framed in the output.
		/// </summary>
		protected override void GenerateSource( IGenerator _igen )
		{
			_igen.GenWriteLine("CLIPS");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("A CLIP is a fragment of a template that can be inserted into another template. You can think");
			_igen.GenWriteLine("of a CLIP as a template sub-routine.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("To call a CLIP we pass the UID of the template containing the CLIP, the name of");
			_igen.GenWriteLine("the CLIP and the parameters that the CLIP requires.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("The generator runtime will search for the template that contains the CLIP in the ");
			_igen.GenWriteLine("following order:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("    1)  the path where the executing template was loaded");
			_igen.GenWriteLine("    2)  the template library path");
			_igen.GenWriteLine("    3)  the downloaded template path");
			_igen.GenWriteLine("    ");
			_igen.GenWriteLine("You must have the correct license to execute the CLIP (this may be different to the");
			_igen.GenWriteLine("license required to execute the calling template).");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("A CLIP can also be defined in the calling template. To do this simply use the special");
			_igen.GenWriteLine("value 'this' (without quotes) as the UID of the template.  The @UID variable can also");
			_igen.GenWriteLine("be used, however the value will be the UID of the executing template (which may not be");
			_igen.GenWriteLine("the caller).");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("When compiling a template that contains the definition of a CLIP the text between");
			_igen.GenWriteLine("@CLIP_BEGIN and @CLIP_END is not included in the output of the template.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-1:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Define a CLIP that outputs the text 'Hello from the CLIP'. There should be no text");
			_igen.GenWriteLine("in the output file.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			// Only a position update sits between the two "--" lines, so the definition of "Sample
			// 10-1" adds nothing to the main output here. Its text comes out only where the clip
			// is inserted.
			_igen.LineNumber = 42;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-2a:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Display the contents of the clip");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			_igen.LineNumber = 50;
			// The UID is the same value that SetTemplateVariable stores as "UID", so this call
			// names a clip of this template. The empty array matches _Clip0, which rejects any
			// arguments.
			_igen.InsertClip(String.Format("97d996c1-569d-4d39-93f7-f266d6263ef9"),String.Format("Sample 10-1"),new object[] {});
			_igen.LineNumber = 50;
			_igen.LineNumber = 51;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-2b:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Display the contents of the clip (shows that the UID can be with or without quotes)");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			_igen.LineNumber = 59;
			// Emits exactly the same call as 10-2a, so 10-2a and 10-2b give identical output
			// whichever way the UID was written.
			_igen.InsertClip(String.Format("97d996c1-569d-4d39-93f7-f266d6263ef9"),String.Format("Sample 10-1"),new object[] {});
			_igen.LineNumber = 59;
			_igen.LineNumber = 60;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-2c:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Display the contents of the clip again using variable substitution. This is the");
			_igen.GenWriteLine("easiest way to insert the UID of this template (ie call a CLIP that is defined here).");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			_igen.LineNumber = 69;
			_igen.InsertClip(String.Format("97d996c1-569d-4d39-93f7-f266d6263ef9"),String.Format("Sample 10-1"),new object[] {});
			_igen.LineNumber = 69;
			_igen.LineNumber = 70;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-2d");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Display the contents of the clip again, this time using variable substitution ");
			_igen.GenWriteLine("setting the uid in template logic");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			_igen.LineNumber = 79;
			// The UID is held in a local string. String.Format with no arguments returns it
			// unchanged here only because the text has no braces, which String.Format would
			// otherwise treat as format items.
			var clip10_2d = "97d996c1-569d-4d39-93f7-f266d6263ef9";
			_igen.LineNumber = 80;
			_igen.InsertClip(String.Format(clip10_2d.ToString()),String.Format("Sample 10-1"),new object[] {});
			_igen.LineNumber = 80;
			_igen.LineNumber = 81;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-3:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Define a new clip that contains a variable that is also added to the output");
			_igen.GenWriteLine("of the clip.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("A CLIP can define multiple variable. The syntax is 'type name' separated by spaces (no commas).");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("The variable names and types must comply to the usual C# syntax as used in the template");
			_igen.GenWriteLine("logic.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("From within the clip the variables can be accessed using normal C# variables in the template");
			_igen.GenWriteLine("logic or using variable substitution to output the value of the variable.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("In this example the value of the variable is output.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			// The definition of "Sample 10-3" writes nothing at this point; only the position is
			// updated.
			_igen.LineNumber = 103;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-4a:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Display the contents of the clip with the variable. Clips with variables are");
			_igen.GenWriteLine("a great way to insert standard text within a template. This is used ");
			_igen.GenWriteLine("by RenveLix to insert the appropriate SQL syntax when generating");
			_igen.GenWriteLine("data access code.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			_igen.LineNumber = 114;
			// Passes one string, which is what _Clip1 requires. With "variable clip", the clip
			// writes "Hello from the variable clip".
			_igen.InsertClip(String.Format("97d996c1-569d-4d39-93f7-f266d6263ef9"),String.Format("Sample 10-3"),new object[] {"variable clip"});
			_igen.LineNumber = 114;
			_igen.LineNumber = 115;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-4b:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Display the contents of the clip again with the parameter being passed as a ");
			_igen.GenWriteLine("variable.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			_igen.LineNumber = 124;
			// DateTime.Now.Date is today at midnight. ToString formats it with the current
			// culture, so the text of this line depends on the machine's settings.
			_igen.InsertClip(String.Format("97d996c1-569d-4d39-93f7-f266d6263ef9"),String.Format("Sample 10-3"),new object[] {DateTime.Now.Date.ToString()});
			_igen.LineNumber = 124;
			_igen.LineNumber = 125;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-5:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Define a new that contains a loop. The text is inserted in the output file");
			_igen.GenWriteLine("once for each iteration of the loop. The number of iterations and the text");
			_igen.GenWriteLine("are passed as variable to the clip.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			// Marks the place of the "Sample 10-5" definition, which writes nothing here.
			_igen.LineNumber = 140;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-6:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Display the contents of the clip (loop 5 times and display the text 'HELLO')");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			_igen.LineNumber = 148;
			_igen.InsertClip(String.Format("97d996c1-569d-4d39-93f7-f266d6263ef9"),String.Format("Sample 10-5"),new object[] {"HELLO",5});
			_igen.LineNumber = 148;
			_igen.LineNumber = 149;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-7:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Define a new nested clip (a clip within a clip)");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			// The nested "Sample 10-7" definition writes nothing at this point.
			_igen.LineNumber = 162;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-8:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("This should display 5 lines from the 'inner' CLIP");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			_igen.LineNumber = 170;
			_igen.InsertClip(String.Format("97d996c1-569d-4d39-93f7-f266d6263ef9"),String.Format("Sample 10-7"),new object[] {"inner",5});
			_igen.LineNumber = 170;
			_igen.LineNumber = 171;
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-9:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("This should display 7 lines from the 'seven' CLIP");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			_igen.LineNumber = 179;
			// seven is an int, so after boxing into the argument array it unboxes in _Clip3
			// without an InvalidCastException. A long there would be rejected.
			var seven = 7;
			_igen.LineNumber = 180;
			_igen.GenWriteLine("Seven lines coming up .. .");
			_igen.LineNumber = 181;
			_igen.InsertClip(String.Format("97d996c1-569d-4d39-93f7-f266d6263ef9"),String.Format("Sample 10-7"),new object[] {"seven",seven});
			_igen.LineNumber = 181;
			_igen.LineNumber = 182;
			_igen.GenWriteLine("all done ...");
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("All of the above features are available whether the CLIP definition is ");
			_igen.GenWriteLine("located in the current template or in another template.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("If 'Line Numbers' is checked, the output file will contain");
			_igen.GenWriteLine("the source file and line number for the file where the CLIP is defined,");
			_igen.GenWriteLine("hence aiding debugging.");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-10:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("By placing the definition on one line text can be inserted within a single");
			_igen.GenWriteLine("output line");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			// The one-line definition of "Sample 10-10" leaves only an empty line in the main
			// output.
			_igen.LineNumber = 199;
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
			_igen.GenWriteLine("Example 10-11:");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("Inline substitution");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("--");
			// GenWrite starts the line without ending it, so the clip's GenWrite and the closing
			// GenWriteLine("+++++") join it. The result is "+++++<<<CLIP TEXT>>>+++++" on one
			// line.
			_igen.GenWrite("+++++");
			_igen.LineNumber = 208;
			_igen.InsertClip(String.Format("97d996c1-569d-4d39-93f7-f266d6263ef9"),String.Format("Sample 10-10"),new object[] {});
			_igen.LineNumber = 208;
			_igen.LineNumber = 208;
			_igen.GenWriteLine("+++++");
			_igen.GenWriteLine("--");
			_igen.GenWriteLine("");
			_igen.GenWriteLine("======================================================================");
		}

		#region Template Logic

		/// <summary>
		/// Reads the template definition from the assembly this code runs in, the same assembly
		/// GetTemplateAssembly returns.
		/// </summary>
		protected override TemplateDefinition LoadTemplateDefinition()
		{
			return TemplateAssembly.GetTemplateDefinition( Assembly.GetExecutingAssembly() );
		}


		/// <summary>
		/// Stores fixed metadata as template variables. The "UID" value here is the one every
		/// InsertClip call in GenerateSource and _Clip3 passes. TemplateVersion is read at run time
		/// from the version of the assembly holding this object's type.
		/// </summary>
		protected override void SetTemplateInfo()
		{
			SetTemplateVariable( "Type", "NONE" );
			SetTemplateVariable( "CompilerVersion", "0.9.6.0" );
			SetTemplateVariable( "LicenseDescription", "RenveLix - Standard Edition (BETA)" );
			SetTemplateVariable( "Description", "Demonstrates how to insert micro-templates within a template" );
			SetTemplateVariable( "TemplateFile", "Clips.ats" );
			SetTemplateVariable( "TemplateTime", "30/06/2004 1:26:53 PM" );
			SetTemplateVariable( "Name", "10 - Clips" );
			SetTemplateVariable( "LicenseExpiry", "20/08/2004" );
			SetTemplateVariable( "UID", "97d996c1-569d-4d39-93f7-f266d6263ef9" );
			SetTemplateVariable( "TemplateVersion", Assembly.GetAssembly(GetType()).GetName().Version.ToString() );

		}


		protected override Assembly GetTemplateAssembly()
		{
			return Assembly.GetExecutingAssembly();
		}


		/// <summary>
		/// Hands the embedded license text to LicenseManager, which turns it into the License this
		/// template runs under.
		/// </summary>
		protected override License GetTemplateLicense()
		{
			string sLicense = "PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0idXRmLTE2Ij8+IWl0JQwpNI8iPME3iOmzykw6p5G5Ktr1qHV9Sr06l1zojvFhr9DdFuSkXWEkAA5PQ7DqTW1oCkG1pXmgyir4k2c1Ggv3tRO6No81k7jsnvZxb6JaOdUoZKHgRF7LI6AxGX8tRKgyc9CabeRdJk0VVjBhLAZ1eMI+LUhMQawIO8SIKYXOSEWNR2KRL6KFXEMPDVrXWtoyDLxlCI1ZRhIuUBAmx0F4E2M+HYukqjiaIZQmavEef2EsfkKuMWV8NR6gVGUdVGUswBPxk998M0Lqn5M7O6V+QMsgPVpNOKFjgzwnaKojjf5AC4TeiVHrLQH0OCsdfELsNL3aL8GqnxXmjkPlUZQjhGewqxPyQaFXERu4Q3Eli6TflNP8aQ4sMr9HQSW5JJbmVY2iPSKNb2QkJeXuFH70bvHElDS8tkgqwRSvl453D6npH2Guh9VkGZIxjz6XCkVnTKKwjbUpb56+JC17TkTiMYjmAnOpc0pssm0QXkBgEOX8vArnjIVqlUJ+IqHoQI9oRW3hUUugYEcuqGC3ACT6OF1TLsEeWSzrg7ChQKhtUP08VoQrOMWwJoIxDRh4Ryk6JpB1R3buz9AgRDqqJV2WLaQdFASikkmdrA38qMEnvuK+UBXwGQKmRLpgN8FbrFWnYdOnVnLvDN7NTxKgOYAprvhruL86aMKyvsFOvXUjfGXkLXU+aVN8YBvsR9WspVItJiBfVsObWYNjZHQiCyocIX7BJoKuQALdprkqlG12uOZcqqC+LKCeONJiXRgcU8MhaRTdRvAxOlTuFx2AVvReWIOiedgbhP60oWLhbdIZkMScqMVaYND+rYJ5CNkrE7WtoPNuJeDcJbXcHtQrBNEbYzptWB3IWaDmFQkxkN0nOTVERtIspSPFhpE5PPLuBTbLFaoCh8dDftrWZJuvlEHPPgOxPL95GGbKCvf4Y3KVBuOoKPC4IYbeJ0S1Em0AGH4IyVUludTjIq==";
			return LicenseManager.GetEmbeddedLicense( sLicense );
		}


		/// <summary>
		/// Dispatches an inserted clip by exact, case-sensitive name to its _Clip method. The case
		/// order does not follow the method numbers, so "Sample 10-10" maps to _Clip4. Any other
		/// name, including a different case or spacing, throws GeneratorException.
		/// </summary>
		protected override void GenerateClip( IGenerator _igen, string name, object[] args )
		{

			switch( name )
			{
				case "Sample 10-1":
					_Clip0(_igen, args);
					break;
				case "Sample 10-10":
					_Clip4(_igen, args);
					break;
				case "Sample 10-3":
					_Clip1(_igen, args);
					break;
				case "Sample 10-5":
					_Clip2(_igen, args);
					break;
				case "Sample 10-7":
					_Clip3(_igen, args);
					break;
				default:
					throw new GeneratorException("Unknown clip '" + name + "'");
			}
		}

		/// <summary>
		/// Takes no parameters. A null or empty args array is accepted, and any element at all
		/// causes the throw.
		/// </summary>
		private void _Clip0( IGenerator _igen, object[] args)
		{

			if (args!=null && args.Length>0)
				throw new GeneratorException("Too many parameters passed to @CLIP 'Sample 10-1'");

			// Save the source filename
			string sOldSourceFilename = _igen.SourceFilename;

			// From here until the restore below, output is attributed to the clip's defining
			// source file rather than to the caller's. The caller's name is put back afterwards so
			// that its later output keeps its own file.
			_igen.SourceFilename = @"H:\Dev\DALSATO_0_9_6\samples\TemplateTutorial\template\Clips.ats";;
			_igen.LineNumber = 40;
			_igen.GenWriteLine("Hello from the CLIP");


			// Reset the source filename
			_igen.SourceFilename = sOldSourceFilename;

		}

		/// <summary>
		/// Writes its text with GenWrite and no line end, so it lands inside whatever line the
		/// caller has started, as Example 10-11 shows.
		/// </summary>
		private void _Clip4( IGenerator _igen, object[] args)
		{

			if (args!=null && args.Length>0)
				throw new GeneratorException("Too many parameters passed to @CLIP 'Sample 10-10'");

			// Save the source filename
			string sOldSourceFilename = _igen.SourceFilename;

			_igen.SourceFilename = @"H:\Dev\DALSATO_0_9_6\samples\TemplateTutorial\template\Clips.ats";;
			_igen.LineNumber = 199;
			_igen.GenWrite("<<<CLIP TEXT>>>");


			// Reset the source filename
			_igen.SourceFilename = sOldSourceFilename;

		}

		/// <summary>
		/// Needs exactly one argument. A null array and a wrong count both fail before any cast.
		/// </summary>
		private void _Clip1( IGenerator _igen, object[] args)
		{

			if (args==null || args.Length!=1)
				throw new GeneratorException("Wrong number of parameters passed to @CLIP 'Sample 10-3'");

			string title;
			try
			{
				 // A non-string element fails this cast and is reported as GeneratorException
				 // instead of InvalidCastException.
				 title = (string)args[0];
			}
			catch( InvalidCastException e )
			{
				throw new GeneratorException("Invalid parameter passed to @CLIP 'Sample 10-3'");
			}


			// Save the source filename
			string sOldSourceFilename = _igen.SourceFilename;

			_igen.SourceFilename = @"H:\Dev\DALSATO_0_9_6\samples\TemplateTutorial\template\Clips.ats";;
			_igen.LineNumber = 101;
			// The pieces are written in order and the line is ended by the final GenWriteLine("").
			// For "inner 2" the result is "Hello from the inner 2" followed by the line end.
			_igen.GenWrite("Hello from the ");
			_igen.GenWrite("");
			_igen.GenWrite(title.ToString());
			_igen.GenWriteLine("");


			// Reset the source filename
			_igen.SourceFilename = sOldSourceFilename;

		}

		/// <summary>
		/// Needs exactly two arguments: the text first and the line count second.
		/// </summary>
		private void _Clip2( IGenerator _igen, object[] args)
		{

			if (args==null || args.Length!=2)
				throw new GeneratorException("Wrong number of parameters passed to @CLIP 'Sample 10-5'");

			string text;
			int numLines;
			try
			{
				 text = (string)args[0];
				 // An unboxing cast: the object must be a boxed int. A boxed long or short throws
				 // InvalidCastException, which is turned into GeneratorException.
				 numLines = (int)args[1];
			}
			catch( InvalidCastException e )
			{
				throw new GeneratorException("Invalid parameter passed to @CLIP 'Sample 10-5'");
			}


			// Save the source filename
			string sOldSourceFilename = _igen.SourceFilename;

			_igen.SourceFilename = @"H:\Dev\DALSATO_0_9_6\samples\TemplateTutorial\template\Clips.ats";;
			_igen.LineNumber = 136;
			// Runs numLines times, numbering the lines from 1. A count of zero or less writes
			// nothing, although the source filename is still set and then restored.
			for(int i = 1;i <= numLines;i++)
			{
				_igen.LineNumber = 137;
				_igen.GenWrite("Line ");
				_igen.GenWrite("");
				_igen.GenWrite(i.ToString());
				_igen.GenWrite(" : ");
				_igen.GenWrite("");
				_igen.GenWrite(text.ToString());
				_igen.GenWriteLine("");
				_igen.LineNumber = 138;
			}


			// Reset the source filename
			_igen.SourceFilename = sOldSourceFilename;

		}

		/// <summary>
		/// Same argument rules as _Clip2. The difference is that each loop pass builds its text by
		/// inserting "Sample 10-3" instead of writing the text directly.
		/// </summary>
		private void _Clip3( IGenerator _igen, object[] args)
		{

			if (args==null || args.Length!=2)
				throw new GeneratorException("Wrong number of parameters passed to @CLIP 'Sample 10-7'");

			string text;
			int numLines;
			try
			{
				 // If args[0] is not a string, this cast throws and the clip reports a
				 // GeneratorException instead.
				 text = (string)args[0];
				 numLines = (int)args[1];
			}
			catch( InvalidCastException e )
			{
				throw new GeneratorException("Invalid parameter passed to @CLIP 'Sample 10-7'");
			}


			// Save the source filename
			string sOldSourceFilename = _igen.SourceFilename;

			_igen.SourceFilename = @"H:\Dev\DALSATO_0_9_6\samples\TemplateTutorial\template\Clips.ats";;
			_igen.LineNumber = 158;
			for(int i = 1;i <= numLines;i++)
			{
				_igen.LineNumber = 159;
				_igen.GenWrite("Line ");
				_igen.GenWrite("");
				_igen.GenWrite(i.ToString());
				_igen.GenWrite(" : ");
				_igen.LineNumber = 159;
				// This re-enters the clip machinery while this clip's source filename is set.
				// _Clip1 saves and restores SourceFilename itself, so this method's filename is
				// still in place when the call returns.
				_igen.InsertClip(String.Format("97d996c1-569d-4d39-93f7-f266d6263ef9"),String.Format("Sample 10-3"),new object[] {text.ToString() + " " + i.ToString()});
				_igen.LineNumber = 159;
				_igen.LineNumber = 159;
				// Called after the nested clip has already ended its own line with GenWriteLine,
				// so this adds a further line end on each pass.
				_igen.GenWriteLine("");
				_igen.LineNumber = 160;
			}


			// Reset the source filename
			_igen.SourceFilename = sOldSourceFilename;

		}
		#endregion
	}
}
