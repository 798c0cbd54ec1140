/*
 * Runs compile and generate builds as background tasks and reports their outcome through a
 * BuildCallback. Each public Build method fills one BuildBase subclass with project, arguments and
 * callback, then hands it to Start, which records it as currentTask only when it actually starts,
 * so that Abort can reach it. ExecuteTask does the work, mostly through the shared Do* methods,
 * and sets a success flag; FinishTask then reports that flag and the task's error message unless
 * the task was cancelled. The changed-only paths compare file write times to skip up-to-date work,
 * and the rebuild tasks generate only after compiling succeeds.
 */
using System;
using System.IO;

namespace DALSATO.APP
{
	using DALSATO.GEN;

	/// <summary>
	/// Abstract superclass of all builder tasks.
	/// </summary>
	public abstract class BuildBase : BackgroundTask
	{
		/// <summary>
		/// May be null, in which case FinishTask reports nothing.
		/// </summary>
		internal BuildCallback callback;
		/// <summary>
		/// Opaque value handed back unchanged to BuildComplete or BuildAbort.
		/// </summary>
		internal object callback_context;
		/// <summary>
		/// Set by Build.Abort before the task is aborted, so that FinishTask does not also report
		/// BuildComplete for a cancelled build.
		/// </summary>
		internal bool cancelled = false;
	}

	#region Batch Compiler

	internal class CompileAll : BuildBase
	{
		internal ProjectConfig project;
		internal String[] cmdargs;

		/// <summary>
		/// Stays false if ExecuteTask throws, so a failed task reports failure along with
		/// ErrorMessage.
		/// </summary>
		private bool success = false;

		protected override void ExecuteTask()
		{
			success = Build.DoCompileAll(project, cmdargs);
		}

		protected override void FinishTask()
		{
			if (callback != null && !cancelled)
			{
				callback.BuildComplete(callback_context, success, this.ErrorMessage);
			}
		}
	}

	internal class CompileFile : BuildBase
	{
		internal ProjectConfig project;
		internal String[] cmdargs;
		internal String source;

		private bool success = false;

		protected override void ExecuteTask()
		{
			DalsatoCompiler comp = new DalsatoCompiler();
			// Options must be parsed before Compile so that they apply to this source file.
			comp.ParseCommandLine(cmdargs);
			success = comp.Compile(source);
		}

		protected override void FinishTask()
		{
			if (callback != null && !cancelled)
			{
				callback.BuildComplete(callback_context, success, this.ErrorMessage);
			}
		}
	}

	internal class CompileChanged : BuildBase
	{
		internal ProjectConfig project;
		internal String[] cmdargs;

		private bool success = false;

		protected override void ExecuteTask()
		{
			success = Build.DoCompileChanged(project, cmdargs);
		}

		protected override void FinishTask()
		{
			if (callback != null && !cancelled)
			{
				callback.BuildComplete(callback_context, success, this.ErrorMessage);
			}
		}
	}

	#endregion

	#region Batch Generator

	internal class GenerateAll : BuildBase
	{
		internal ProjectConfig project;
		internal String[] cmdargs;
		internal String pipename;

		private bool success = false;

		protected override void ExecuteTask()
		{
			success = Build.DoGenerateAll(project, cmdargs, pipename);
		}

		protected override void FinishTask()
		{
			if (callback != null && !cancelled)
			{
				callback.BuildComplete(callback_context, success, this.ErrorMessage);
			}
		}
	}

	internal class GenerateFile : BuildBase
	{
		internal ProjectConfig project;
		internal String[] cmdargs;
		internal String pipename;
		internal String agentname;
		/// <summary>
		/// Exactly one of gen and agentname must be set; the two GenerateFile overloads in Build
		/// each set one of them.
		/// </summary>
		internal GeneratorController gen = null;

		private bool success = false;

