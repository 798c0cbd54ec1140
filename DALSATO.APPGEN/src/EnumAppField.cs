/*
 * Describes a field holding an enumerated value: its type is pinned to Enum, and it names its enum
 * by a string resolved against the owning application's enum list. The name is resolved on demand
 * through the Enum property and checked during validation pass 2, and a missing name throws in
 * both places.
 */
using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace DALSATO.APPGEN.STD {
public class EnumAppField : SimpleAppField {
    private string _EnumType;

    public EnumAppField() {
        _Type = DALSATO.APPGEN.STD.AppGen.FieldType.Enum;
    }

    [Browsable(true), Category("Field"), Description("Indicates the type of the field"), XmlAttribute]
    public override DALSATO.APPGEN.STD.AppGen.FieldType Type {
        get { return _Type; }
        // Any assigned value is discarded, so setting Type from the property grid or from XML
        // still leaves it as Enum.
        set { _Type = DALSATO.APPGEN.STD.AppGen.FieldType.Enum; }
    }

    [Editor(typeof(DALSATO.DEVAPP.EnumChooser), typeof(UITypeEditor)), Category("Field"), Description("The type of the enumerated value to be stored in this field"), XmlAttribute, Browsable(true)]
    public string EnumType {
        get { return _EnumType; }
        set { _EnumType = value; }
    }

    [XmlIgnore, Browsable(false)]
    public AppEnum Enum {
        get {
            // Uses a linear scan with an ordinal, case-sensitive name match, and the first match
            // wins if names repeat.
            foreach (AppEnum app in Parent._application.EnumList) {
                if (app.Name == EnumType)
                    return app;
            }
            throw new ApplicationException("Could not find enum type '" + EnumType + "' for field '" + Name + "' in '" + Parent.Name + "'");
        }
    }

    internal override void validate(int pass, AppClass p) {
        base.validate(pass, p);

        // The enum lookup runs only on pass 2; every other pass does just the base checks.
        if (pass == 2) {
            if (Parent._application.EnumForName(EnumType) == null) {
                throw new ApplicationException("Could not find enum type '" + EnumType + "' for field '" + Name + "' in '" + Parent.Name + "'");
            }
        }
    }
}
}
