/*
 * Schema-generator helper that keeps an XML schema input file name in the owner's
 * SchemaGeneratorConfig.XmlHelperConfig. It reads the name from a -file command-line option and
 * moves it between that config and an XmlHelperUI form by forwarding each form call.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;


using System.Windows.Forms;

using DALSATO.GEN;

namespace DALSATO.APP
{
internal class XmlHelperController : DatabaseHelperController
	{
	private XmlHelperUI myForm = new XmlHelperUI(); 

	// Constructor
	internal XmlHelperController(SchemaGeneratorController o) : base(o) 
	{
		// Creates the XML helper section when absent, so myconfig never returns null to the parser
		// or the form.
		if (owner.Config.SchemaGeneratorConfig.XmlHelperConfig == null) 
			owner.Config.SchemaGeneratorConfig.XmlHelperConfig = new XmlHelperConfig();
	}
	
	// Shortcut accessor
	private XmlHelperConfig myconfig { get { return owner.Config.SchemaGeneratorConfig.XmlHelperConfig; } set { owner.Config.SchemaGeneratorConfig.XmlHelperConfig = value; } }

    // Read the command line args
    internal override void ParseCommandLine(string[] args)
    {
        // Option names are matched case-insensitively without the dash: "-FILE schema.xsd" sets
        // Filename to schema.xsd and skips past the value. Other options are ignored here, and
        // -file given as the last argument throws.
        for (int i=0; i<args.Length; i++)
        {
			if (args[i][0] == '-')
        	switch (args[i].Substring(1).ToLower())
        	{
				case "file":
				if (i == args.Length-1) 
					throw new GeneratorException("XML schema input file not present (-file name)");
                myconfig.Filename = args[i+1];
                i++;
                break;					
			}	
        }
    }

    public override void SetConfigFields()
    {
		myForm.SetHelperConfigFields(myconfig);
    }
    
    public override void GetConfigFields()
    {
		myForm.GetHelperConfigFields(myconfig);
    }
    
    public override void RemoveForm(LayoutPanel panel)
    {
        myForm.RemoveHelperForm(panel);
    }    
    
	public override void InitialiseForm(LayoutPanel panel)
	{
		myForm.InitialiseHelperForm(panel);
	}   
	}
}
