/*
 * Generator controller that adds an XML input-file field to the base generator's options. Each
 * config and form call runs the base step and forwards to an XmlGeneratorUI that holds the text
 * box; its controls are added after the base ones and removed before them.
 */
using System.CodeDom;
using System.Data.SqlClient;
using System.Data.OleDb;

using System.Windows.Forms;

using DALSATO.GEN;

namespace DALSATO.APP
{
public class XmlGeneratorController : GeneratorController
{
	private XmlGeneratorUI myForm = new XmlGeneratorUI();

    public XmlGeneratorController(GeneratorConfig cfg) : base(cfg) 
    {
    	// Creates the XML section on cfg when absent, so the forwarded UI calls have an object to
    	// read and write.
    	if (cfg.XmlGeneratorConfig == null) cfg.XmlGeneratorConfig = new XmlGeneratorConfig();
    }

    public override void ParseCommandLine(string[] args) 
    {
        base.ParseCommandLine(args);
    }
    
    public override void SetConfigFields() 
    {
        base.SetConfigFields();
        myForm.SetConfigFields(config.XmlGeneratorConfig);
    }
    
    public override void GetConfigFields() 
    {
    	base.GetConfigFields();
        myForm.GetConfigFields(config.XmlGeneratorConfig);
    }
    
    public override void RemoveForm(LayoutPanel leftpanel)
    {
        myForm.RemoveForm(leftpanel);
        base.RemoveForm(leftpanel);
    }    
    
	public override void InitialiseForm(LayoutPanel leftpanel)
	{
        base.InitialiseForm(leftpanel);
        myForm.InitialiseForm(leftpanel);
    }
}
}
