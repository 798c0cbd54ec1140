/*
 * Identifies a HardwareProduct by an integer and reads and writes it as text
 * "HardwareProduct:<n>", with "NotDefined" standing for the undefined value.
 */
using System;
using System.Data.OleDb;
using System.Xml.Serialization;

namespace Dalsato.Sample
{		
	public class HardwareProductID : ProductID
	{		
		internal HardwareProductID (int v) : base(v)
		{
		}

		/// <summary>
		/// Constructor for an undefined instance of this class
		/// </summary>
		public HardwareProductID (): base()
		{
		}
		
		public HardwareProductID Copy
		{
			get
			{
				// MemberwiseClone gives a shallow copy, including any description text set on the
				// original.
				return (HardwareProductID) MemberwiseClone ();
			}
		}

		public static HardwareProductID Parse(string s)
		{
			// The split is at the first colon; text before it must be exactly "HardwareProduct"
			// and text after it "NotDefined" or an integer, so "HardwareProduct:42" gives id 42
			// and "x:42" throws.
			int i = s.IndexOf(":");
			if (i == -1)
				throw new ApplicationException("Invalid id");
			string n = s.Substring(i + 1);
			int id = n == "NotDefined" ? NotDefined : Convert.ToInt32(n);
			string t = s.Substring(0, i);
			HardwareProductID _result = null;
			switch (t)
			{
				case "HardwareProduct":
					_result = new HardwareProductID(id);
					break;
				default:
					throw new ApplicationException("Invalid id '" + t + "'");
			}
			return _result;
		}
		
		public static HardwareProduct CreateFromID(string s)
		{
			HardwareProductID id = Parse(s);
			// Builds a new HardwareProduct carrying this id without reading the database.
			return (HardwareProduct)id._CreateFromID();
		}
		
		public HardwareProduct CreateFromID()
		{
			return (HardwareProduct)_CreateFromID ();
		}
		
		protected override Product _CreateFromID()
		{
			return new HardwareProduct (this);
		}

		public override string Value
		{
			 get
			{
				// A value of 0 is shown as "NotDefined", and Parse reads that text back as 0.
				return "HardwareProduct:" +  (value == NotDefined ? "NotDefined" : value.ToString());
			}
			set
			{
				// Assigning Value parses the text, so a wrong prefix or a non-numeric number
				// throws.
				HardwareProductID id = Parse(value);
				this.value = id.IntegerValue;
			}
		}
		
		public override string Description
		{
			get
			{
				// Until a description is set, this returns the same text as Value.
				if (_ToString == null)
					return "HardwareProduct:" +  (value == NotDefined ? "NotDefined" : value.ToString());
				else
					return _ToString;
			}
			set
			{
				_ToString = value;	
			}
		}
		
        public static string ToString (HardwareProductID i)
        {
            return i.Value;
        }

		public override string ToString ()
		{
			return this.Value;
		}
	}
}
