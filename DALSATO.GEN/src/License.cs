using System;
using System.Xml; 
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.InteropServices; 
using System.Globalization; 

namespace DALSATO.GEN {
	public class License {

		/**
		 * Allow readable Xml to be produced.
		 */
		[XmlElement ("ExpiryDate")]
		public string _ExpiryDate;
		[XmlElement ("IssueTime")]
		public long _IssueTime;

		/**
		 * The culture used to format and parse the expiry date.
		 */
		private static IFormatProvider culture =
			new CultureInfo("en-US", true);

		/**
		 * The types of license which are supported by Dalsato.
		 */
		public enum LicenseType { 
			DALSATO_COMPILER, 
			DALSATO_GENERATOR, 
			DALSATO_TEMPLATE_USER, 
			DALSATO_TEMPLATE_RUNTIME, 
			DALSATO_TEMPLATE_DISTRIBUTION,
			EVALUATION = DALSATO_GENERATOR,
			CompilerTrial = DALSATO_COMPILER,
			Distribution = DALSATO_TEMPLATE_DISTRIBUTION
		}

		/**
		 * Used when reading the XML document to specify which
		 * of the other variables are valid.
		 */
		[XmlIgnore]
		public bool ExpiryDateSpecified {
			get {
				if (_ExpiryDate != null && _ExpiryDate.Length > 0) {
					return true;
				}
				return false;
			}
		}

		[XmlIgnore]
		public DateTime ExpiryDate {
			get {
				if (ExpiryDateSpecified) {
					// Throws a FormatException if the stored text is not exactly in yyyy-MM-dd
					// form; with no date set it gives DateTime.MinValue.
					return DateTime.ParseExact (_ExpiryDate, "yyyy-MM-dd", culture);
				}
				return DateTime.MinValue; 
			}
			set {
				// Keeps the date only; any time of day is dropped.
				_ExpiryDate = value.ToString ("yyyy-MM-dd", culture);
			}
		}

		[XmlIgnore]
		public DateTime IssueTime { 
			get {
				return new DateTime (_IssueTime); 
			}
			set {
				_IssueTime = value.Ticks;
			}
		}

		/// <summary>
		/// The type of license.
		/// </summary>
		public LicenseType Type;

		/// <summary>
		/// An optional string providing additional information as to the
		/// product subtype, such as 'Pro' for 'Visual Studio Pro'.
		/// </summary>
		public string SubType;

		/// <summary>
		/// The name of the product to which this license applies. This 
		/// should usually be left blank, unless a special restriction
		/// is needed. When this is left blank, it has an implicit 
		/// restriction that this license only applies to Dalsato products
		/// and no name needs to be mentioned explicitly.
		/// </summary>
		public string Product;

		/// <summary>
		/// A short description of the purpose of this license and what
		/// it is worth.
		/// </summary>
		public string Description;

		/// <summary>
		/// Typically the name of the purchaser of the licence. It is 
		/// up to Dalsato to establish whether enough information is
		/// given to establish this value is valid.
		/// </summary>
		public string LicensedUser;

		public string Version;

		/// <summary>
		/// A group of the licenses. Used for distinguishing groups of licenses
		/// purchased on one order. In many cases, the same value used for 
		/// LicenseNumber is used.
		/// </summary>
		public string LicenseGroup;

		/// <summary>
		/// A unique license number assigned from the purchasing of the license.
		/// This is used as the fundamental method for client support.
		/// </summary>
		public string LicenseNumber;

		/// <summary>
		/// A general serial number. This value is optional, but may be 
		/// helpful to users.
		/// </summary>
		public int SerialNumber1;
		/// <summary>
		/// XmlSerializer writes SerialNumber1 only when this is true and sets it to true when the
		/// element is present on reading.
		/// </summary>
		public bool SerialNumber1Specified = false;

		/// <summary>
		/// This value cannot be changed or erased by the user, it is a signature
		/// of the options in this structure.
		/// </summary>
		public int SerialNumber2;
		/// <summary>
		/// Same pattern as SerialNumber1Specified: SerialNumber2 is written only when this is true.
		/// </summary>
		public bool SerialNumber2Specified = false;

		/// <summary>
		/// This value cannot be altered, and is used by Dalsato to detect changes
		/// to the license structure.
		/// </summary>
		public string Key;

		public string LicenseToXml () {
			XmlSerializer x = new XmlSerializer (typeof (License));
			StringWriter w = new StringWriter ();
			x.Serialize (w, this);
			string s = w.ToString ();
			w.Close ();
			return s;
		}

		public static License XmlToLicense (string xml) {
			StringReader t = new StringReader (xml);
			XmlSerializer x = new XmlSerializer (typeof (License));
			return (License) x.Deserialize (t);
		}

	}

} 
