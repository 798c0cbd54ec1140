/*
 * Holds the settings for one build request: which kind of step to run, whether templates are
 * refreshed, and whether it runs in batch mode.
 */
using System;
using Microsoft.Win32;
using DALSATO.GEN;

namespace DALSATO.APP {
	public class BuildContext {
		public enum BuildType { COMPILE_FILE, COMPILE_ALL, GENERATE_FILE, GENERATE_ALL, BUILD_CHANGED, BUILD_ALL, NONE};
		public bool RefreshTemplates = false;
		public bool Batch = true;
		public BuildType Type = BuildType.NONE;
		/// <summary>
		/// Batch keeps its default of true here.
		/// </summary>
		public BuildContext(BuildType t, bool refresh) {
			RefreshTemplates = refresh;
			Type = t;
		}
		public BuildContext(BuildType t, bool refresh, bool batch) {
			RefreshTemplates = refresh;
			Batch = batch;
			Type = t;
		}
	}
}
