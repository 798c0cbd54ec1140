/*
 * Runs small generators defined here through Generator.GenerateTemplate in this process: TestXml
 * and Rows supply an empty TemplateDefinition and no template assembly or license, and each
 * GenerateSource writes from the parsed input. Generate sends the output to the config's file,
 * creating a temp file when none is set, and returns what was written. Because that name stays in
 * the config, a later Generate with the same config regenerates over the earlier output, which the
 * user-code test relies on.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.XPath;
using DALSATO.GEN;
using Xunit;

/// <summary>Small templates of the test's own, run through Generator.GenerateTemplate in-process.</summary>
public class CoreRuleTests
{
    static readonly string Bin = Repo.Bin;

    abstract class TestXml : XmlGenerator
    {
        protected override TemplateDefinition LoadTemplateDefinition() { return new TemplateDefinition(); }
        protected override void SetTemplateInfo() { }
        protected override Assembly GetTemplateAssembly() { return null; }
        protected override License GetTemplateLicense() { return null; }
    }

    class Books : TestXml
    {
        protected override void GenerateSource(IGenerator g)
        {
            // One record per book: title, code, price doubled, stock flag and publisher name, with
            // a comma after every book but the last.
            XPathNodeIterator i = doc.Select("shop/book");
            while (i.MoveNext())
            {
                DalsatoXPathNavigator b = new DalsatoXPathNavigator(i);
                g.GenWrite(b.Value("title") + "|" + b.Value("code") + "|" + b.NumberValue("price") * 2 + "|" + b.BooleanValue("stock")
                    + "|" + b.ValueReference(doc, "shop/pub", "@id", "pub", "name") + b.HasNextText(","));
            }
        }
    }

    class Rows : ListGenerator
    {
        protected override void GenerateSource(IGenerator g)
        {
            // Each field of each Line; ../@LineNumber is the line in the source file, and
            // FieldName the heading text behind the element name.
            XPathNodeIterator i = doc.Select("DalsatoList/Line/*");
            while (i.MoveNext())
            {
                DalsatoXPathNavigator f = new DalsatoXPathNavigator(i);
                g.GenWriteLine(f.Value("../@LineNumber") + " " + f.Name + "(" + FieldName(f) + ")=" + f);
            }
        }
        protected override TemplateDefinition LoadTemplateDefinition() { return new TemplateDefinition(); }
        protected override void SetTemplateInfo() { }
        protected override Assembly GetTemplateAssembly() { return null; }
        protected override License GetTemplateLicense() { return null; }
    }

    class Region : Books
    {
        protected override void Initialise() { }
        protected override void GenerateSource(IGenerator g)
        {
            g.GenWrite("head");
            // Default text is written only when the begin call returns false; the test shows it
            // returns true when the earlier output still holds the whole r1 region, whose text is
            // then kept.
            if (!g.InsertUserCodeBegin("XML", "r1"))
                g.GenWriteLine("default");
            g.InsertUserCodeEnd("XML", "r1");
            // The clip comes from another template's compiled assembly, found through the config's
            // AssemblyPath; the second call takes its clip name from the user variable clip.
            g.InsertClip("97d996c1-569d-4d39-93f7-f266d6263ef9", "Sample 10-3", "other template");
            g.InsertClip("97d996c1-569d-4d39-93f7-f266d6263ef9", GetUserVariable("clip"));
        }
    }

    static string Generate(Generator g, GeneratorConfig c)
    {
        // Keeping the generated name in the config makes later calls with the same config write to
        // and read from the same file.
        c.OutputFilename = c.OutputFilename ?? Path.GetTempFileName();
        string message;
        // The message becomes the failure text.
        Assert.True(g.GenerateTemplate(false, null, c, false, out message), message);
        return File.ReadAllText(c.OutputFilename);
    }

    static string Temp(string text)
    {
        string f = Path.GetTempFileName();
        File.WriteAllText(f, text);
        return f;
    }

    [Fact]
    public void XmlNavigatorLookupsPreferAttributesAndFollowReferences()
    {
        GeneratorConfig c = new GeneratorConfig();
        c.XmlGeneratorConfig = new XmlGeneratorConfig();
        c.XmlGeneratorConfig.InputFile = Temp("<shop><book code='A1' pub='p1' stock='yes'><title>T1</title><price>1.25</price><code>E</code></book>"
            + "<book code='B'><title>T2</title><pub>p2</pub></book><pub id='p1'><name>One</name></pub><pub id='p2' name='Two'/></shop>");
        // Code gives A1, not the element E, so attributes win; the missing price reads as 0, stock
        // yes as True and missing as False; p1 finds the pub with that @id and its name element,
        // p2 the pub whose name is an attribute.
        Assert.Equal("T1|A1|2.5|True|One,T2|B|0|False|Two", Generate(new Books(), c));
    }

    [Fact]
    public void CsvBecomesLinesNamedByTheHeadingRowOrByPosition()
    {
        GeneratorConfig c = new GeneratorConfig();
        c.ListGeneratorConfig = new ListGeneratorConfig();
        c.ListGeneratorConfig.InputFile = Temp("a,b c\n\n1,\"x,\"\"y\"\"\"\n");
        c.ListGeneratorConfig.ColumnHeadings = true;
        Assert.Equal("3 a(a)=1\n3 b_x0020_c(b c)=x,\"y\"\n", Generate(new Rows(), c));

        c.ListGeneratorConfig.ColumnHeadings = false;
        c.OutputFilename = null;
        // Without headings every non-blank line is data, fields are named Field1 and Field2 by
        // position, and there is no heading text.
        Assert.Equal("1 Field1()=a\n1 Field2()=b c\n3 Field1()=1\n3 Field2()=x,\"y\"\n", Generate(new Rows(), c));
    }

    [Fact]
    public void UserCodeIsKeptOnlyWhileItsMarkersStayAndClipsComeFromOtherTemplates()
    {
        GeneratorConfig c = new GeneratorConfig();
        c.AssemblyPath = Path.Combine(Bin, "samples/templates/bin");
        c.AddUserVariable("clip", "Sample 10-10", false);
        string first = Generate(new Region(), c);
        // No earlier output exists, so the region holds default.
        Assert.Equal("head\n<!-- USERCODE-BEGIN r1 -->\ndefault\n<!-- USERCODE-END r1 -->\nHello from the other template\n<<<CLIP TEXT>>>", first);

        File.WriteAllText(c.OutputFilename, first.Replace("default", "mine\nand more"));
        // Edited text, even over several lines, stays between the markers.
        Assert.StartsWith("head\n<!-- USERCODE-BEGIN r1 -->\nmine\nand more\n<!-- USERCODE-END r1 -->\n", Generate(new Region(), c));

        // With the end marker gone the old text is not kept and default returns.
        File.WriteAllText(c.OutputFilename, "<!-- USERCODE-BEGIN r1 -->\nlost\n");
        Assert.Contains("\ndefault\n", Generate(new Region(), c));

        // This is the clip variable added above; Nope names no clip, so generation fails with a
        // message ending in that name.
        c.UserVariable[0].Value = "Nope";
        string message;
        Assert.False(new Region().GenerateTemplate(false, null, c, false, out message));
        Assert.EndsWith("Unknown clip 'Nope'", message);
    }
}
