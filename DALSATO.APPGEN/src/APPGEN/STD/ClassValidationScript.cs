/*
 * Turns a class's validation script text into target-language output. validate must run pass 1
 * first to record the owning class, because Script passes that class's name to ScriptEngine.
 */
using System.Drawing.Design;
using System.Xml.Serialization;

using DALSATO.APPGEN;

namespace DALSATO.APPGEN.STD
{
  public class ClassValidationScript: ScriptElement
  {
    private AppClass _class;
    public override string Script(string lang, string ns)
    {
      SemanticMappingTable t = new SemanticMappingTable("C#");
      t.AddName("errors", "errors");
      t.AddName("trn",    "trn");
      return ScriptEngine.ConvertToOutput(Value,lang,t,"this",_class.Name,ns,"<ValidationScript> for class '" + _class.Name +  "'");
    }

    internal virtual void validate(int pass, AppClass c)
    {
      if (pass == 1) 
      {
        _class = c;
      }
      base.validate(pass);
    }
  }  

}