		protected override void ExecuteTask()
		{
			if (gen == null &&
				agentname == null)
			{
				// Reached when the string overload of Build.GenerateFile was passed a null name.
				throw new GeneratorException("Must specify a generator OR a definition file");
			}

			if (gen != null &&
				agentname != null)
			{
				throw new GeneratorException("Must specify a generator OR a definition file");
			}

			if (gen == null)
			{
				// Builds a controller from the named definition file: options are applied to the
				// config before Load and to the loaded controller after it, the same order the
				// batch generators use.
				GeneratorConfig generator_config = GeneratorConfig.ReadConfig(agentname);
				GeneratorController.ParseCommandLine(generator_config, cmdargs);
				gen = GeneratorController.Load(generator_config);
				gen.ParseCommandLine(cmdargs);
			}

			// actually generate files
			gen.Generate(pipename, true);

			// Only reached if Generate returned without throwing.
			success = true;
		}

		protected override void FinishTask()
		{
			if (callback != null && !cancelled)
			{
				callback.BuildComplete(callback_context, success, this.ErrorMessage);
			}
		}
	}

	internal class GenerateChanged : BuildBase
	{
		internal ProjectConfig project;
		internal String[] cmdargs;
		internal String pipename;

		private bool success = false;

		protected override void ExecuteTask()
		{
			success = Build.DoGenerateChanged(project, cmdargs, pipename);
		}

		protected override void FinishTask()
		{
			if (callback != null && !cancelled)
			{
				callback.BuildComplete(callback_context, success, this.ErrorMessage);
			}
		}
	}

	#endregion

	#region Rebuild

	internal class RebuildChanged : BuildBase
	{
		internal ProjectConfig project;
		internal String[] cmdargs;
		internal String pipename;

		private bool compile_success = false;
		private bool generate_success = false;

		protected override void ExecuteTask()
		{
			// Generation runs only when the changed templates all compiled; if compiling fails,
			// generate_success stays false and the pipe gets no EOF from this task.
			if ((compile_success = Build.DoCompileChanged(project, cmdargs)) == true)
			{
				generate_success = Build.DoGenerateChanged(project, cmdargs, pipename);
			}
		}

		protected override void FinishTask()
		{
			if (callback != null && !cancelled)
			{
				// Both flags must be true; compile failure leaves generate_success false, so the
				// pair reports failure.
				callback.BuildComplete(callback_context, compile_success && generate_success, this.ErrorMessage);
			}
		}
	}

	internal class RebuildAll : BuildBase
	{
		internal ProjectConfig project;
		internal String[] cmdargs;
		internal String pipename;

		private bool compile_success = false;
		private bool generate_success = false;

		protected override void ExecuteTask()
		{
			// Same order as RebuildChanged, but over every template and generator.
			if ((compile_success = Build.DoCompileAll(project, cmdargs)) == true)
			{
				generate_success = Build.DoGenerateAll(project, cmdargs, pipename);
			}
		}

		protected override void FinishTask()
		{
			if (callback != null && !cancelled)
			{
				callback.BuildComplete(callback_context, compile_success && generate_success, this.ErrorMessage);
			}
		}
	}

	#endregion

	/// <summary>
	/// This class provides all the backend build methods for Dalsato Development
	/// Environment.
	/// </summary>
	public class Build
	{
		/// <summary>
		/// The last task that Start actually started; a refused task never replaces it.
		/// </summary>
		static BuildBase currentTask;

		/// <summary>
		/// A task refused because another build is running does not become the one Abort stops.
		/// </summary>
		static bool Start(BuildBase task)
		{
			bool started = task.StartTask();
			if (started)
			{
				currentTask = task;
			}
			return started;
		}

		public static void Abort()
		{
			// Set first so that FinishTask on the task's own path suppresses BuildComplete.
			currentTask.cancelled = true;
			if (currentTask.AbortTask())
			{
				// BuildAbort is sent only when AbortTask reports that it stopped the task.
				currentTask.callback.BuildAbort(currentTask.callback_context);
			}
		}

