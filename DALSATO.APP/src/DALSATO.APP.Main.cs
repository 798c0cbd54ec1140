/*
 * Starts the desktop application: a splash form runs on its own thread while console output is
 * redirected into a pipe, the config is read, the licence mode and command-line switches are
 * applied to static settings, and the main form then runs with the pipe reader. Any exception
 * escaping startup or the main form's message loop is appended to a crash file and the application
 * exits.
 */
using System;
using DALSATO.GEN;
using System.IO;
using System.Windows.Forms;
using System.EnterpriseServices;
using System.Threading;  

namespace DALSATO.APP 
{
	public class RenveLix {
		private const string UsageError = 
			 "Usage: RenveLix -debug -nodomain -distribution:license -define:symbol";
		private static PipeReader pipeReader; //used to intercept console output
		internal static bool Licensed = false;
		public static Form SplashScreenForm;
		
		public static void SplashScreen() {
			SplashScreenForm = new SplashForm();
			System.Windows.Forms.Application.Run(SplashScreenForm);
		}

		/// <summary>
		/// Licensed is set before the sub-type is parsed, so a failed parse still leaves the
		/// application licensed with the previous product type.
		/// </summary>
		public static void SetLicenseMode() {
			License l = LicenseManager.GetLicenseDetails(License.LicenseType.EVALUATION);
			try {
				if(l != null) {
					Licensed = true;
					// The licence sub-type must match a DalsatoProductType member name exactly, or
					// Enum.Parse throws and is swallowed.
					DalsatoConfig.ProductType = (DalsatoProductType)Enum.Parse(typeof(DalsatoProductType), l.SubType);
				}
			}catch{}
		}

		[STAThread]
		public static void Main(string[] args) {
			try {			
				// The splash form needs its own STA thread and message loop so it stays on screen
				// while setup continues here.
				ThreadStart s = new ThreadStart(SplashScreen);
				Thread t = new Thread(s);
				t.Name = "Splash";
				t.ApartmentState = ApartmentState.STA;
				t.Start();
				// From here every Console write, including the banner below, goes into the pipe
				// that DalsatoForm reads from.
				pipeReader = new PipeReader();
				PipeWriter pw = PipeWriter.CreatePipe(pipeReader.CreatePipe());
				Console.SetOut(pw);
				DalsatoConfig config = DalsatoConfig.ReadConfig();
				SetLicenseMode();
				// The product name is looked up by the enum's integer value, so SetLicenseMode
				// must run first for the name to match the licence.
				Console.Write(DalsatoProduct.Name[(int)DalsatoConfig.ProductType] + " version ");
				Console.WriteLine(System.Reflection.Assembly.GetAssembly(typeof(RenveLix)).GetName().Version.ToString());
				Console.WriteLine("Copyright (c) Dalsato Pty Ltd 2003-2004. All rights reserved.");
				Console.WriteLine("");
				ParseCommandLine(args);
				config.WriteConfig();
				DalsatoForm af = new DalsatoForm(pipeReader, args);
				System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(af.ThreadExceptionHandler);
				af.Splash = SplashScreenForm;
				System.Windows.Forms.Application.Run(af);
				// Reached only after the main form's message loop ends.
				pw.Close(true);
			}catch(Exception ex) {
				LogError(ex);
				System.Windows.Forms.Application.Exit();
			}
		}

		/// <summary>
		/// Appends to the crash file in the current directory; the finally block closes the writer
		/// even if a write throws.
		/// </summary>
		public static void LogError(Exception ex) {
			StreamWriter sw = null;
			try {
				sw=new StreamWriter("RenveLix.crash", true);  
				sw.WriteLine("Crash at " + DateTime.Now.ToString());
				sw.WriteLine("ERROR: " + ex.Message);
				sw.WriteLine(ex);
				sw.Flush();
			}finally {
				if(sw!=null) {
					sw.Flush();
					sw.Close();
				}
			}
		}

		/// <summary>
		/// Any argument, even an unrecognised one, first turns debug off; only an explicit -debug
		/// turns it back on. Switch names match regardless of case, but values keep their case.
		/// </summary>
		private static void ParseCommandLine(string[] args) {
			DalsatoConfig config = DalsatoConfig.ReadConfig();
			if (args.Length > 0) {
				DalsatoConfig.DebugEnabled = false;
			}
			for (int i=0; i<args.Length; i++) {
				if (args[i].ToLower() == "-debug") {
					DalsatoConfig.DebugEnabled = true;
					Console.WriteLine("DEBUG: DebugEnabled = " + DalsatoConfig.DebugEnabled);
				}
				if (args[i].ToLower() == "-custom") {
					DalsatoConfig.CustomEnabled = true;
					Console.WriteLine("Compiling of CUSTOM templates enabled. Please note that custom");
					Console.WriteLine("templates are NOT SUPPORTED and may be removed in future releases.");
				}
				if (args[i].ToLower() == "-nodomain") {
					DalsatoConfig.AppDomainDisabled = true;
					Console.WriteLine("DEBUG: AppDomainDisabled = " + DalsatoConfig.AppDomainDisabled);
				}
				if (args[i].ToLower().StartsWith("-distribution:")) {
					DalsatoConfig.DistributionMode = args[i].Substring("-distribution:".Length);
					Console.WriteLine("Distribution mode enabled = '" + DalsatoConfig.DistributionMode + "'");
				}
				// For example, "-define:A=B=C" splits at the first '=' into key "A" and value
				// "B=C", both trimmed, while "-define:X" stores "X" as both key and value.
				if (args[i].ToLower().StartsWith("-define:")) {
					string defineString = args[i].Substring("-define:".Length);
					int eq = defineString.IndexOf("=");
					string key = null;
					string val = null;
					if(eq == -1) {
						key = defineString;
						val = defineString;
						Console.WriteLine("Defined " + key);
					}else{
						key = defineString.Substring(0, eq).Trim();
						val = defineString.Substring(eq+1).Trim();
						Console.WriteLine("Defined " + key + " = " + val);
					}
					RuntimeEnvironment.DefinedSymbols[key] = val;
				}
			}
		}
	}
}
