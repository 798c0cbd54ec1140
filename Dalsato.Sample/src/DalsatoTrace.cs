/*
 * Builds indented, timestamped trace lines for nested method calls. EnterMethod and LeaveMethod
 * share a static stack of names and entry times, with current as its depth, so calls are expected
 * to come in matching pairs. Level is a bit mask that the DataAccess and SQL flags test. All state
 * is static and shared by every caller.
 */
using System;
using System.Timers;
using System.Diagnostics;

namespace Dalsato.Sample {
    public class DalsatoTrace {
        public enum TraceLevel {
            NONE = 0,
            DataAccess = 1,
            SQL = 2,
            ALL = 32767,
        }

        private static TraceLevel traceLevel = TraceLevel.NONE;

        public static TraceLevel Level {
            get{ return traceLevel;}
            set {traceLevel = value;}
        }

        /// <summary>
        /// Each nesting level takes four characters of this padding.
        /// </summary>
        private const string indent = "                                                                                                                                                                                                                                                                                                                                                                                                                ";
        private const int depth = 64;
        private static int current = 0;
        private static string [] methodName = new string [depth];
        private static DateTime [] methodTime = new DateTime [depth];

	private static DateTime curtime;

	/// <summary>
	/// A single leading space plus four spaces per level, so depth 2 gives nine spaces.
	/// </summary>
	private static string indentStr {
            get{
				return " " + indent.Substring(0,current*4);
			}
	}

        public static string Exception(Exception ex) {
            // An exception resets nesting to the top level before its stack trace is written.
            current = 0;
            Trace.WriteLine("----");
            Trace.WriteLine(ex.StackTrace);
            Trace.WriteLine("----");
            // The timecode comes from the last EnterMethod or LeaveMethod, because this method
            // does not refresh curtime.
            return timecode + "  " + indentStr + ex.Message;
        }

    public static string EnterMethod(string name) {
            curtime = DateTime.Now;
            methodName[current] = name;
            methodTime[current] = curtime;
            // The line is built before current is incremented, so the entry is indented at the
            // caller's depth.
            string result = timecode + " +" + indentStr + name;
        current++;
		return result;
	}

        public static string LeaveMethod(string name) {
            curtime = DateTime.Now;
            int tmpCurrent = current - 1;
            // Search down the stack for the matching name, so that entries above it that were
            // never left are dropped too.
            while (tmpCurrent >= 0 && methodName[tmpCurrent] != name)
                tmpCurrent--;
            string time = "";
            if (tmpCurrent >= 0)
                {
                // For example, with stack A, B, C and current at 3, leaving B sets current to 1
                // and reports milliseconds since B was entered.
                time =  " (" + curtime.Subtract(methodTime[tmpCurrent]).TotalMilliseconds + ")";
                current = tmpCurrent;
                }
            else
                current = 0;
            return timecode + " -" + indentStr + name + time;
	}


        private static string timecode {
            get{
		// Day, month name, two-digit year, time, three-digit milliseconds and a trailing space.
		return curtime.ToString("dd-MMM-yy HH:mm:ss")+"."+curtime.Millisecond.ToString("000")+" ";
            }
        }

        public static bool DataAccess {
            // ALL sets every low bit, so it turns on both this flag and SQL.
            get { return (traceLevel & TraceLevel.DataAccess) != 0;}
        }


        public static bool SQL {
            get { return (traceLevel & TraceLevel.SQL) != 0;}
        }
    }
}
