using System;

namespace DALSATO.APP
{
	using DALSATO.GEN;
	using System.Windows.Forms;

	/// <summary>
	/// Mirrors pipe output into a TextBox, trimming old text so the content stays within the box's
	/// MaxLength.
	/// </summary>
	public class ConsoleOutput : PipeConsumer
	{
		private TextBox output;

		private int len = 0;  //length of output accounting for invisible chars
		private int max = 0;  //maximum number of visible characters

		internal ConsoleOutput(TextBox o)
		{
			output = o;
			len = 0;
			max = output.MaxLength;
		}

		public void WriteLine(String s)
		{
			// The pipe reader calls from a timer thread; the text box is written on its own thread.
			if (output.InvokeRequired)
			{
				output.BeginInvoke(new Action<string>(WriteLine), new object[] { s });
				return;
			}
			String t = s + Environment.NewLine;
			int tlen = t.Length;

			if ((len + tlen) > max)
			{
				// When full, keeps only the newest text, freeing at least the incoming line or an
				// eighth of MaxLength; e.g. max 800 and a 20-char line leaves the last 700 chars.
				int max_begin = Math.Max(tlen, (max/8));
				int max_end = Math.Max(0, max - max_begin);

				int new_end = Math.Min(output.Text.Length, max_end);

				output.Text = output.Text.Substring(output.Text.Length - new_end, new_end);
				len = new_end;
			}

			// A single line longer than the remaining room is cut to its tail so the box never
			// exceeds MaxLength.
			if (tlen > (max-len))
			{
				t = t.Substring(tlen - (max - len), max - len);
				len = max;
			}
			else
			{
				len += tlen;
			}

			output.AppendText(t);
		}
	}
}