		public static bool CompileFile(BuildCallback bc, object ctx, String s, ProjectConfig p, String[] a)
		{
			CompileFile x = new CompileFile();

			x.project = p;
			x.cmdargs = a;
			x.source = s;

			x.callback = bc;
			x.callback_context = ctx;  // provide information for callback to correctly resume execution

			// Returns false when the task could not start, leaving the running build in place.
			return Start(x);
		}

		public static bool CompileAll(BuildCallback bc, object ctx, ProjectConfig p, String[] a)
		{
			CompileAll x = new CompileAll();

			x.project = p;
			x.cmdargs = a;

			x.callback = bc;
			x.callback_context = ctx;  // provide information for callback to correctly resume execution

			return Start(x);
		}

		public static bool CompileChanged(BuildCallback bc, object ctx, ProjectConfig p, String[] a)
		{
			CompileChanged x = new CompileChanged();

			x.project = p;
			x.cmdargs = a;

			x.callback = bc;
			x.callback_context= ctx;

			return Start(x);
		}

		public static bool GenerateFile(BuildCallback bc, object ctx,
			String s, ProjectConfig p, String[] a, String x)
		{
			GenerateFile z = new GenerateFile();

			z.project = p;
			z.cmdargs = a;
			// The name goes to agentname, so this task loads its generator from that definition
			// file.
			z.agentname = s;
			z.pipename = x;

			z.callback = bc;
			z.callback_context = ctx;

			return Start(z);
		}

		public static bool GenerateFile(BuildCallback bc, object ctx,
			GeneratorController g, ProjectConfig p, String[] a, String x)
		{
			GenerateFile z = new GenerateFile();

			z.project = p;
			z.cmdargs = a;
			// A controller that is already loaded skips reading a config and is used as it is.
			z.gen = g;
			z.pipename = x;

			z.callback = bc;
			z.callback_context = ctx;

			return Start(z);
		}

		public static bool GenerateAll(BuildCallback bc, object ctx, ProjectConfig p, String[] a, String x)
		{
			GenerateAll z = new GenerateAll();

			z.project = p;
			z.cmdargs = a;
			z.pipename = x;

			z.callback = bc;
			z.callback_context = ctx;

			return Start(z);
		}

		public static bool GenerateChanged(BuildCallback bc, object ctx, ProjectConfig p, String[] a, String x)
		{
			GenerateChanged z = new GenerateChanged();

			z.project = p;
			z.cmdargs = a;
			z.pipename = x;

			z.callback = bc;
			z.callback_context = ctx;

			return Start(z);
		}

		public static bool RebuildAll(BuildCallback bc, object ctx, ProjectConfig project, String[] cmdargs, String pipename)
		{
			RebuildAll r = new RebuildAll();

			r.project = project;
			r.cmdargs = cmdargs;
			r.pipename = pipename;

			r.callback = bc;
			r.callback_context = ctx;

			return Start(r);
		}

		public static bool RebuildChanged(BuildCallback bc, object ctx, ProjectConfig project, String[] cmdargs, String pipename)
		{
			RebuildChanged r = new RebuildChanged();

			r.project = project;
			r.cmdargs = cmdargs;
			r.pipename = pipename;

			r.callback = bc;
			r.callback_context = ctx;

			return Start(r);
		}

		internal static bool DoCompileChanged(ProjectConfig project, String[] cmdargs)
		{
			// Compiles only templates whose source is newer than their compiled output, stopping
			// at the first failure.
			TemplateDefinition[] sf = project.GetSourceFiles();
			DalsatoCompiler comp = new DalsatoCompiler();

			comp.ParseCommandLine(cmdargs);

			foreach (TemplateDefinition td in sf)
			{
				String outfile = DalsatoCompiler.GetOutputFileName(project, td);

				// Defaults to compiling; only a missing source name or an output at least as new
				// as the source turns it off.
				bool compile_file = true;

				try
				{
					if (td.TemplateSourceFilename == null)
					{
						compile_file = false;
					}
					else
					{
						DateTime template_time = File.GetLastWriteTime(
							ProjectConfig.ConvertProjectRelativePathToAbsolutePath(td.TemplateSourceFilename));
						// A missing output file yields a very early time, so the template counts
						// as newer and is compiled.
						DateTime generated_time = File.GetLastWriteTime(outfile);

						// Equal times count as up to date: with source and output both written at
						// time t, Compare returns 0 and the file is skipped.
						if (System.DateTime.Compare(template_time, generated_time) <= 0)
						{
							compile_file = false;
						}
					}
				}
				catch
				{
					// Any failure while reading times falls back to compiling the file.
					compile_file = true;
				}

				if (compile_file)
				{
					if (comp.Compile(ProjectConfig.ConvertProjectRelativePathToAbsolutePath(td.TemplateSourceFilename)) == false)
					{
						// Stops at the first failing template; later ones are not compiled.
						return false;
					}
				}
			}

			return true;
		}

