/*
 * Tests generator pieces that need no window: the licence manager, reading and rewriting template
 * headers, and the string helpers for splitting, escaping and path substitution. The licence test
 * writes into the per-user application data folder, then restores the text it found there or
 * deletes the file if none was there.
 */
using System;
using System.IO;
using DALSATO.GEN;
using Xunit;

public class GeneratorCoreTests
{
    [Fact]
    public void CompilerLicenceCheckRefusesEvenWithALicenceFileInstalled()
    {
        // The folder comes from ApplicationData; any licence already there is kept in saved and
        // put back in finally.
        string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dalsato");
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "dalsato.license");
        string saved = File.Exists(file) ? File.ReadAllText(file) : null;
        try
        {
            DalsatoLicense lic = new DalsatoLicense();
            License l = new License();
            l.Type = License.LicenseType.DALSATO_COMPILER;
            // A compiler licence whose key the checks below are expected to reject.
            l.Key = "not-a-key";
            lic.ProductLicenses = new License[] { l };
            lic.WriteLicense();

            // With that file present, no trial details are found, and checking, installing,
            // activating and creating an embedded licence all throw.
            Assert.Null(LicenseManager.GetLicenseDetails(License.LicenseType.CompilerTrial));
            Assert.Throws<LicenseException>(() => LicenseManager.CheckCompilerLicense());
            Assert.Throws<LicenseException>(() => LicenseManager.InstallLicense(file));
            Assert.Throws<LicenseException>(() => LicenseManager.Activate());
            Assert.Throws<LicenseException>(() => LicenseManager.CreateEmbeddedUserLicense());
        }
        finally
        {
            if (saved != null) File.WriteAllText(file, saved); else File.Delete(file);
        }
    }

    [Fact]
    public void TemplateHeaderIsReadAndReplacedKeepingTheTemplateText()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "<DalsatoTemplate Type=\"CSV\">\n  <Name>T</Name>\n</DalsatoTemplate>\nline <%= x %>\n");

        int lines;
        TemplateDefinition td = TemplateFile.ReadTemplateDefinition(file, out lines);
        // lines receives the header's length: the three lines from <DalsatoTemplate> to
        // </DalsatoTemplate>.
        Assert.Equal(3, lines);
        Assert.Equal(GeneratorType.CSV, td.Type);
        Assert.Equal(file, td.TemplateSourceFilename);

        td.UID = Guid.NewGuid();
        // The header is rewritten with the new UID while the template text after it stays as it
        // was.
        TemplateFile.ReplaceTemplateDefinition(file, td);
        Assert.Equal(td.UID, TemplateFile.ReadTemplateDefinition(file).UID);
        Assert.EndsWith("line <%= x %>\n", File.ReadAllText(file));

        File.WriteAllText(file, "no header\n");
        // Without a header, the overload with the out parameter returns null with 0 lines, while
        // the one without it throws GeneratorException.
        Assert.Null(TemplateFile.ReadTemplateDefinition(file, out lines));
        Assert.Equal(0, lines);
        Assert.Throws<GeneratorException>(() => TemplateFile.ReadTemplateDefinition(file));
        File.Delete(file);
    }

    [Fact]
    public void SplitLineHonoursQuotesAndEscapesRoundTrip()
    {
        // A space inside quotes does not split, the quotes are dropped, and two spaces in a row
        // give no empty entry.
        Assert.Equal(new[] { "/agent:a b.agent", "/debug" }, Utilities.SplitLine("\"/agent:a b.agent\"  /debug", ' '));
        // The extra true keeps the quotes on the quoted part.
        Assert.Equal(new[] { "@CLIP", "\"Sample 10-3\"" }, Utilities.SplitLine("@CLIP \"Sample 10-3\"", ' ', true));
        string s = "a \"quoted\" c:\\path";
        Assert.Equal(s, Utilities.DeEsc(Utilities.Esc(s)));
        // The base path matches without regard to case, /Work/Proj against /work/proj, and is
        // replaced by the marker, leaving /gen/a.cs after it.
        Assert.Equal("<% PROJECT %>/gen/a.cs", Utilities.SubstitutePath("/Work/Proj/gen/a.cs", "/work/proj", "<% PROJECT %>"));
    }
}
