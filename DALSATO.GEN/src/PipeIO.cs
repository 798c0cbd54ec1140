using System;
using System.IO;
using System.Threading;

namespace DALSATO.GEN {
	/// <summary>
	/// Receives each line a PipeReader takes from its pipes.
	/// </summary>
	public interface PipeConsumer {
		void WriteLine(string s);
	}

	//
	//
	// NAME
	//		PipeWriter
	//
	// SYNOPSYS
	//		Simulates a process input or output redirection pipe using a normal file.
	//
	//
	public class PipeWriter : StreamWriter {

		//
		// NAME
		//		Constructor
		//
		// SYNOPSYS
		//		Private constructor.
		//
		private PipeWriter(Stream s) : base(s) {
		}
		//
		// NAME
		//		CreatePipe
		//
		// SYNOPSYS
		//		Creates the pipe.
		//
		//
		public static void EOF(string name) {
			CreatePipe(name).Close(true);
		}
		public static PipeWriter CreatePipe(string name) {
			// FileMode.Open requires the file to exist already. Seeking to the end appends after
			// anything earlier writers wrote.
			FileStream o = new FileStream(name, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
			o.Position = o.Length;
			PipeWriter result = new PipeWriter(o);
			result.AutoFlush = true;
			return result;
		}

		//
		// NAME
		//		Close
		//
		// SYNOPSYS
		//		Closes the pipe, optionally writing the end of stream marker.
		//
		//
		private bool closed = false;
		public void Close(bool terminate) {
			if (!closed) {
				closed = true;
				if (terminate) {
					// The reader treats any line containing "&EOF&" as the end of the pipe, so
					// ordinary output must not contain that text.
					WriteLine("&EOF&");
				}
				Close();
			}
		}
		~PipeWriter() {
			if (!closed) {
				closed = true;
				try {
					WriteLine("&EOF&");
					Close();
				} catch (ObjectDisposedException) {
				}
			}
		}
	}
	//
	//
	//
	// NAME
	//		PipeReader
	//
	// SYNOPSYS
	//		Retrieves lines from a pipe file and sends them to a console simulating an external process with I/O redirection.
	//
	//
	public class PipeReader {
		private PipeConsumer consumer;
		private Timer timer;
		private static object token = new object();
		private static int Count = 0;
		private StreamReader[] pipe;
		private string[] pipename;
		//
		// NAME
		//		Constructor
		//
		// SYNOPSYS
		//		Initialize pipe array.
		//
		//
		public PipeReader() {
			pipe = new StreamReader[0];
			pipename = new string[0];
		}
		//
		// NAME
		//		Destructor
		//
		// SYNOPSYS
		//		Cleanup pipe
		//
		//
		~PipeReader() {
			for(int i = 0 ; i < pipe.Length ; ++i) {
				if (pipe[i] != null) {
					pipe[i].Close();
					File.Delete(pipename[i]);
				}
			}
		}
		//
		// NAME
		//		Enable
		//
		// SYNOPSYS
		//		Enable pipe consumption.
		//
		//
		public void Enable(PipeConsumer c) {
			consumer = c;
			TimerCallback cb = new TimerCallback(FlushText);
			// FlushText first runs after one second and then every 250 ms, on a thread-pool
			// thread.
			timer = new Timer(cb, this, 1000, 250);
		}
		//
		// NAME
		//		CreatePipe
		//
		// SYNOPSYS
		//		Create a new pipe.
		//
		//
		public string CreatePipe() {
			// The reader starts at the current end of the file. Only lines appended later are
			// relayed.
			string filename = System.IO.Path.GetTempFileName();
			FileStream o = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			o.Position = o.Length;
			StreamReader sr = new StreamReader(o);
			lock(token) {
				StreamReader[] tmp_pipe = pipe;
				string[] tmp_pipename = pipename;
				// New pipes are inserted at index 0, and the older ones shift up by one.
				pipe = new StreamReader[tmp_pipe.Length + 1];
				pipename = new string[tmp_pipename.Length + 1];
				for(int i = 0 ; i < tmp_pipe.Length ; ++i) {
					pipe[i + 1] = tmp_pipe[i];
					pipename[i + 1] = tmp_pipename[i];
				}
				pipe[0] = sr;
				pipename[0] = filename;
			}
			return filename;
		}
		//
		// NAME
		//		FlushText
		//
		// SYNOPSYS
		//		Reads all lines from the pipes and sends them to the callback.
		//
		//
		private static void FlushText(object state) {
			// The static counter lets only one callback run the body at a time. Overlapping ticks
			// skip the body but still decrement.
			try {
			if (Interlocked.Increment(ref Count) == 1) {
				PipeReader P = (PipeReader) state;
				int nullcount = 0;
				for(int i = 0 ; i < P.pipe.Length ; ++i) {
					string s;
					while((s = P.pipe[i].ReadLine()) != null) {
						if (s.IndexOf("&EOF&") != -1) {
							P.pipe[i] = null;
							++nullcount;
							break;
						}
						P.consumer.WriteLine(s);
					}
				}
				if (nullcount > 0) {
					lock(token) {
					StreamReader[] tmp_pipe = P.pipe;
					string[] tmp_pipename = P.pipename;
					P.pipe = new StreamReader[tmp_pipe.Length - nullcount];
					P.pipename = new string[tmp_pipe.Length - nullcount];
					int p = 0;
					for(int k = 0 ; k < P.pipe.Length ; ++k) {
						// This compacts the arrays by dropping entries that were set to null when
						// their end marker was read.
						while(tmp_pipe[p] == null && p < tmp_pipe.Length) {
							++p;
						} 
						if (p >= tmp_pipe.Length) {
							throw new BugcheckException("something wrong");
						}
						P.pipe[k] = tmp_pipe[p];
						P.pipename[k] = tmp_pipename[p];
						++p;
					}
					}
				}
			}
			} finally {
				Interlocked.Decrement(ref Count);
			}
		}
	}
}