		internal static bool DoCompileAll(ProjectConfig project, String[] cmdargs)
		{
			// compile each template agent
			DalsatoCompiler comp = new DalsatoCompiler();
			comp.ParseCommandLine(cmdargs);
			TemplateDefinition[] sf = project.GetSourceFiles();
			foreach (TemplateDefinition td in sf)
			{
				// Entries without a source file name are skipped rather than failing the build.
				if (td.TemplateSourceFilename != null)
				{
					if (comp.Compile(ProjectConfig.ConvertProjectRelativePathToAbsolutePath(td.TemplateSourceFilename)) == false)
					{
						return false;
					}
				}
			}

			return true;
		}

		internal static bool DoGenerateAll(ProjectConfig project, String[] cmdargs, String pipename)
		{
			// generate each generator
			GeneratorConfig[] gf = project.GetGeneratorFiles();
			foreach (GeneratorConfig gc in gf)
			{
				GeneratorController.ParseCommandLine(gc, cmdargs);
				GeneratorController g = GeneratorController.Load(gc);

				g.ParseCommandLine(cmdargs);
				// Batch generators pass false here, unlike GenerateFile, and the pipe is closed
				// once after all of them.
				g.Generate(pipename, false);
			}

			// EOF is written once, after every generator has written to the pipe.
			PipeWriter.EOF(pipename);

			return true;
		}

		internal static bool DoGenerateChanged(ProjectConfig project, String[] cmdargs, String pipename)
		{
			GeneratorConfig[] gf = project.GetGeneratorFiles();

			foreach (GeneratorConfig gc in gf)
			{
				bool change_pending = false;

				try
				{
					// The one-second allowance means a config written shortly after the last run
					// is not seen as changed: if the last run was at t and the config at t+0.7s,
					// the shifted time is t-0.3s, so it is not later than the run.
					DateTime xmlfiletime = File.GetLastWriteTime(gc.ConfigFilename).AddSeconds(-1);

					if (!change_pending &&
						!gc.LastGeneratedTimeSpecified)
					{
						change_pending = true;
					}

					if (!change_pending &&
						DateTime.Compare(gc.LastGeneratedTime, xmlfiletime) < 0)
					{
						change_pending = true;
					}

					// A newer generator assembly also forces regeneration, even when the config
					// file is unchanged.
					DateTime assemblyfiletime = File.GetLastWriteTime(
						DalsatoConfig.AssemblyFilename(gc.AssemblyPath, gc.AssemblyName));

					if (!change_pending &&
						DateTime.Compare(gc.LastGeneratedTime, assemblyfiletime) < 0)
					{
						change_pending = true;
					}
				}
				catch
				{
					// Any error reading file times, such as a missing assembly path, counts as a
					// pending change.
					change_pending = true;
				}

				if (change_pending == true)
				{
					GeneratorController.ParseCommandLine(gc, cmdargs);
					GeneratorController g = GeneratorController.Load(gc);

					g.ParseCommandLine(cmdargs);
					g.Generate(pipename, false);
				}
			}

			PipeWriter.EOF(pipename);

			// Returns true whenever no exception escapes; a generator failure surfaces by
			// throwing, not through this value.
			return true;
		}
	}
}
