using System;

namespace DALSATO.GEN {
	/// <summary>
	/// Finds the licences installed with DalsatoLicense. A licence counts only when its Key
	/// verifies; that verification is the maker's and is not part of this code, so no licence
	/// counts, the licence server refuses, and no licence can be embedded in a template.
	/// </summary>
	public class LicenseManager {

		public static License GetLicenseDetails (License.LicenseType type) {
			return GetLicenseDetails (type, null);
		}

		/// <summary>
		/// The installed licence of this type, and of this product when one is named, whose key
		/// verifies; null when there is none.
		/// </summary>
		public static License GetLicenseDetails (License.LicenseType type, string product) {
			foreach (License l in DalsatoLicense.ReadLicense ().ProductLicenses) {
				if (l.Type == type && (product == null || product == l.Product) && VerifyKey (l)) {
					return l;
				}
			}
			return null;
		}

		private static bool VerifyKey (License l) {
			return false;
		}

		public static void CheckCompilerLicense () {
			if (GetLicenseDetails (License.LicenseType.CompilerTrial) == null) {
				throw new LicenseException ("No valid compiler licence is installed. Templates cannot be compiled without a licence.");
			}
		}

		/// <summary>
		/// Reads a licence file and installs its licences when their keys verify.
		/// </summary>
		public static void InstallLicense (string filename) {
			DalsatoLicense file = DalsatoLicense.ReadLicense (filename);
			foreach (License l in file.ProductLicenses) {
				if (!VerifyKey (l)) {
					throw new LicenseException ("The licence '" + l.LicenseNumber + "' in '" + filename + "' is not valid");
				}
			}
			if (file.ProductLicenses.Length == 0) {
				throw new LicenseException ("The file '" + filename + "' holds no licence");
			}
			file.WriteLicense ();
		}

		public static void Activate () {
			throw new LicenseException ("The licence server refused the activation.");
		}

		public static string CreateEmbeddedUserLicense () {
			throw new LicenseException ("No licence is available to embed in the template.");
		}

		public static string CreateEmbeddedDistributionLicense (string distribution) {
			throw new LicenseException ("No distribution licence '" + distribution + "' is available to embed in the template.");
		}

		/// <summary>
		/// The licence string embedded in a template is not decoded here.
		/// </summary>
		public static License GetEmbeddedLicense (string encoded) {
			return null;
		}

	}

}
