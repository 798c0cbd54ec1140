/*
 * Runs the built command-line tools as a user does, each test on a fresh copy of the sample
 * project in a temp folder, and checks their exit codes, console output and the files they write.
 * Repo finds the bin folder by walking up from the test assembly and, once per process, clears
 * earlier project copies and records the template path in a private Mono registry that started
 * tools share through the inherited environment. Project makes a GUID-named copy, and Run starts a
 * tool under mono in a chosen working directory, failing with the tool's output when the exit code
 * differs from the one expected.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using DALSATO.GEN;
using Microsoft.Win32;
using Xunit;

static class Repo
{
    /// <summary>
    /// Static field initialisers run before the static constructor body, so Bin is already set when
    /// the constructor writes the template path.
    /// </summary>
    internal static readonly string Bin = FindBin();
    internal static readonly string Projects = Path.Combine(Path.GetTempPath(), "agen-tests");

    // Under the testhost Application.ExecutablePath is not bin/, so DalsatoConfig is pointed at
    // bin/templates through its registry key, kept in a private Mono registry.
    static Repo()
    {
        // Removes copies left by earlier runs; this happens once per test process, before any
        // Project call.
        if (Directory.Exists(Projects)) Directory.Delete(Projects, true);
        // Set before the first Registry access so the key below lands in the private store; every
        // tool started later inherits this variable and reads the same key.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "agen-tests-registry"));
        Registry.LocalMachine.CreateSubKey(@"Software\Dalsato").SetValue("TemplatePath", Path.Combine(Bin, "templates"));
    }

    static string FindBin()
    {
        // The base directory ends in a slash, and GetDirectoryName drops the last segment only
        // once that slash is trimmed: /r/tests/bin/ gives /r/tests/bin, then /r/tests.
        for (string d = AppDomain.CurrentDomain.BaseDirectory; d != null; d = Path.GetDirectoryName(d.TrimEnd('/')))
            if (File.Exists(Path.Combine(d, "bin/AGEN.exe"))) return Path.Combine(d, "bin");
        throw new InvalidOperationException("bin/AGEN.exe is not built");
    }
}

/// <summary>The jobs, run as a user runs them: AGEN.exe and TemplateInfo.exe on a copy of the sample project.</summary>
public class AgenTests
{
    static readonly string Bin = Repo.Bin;

    /// <summary>A fresh sample project: the source of samples/ plus the built templates-bin folder.</summary>
    static string Project()
    {
        string dir = Path.Combine(Repo.Projects, Guid.NewGuid().ToString("N"));
        // Sources come from the samples folder beside bin, the compiled templates from
        // bin/samples/templates/bin, which the second copy places at templates/bin.
        Copy(Path.Combine(Bin, "../samples"), dir);
        Copy(Path.Combine(Bin, "samples/templates/bin"), Path.Combine(dir, "templates/bin"));
        return dir;
    }

    static void Copy(string from, string to)
    {
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            // Cutting from.Length + 1 characters drops the source folder and its separator: from
            // /s and file /s/generate/a.agent give generate/a.agent under to, so from must not end
            // in a separator.
            string t = Path.Combine(to, f.Substring(from.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(t));
            File.Copy(f, t);
        }
    }

    static string Run(string dir, string exe, string args, int exitCode = 0)
    {
        // The tool runs through mono with the arguments passed on as one string.
        ProcessStartInfo i = new ProcessStartInfo("mono", Path.Combine(Bin, exe) + " " + args);
        i.WorkingDirectory = dir;
        i.UseShellExecute = false;
        i.RedirectStandardOutput = true;
        // MONO_IOMAP=all has Mono resolve file paths regardless of case and Windows separators.
        i.EnvironmentVariables["MONO_IOMAP"] = "all";
        Process p = Process.Start(i);
        // Output is read to the end before waiting, so a full pipe cannot block the tool while the
        // test waits for it to exit.
        string o = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        // The tool's own output becomes the failure message.
        Assert.True(p.ExitCode == exitCode, o);
        return o;
    }

    static string Read(string dir, string file) => File.ReadAllText(Path.Combine(dir, file));

    [Fact]
    public void EverySampleAgentGeneratesWithItsKindOfInput()
    {
        string dir = Project();
        // A Generate line is counted per agent run from all.rsp; in the pattern, .. matches any
        // two characters.
        string o = Run(dir, "AGEN.exe", "@all.rsp");
        Assert.Equal(14, Regex.Matches(o, "Generate .. completed").Count);

        Assert.Equal("Hello World\n", Read(dir, "output/HelloWorld.txt"));
        Assert.Contains("9 Hello world", Read(dir, "output/TemplateLogic.txt"));
        Assert.Contains("(changed case): '03 - tEMPLATE vARIABLES'", Read(dir, "output/TemplateVariables.txt"));
        Assert.Contains("Value = 'Blue'", Read(dir, "output/UserVariables.txt"));
        Assert.Contains("#line 62 \"TemplateHeader.ats\"", Read(dir, "output/TemplateHeader.txt"));
        Assert.Contains("+++++<<<CLIP TEXT>>>+++++", Read(dir, "output/Clips.txt"));
        Assert.Contains("Line 5 : Hello from the inner 5", Read(dir, "output/Clips.txt"));
        Assert.Contains("class FileCopy {", Read(dir, "output/FileCopy.cs"));
        Assert.Contains("Class FileCopy", Read(dir, "output/FileCopy.vb"));
        Assert.Contains("class FileCopy {", Read(dir, "output/FileCopy.java"));
        Assert.Contains("Harbour Lights - XYZ Press", Read(dir, "output/XmlInput.txt"));
        Assert.Contains("FIELD Phone_x0020_Number = \"555-0101\"", Read(dir, "output/CSVInput.txt"));
        Assert.Contains("FIELD Field5 = \"extra\"", Read(dir, "output/CSVInputNoHeading.txt"));
        Assert.Contains("AUTHOR\n  ID\n  NAME\n", Read(dir, "output/SchemaXml.txt"));

        // Generating rewrites the agent file itself with its last generation time and output
        // paths.
        string agent = Read(dir, "generate/Directives.agent");
        Assert.Contains("<LastGeneratedTime>", agent);
        Assert.Contains("<Output>../output/Sample5.out</Output>", agent);
        Assert.Contains("/output/Sample5B.out</Output>", agent);
    }

    [Fact]
    public void ResponseFileRunsEachLineAndNamesTheFailingLine()
    {
        string dir = Project();
        string other = Path.Combine(dir, "moved");
        Directory.CreateDirectory(other);
        string agent = Read(dir, "generate/HelloWorld.agent");
        File.WriteAllText(Path.Combine(other, "moved.agent"), agent);
        // The second copy's template id is replaced, so no template in the project matches it.
        File.WriteAllText(Path.Combine(other, "unknown.agent"), agent.Replace("f7f70d8e-7e43-43f2-bd37-aaa9c586ce29", "00000000-0000-0000-0000-000000000000"));
        // The moved agents live outside generate, so their base folder and project are given on
        // their own line.
        string moved = " /basedir:" + Path.Combine(dir, "generate") + " /project:" + dir;
        // jobs.rsp holds four lines: an agent with its output redirected, an empty line, the moved
        // agent and the unknown one.
        File.WriteAllText(Path.Combine(dir, "jobs.rsp"), "/agent:HelloWorld.agent /output:output/copy.txt\n\n"
            + "/agent:" + Path.Combine(other, "moved.agent") + moved + "\n/agent:" + Path.Combine(other, "unknown.agent") + moved + "\n");

        // Exit code 1 comes from the failing last line, yet the earlier lines' outputs are
        // written; the error names the response file and the line number counted with the empty
        // line.
        string o = Run(dir, "AGEN.exe", "@jobs.rsp", 1);
        Assert.Equal("Hello World\n", Read(dir, "output/copy.txt"));
        Assert.Equal("Hello World\n", Read(dir, "output/HelloWorld.txt"));
        Assert.Contains("ERROR: @jobs.rsp(4): Cannot find template '", o);

        File.WriteAllText(Path.Combine(other, "missing.rsp"), "/agent:Missing.agent /project:" + dir + "\n");
        Assert.Contains("ERROR: @missing.rsp(1): The specified generator template does not exist", Run(other, "AGEN.exe", "@missing.rsp", 1));
    }

    [Fact]
    public void TemplateInfoListsFilesWildcardsListsAndProjectTemplates()
    {
        string dir = Project();
        // A list file of one path followed by empty lines, read through @list.txt.
        File.WriteAllText(Path.Combine(dir, "list.txt"), "templates/bin/ae121992-e281-452f-a007-ab09429e9104.atc\n\n");
        // One file, a wildcard kept quoted so that the tool receives and expands it, and the list
        // file; the 15 Filename entries are counted over all three.
        string o = Run(dir, "TemplateInfo.exe", "templates/bin/97d996c1-569d-4d39-93f7-f266d6263ef9.atc \"templates/bin/*.atc\" @list.txt");
        Assert.Equal(15, Regex.Matches(o, "<Filename>").Count);
        Assert.Contains("<Name>10 - Clips</Name>", o);
        Assert.Contains("<TypeName>DALSATO.USER.Aae121992_e281_452f_a007_ab09429e9104</TypeName>", o);

        // From a folder outside the project, /project says where the bare template file name is
        // found; /license adds a License element, nil for this template.
        o = Run(Path.GetTempPath(), "TemplateInfo.exe", "/project:" + dir + " f3531661-0e80-4833-a609-46666d4f3b85.atc /license");
        Assert.Contains("<Output Language=\"CS\" FileName=\"TemplateHeader.txt\" />", o);
        Assert.Contains("<License d1p1:nil=\"true\"", o);
    }

    [Fact]
    public void SecondRunKeepsEditedUserCodeAndTheSavedNameMap()
    {
        string dir = Project();
        // The same three agents run twice, the second run relying on what the first saved.
        File.WriteAllText(Path.Combine(dir, "twice.rsp"), "/agent:Directives.agent\n/agent:XmlInput.agent\n/agent:SchemaXml.agent\n");
        // The first run creates the name map and reports saving it.
        Assert.Contains("Saving 'NameMapper.dat'", Run(dir, "AGEN.exe", "@twice.rsp"));
        Assert.Contains("==text from input2.txt==", Read(dir, "output/Sample5.out"));
        Assert.Equal("This text will appear in the file Sample5B.out\n--\n", Read(dir, "output/Sample5B.out"));
        string names = Read(dir, "output/XmlInput.txt");
        string file = Path.Combine(dir, "output/Sample5.out");
        // Edits the default text inside a user-code region to check that it survives regeneration.
        File.WriteAllText(file, Read(dir, "output/Sample5.out").Replace("CHANGE THIS DEFAULT TEXT", "my own text"));

        // Nothing is saved on the second run.
        Assert.DoesNotContain("Saving", Run(dir, "AGEN.exe", "@twice.rsp"));
        Assert.Contains("<!-- USERCODE-BEGIN uc2 -->\nmy own text\n<!-- USERCODE-END uc2 -->", Read(dir, "output/Sample5.out"));
        // From Example 2-16 on, the XML output matches the first run's, using offsets from the
        // first text, so the generated names stayed the same.
        Assert.Equal(names.Substring(names.IndexOf("Example 2-16")), Read(dir, "output/XmlInput.txt").Substring(names.IndexOf("Example 2-16")));
    }
}
