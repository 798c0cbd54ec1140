/*
 * Tests the template compiler two ways: as the ACOM command-line program, started through mono in
 * a child process, and as DalsatoCompiler called in the test process. Each test gets a fresh
 * temporary project folder holding one source file. Its config sends sources to templates and
 * compiled output to templates/bin, and Dispose deletes the folder. Acom returns the child's exit
 * code and what it printed. AssertNothingCompiled then checks that the output folder is still
 * empty and the source unchanged, so each expected failure is shown to stop before anything is
 * written.
 */
using System;
using System.Diagnostics;
using System.IO;
using DALSATO.APP;
using DALSATO.GEN;
using Xunit;

// ACOM runs as a user starts it (it ends with Environment.Exit); the compiler is called in-process.
public class CompilerTests : IDisposable
{
	/// <summary>
	/// Expected text both in ACOM's printed error and at the start of CompilerException.Message
	/// when the licence check refuses.
	/// </summary>
	const string Licence = "No valid compiler licence is installed";
	const string Source = "Hello <%= \"x\" %>\n";
	/// <summary>
	/// The Guid in N format (32 hex digits, no dashes) gives each test instance its own folder,
	/// created by the field initialiser before the constructor body runs.
	/// </summary>
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "acom" + Guid.NewGuid().ToString("N"))).FullName;

	public CompilerTests()
	{
		Directory.CreateDirectory(Path.Combine(dir, "templates", "bin"));
		// Both paths are relative to the project folder, so sources resolve to dir/templates and
		// compiled output to dir/templates/bin.
		File.WriteAllText(Path.Combine(dir, ProjectConfig.ConfigFilename),
			"<ProjectConfig><TemplateSourceRelativePath>templates</TemplateSourceRelativePath>" +
			"<TemplateCompiledRelativePath>templates/bin</TemplateCompiledRelativePath></ProjectConfig>");
		File.WriteAllText(Path.Combine(dir, "templates", "hello.ats"), Source);
	}

	public void Dispose() { Directory.Delete(dir, true); }

	int Acom(string cwd, out string output, params string[] args)
	{
		// Only the exe path is quoted; the arguments are joined with single spaces and not quoted,
		// so each must be free of spaces.
		ProcessStartInfo si = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ACOM.exe") + "\" " + string.Join(" ", args));
		si.WorkingDirectory = cwd;
		si.UseShellExecute = false;
		si.RedirectStandardOutput = true;
		// MONO_IOMAP=all lets mono match paths without regard to case and separator style.
		si.EnvironmentVariables["MONO_IOMAP"] = "all";
		using (Process p = Process.Start(si))
		{
			// Output is read to the end before WaitForExit, so a full pipe buffer cannot block the
			// child while the test waits on it.
			output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return p.ExitCode;
		}
	}

	void AssertNothingCompiled()
	{
		Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(dir, "templates", "bin")));
		Assert.Equal(Source, File.ReadAllText(Path.Combine(dir, "templates", "hello.ats")));
	}

	[Fact]
	public void AcomCompileStopsAtLicenceCheck()
	{
		File.WriteAllText(Path.Combine(dir, "list.txt"), "hello.ats\n\n");
		string o;
		// Started from the temp folder, not dir, so the project can only come from /project:;
		// /define and /custom must not stop the run before the licence check.
		Assert.Equal(1, Acom(Path.GetTempPath(), out o, "/project:" + dir, "/define:A=1", "/custom", "@" + Path.Combine(dir, "list.txt")));
		// The list entry hello.ats is expected back as a full path under the project's templates
		// folder.
		Assert.Contains("Compiling ...  Initialising (" + Path.Combine(dir, "templates", "hello.ats") + ")", o);
		Assert.Contains("ERROR: " + Licence, o);
		AssertNothingCompiled();
	}

	[Fact]
	public void AcomHelpAndArgumentErrors()
	{
		string o;
		// /? is the only case here expected to exit with 0.
		Assert.Equal(0, Acom(dir, out o, "/?"));
		Assert.Contains("Usage: ACOM filename | @list", o);
		// Run from dir, a bare name is reported under dir/templates, the configured source folder.
		Assert.Equal(1, Acom(dir, out o, "missing.ats"));
		Assert.Contains("ERROR: The file '" + Path.Combine(dir, "templates", "missing.ats") + "' does not exist", o);
		Assert.Equal(1, Acom(dir, out o, "@nolist.txt"));
		Assert.Contains("ERROR: File list 'nolist.txt' not found", o);
		// The expected text is the framework's DirectoryNotFoundException message for the missing
		// none folder.
		Assert.Equal(1, Acom(dir, out o, Path.Combine(dir, "none", "*.ats")));
		Assert.Contains("ERROR: Could not find a part of the path", o);
		Assert.Equal(1, Acom(dir, out o, "/project:a", "/project:b", "hello.ats"));
		Assert.Contains("ERROR: Only a single /project parameter can be specified", o);
		// The templates folder holds no project config, so this run is expected to find no
		// project.
		Assert.Equal(1, Acom(Path.Combine(dir, "templates"), out o, "hello.ats"));
		Assert.Contains("ERROR: No project", o);
		AssertNothingCompiled();
	}

	[Fact]
	public void CompilerStopsAtLicenceBeforeWritingAnything()
	{
		// Compile works against the current project, so the config is read and made current first.
		ProjectConfig.ReadConfig(dir).SetCurrent();
		string file = Path.Combine(dir, "templates", "hello.ats");
		CompilerException e = Assert.Throws<CompilerException>(() => new DalsatoCompiler().Compile(file));
		Assert.StartsWith(Licence, e.Message);
		// The licence failure arrives wrapped, with the LicenseException kept as the inner
		// exception.
		Assert.IsType<LicenseException>(e.InnerException);
		AssertNothingCompiled();
		e = Assert.Throws<CompilerException>(() => new DalsatoCompiler().Compile(file + ".x"));
		Assert.Equal("The file '" + file + ".x' does not exist", e.Message);
	}
}
