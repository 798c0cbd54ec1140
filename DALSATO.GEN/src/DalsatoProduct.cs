namespace DALSATO.GEN {
	/// <summary>
	/// The edition; each value indexes DalsatoProduct.Name. Std, Pro and Ent are the short names.
	/// </summary>
	public enum DalsatoProductType {
		Generator_UNKNOWN,
		Developer,
		Professional,
		Enterprise,
		Std = Developer,
		Pro = Professional,
		Ent = Enterprise
	}

	//
	// NAME
	//		DalsatoProduct
	//
	// SYNOPSYS
	//		Product edition names.
	//
	//
	public class DalsatoProduct {
		/// <summary>
		/// Index 0 is the base name, and indexes 1 to 3 are the editions.
		/// </summary>
		public static string[] Name = new string[4] {"Dalsato Developer", "Dalsato Developer - Standard Edition", "Dalsato Developer - Professional Edition", "Dalsato Developer - Enterprise Edition"};
	}
}
