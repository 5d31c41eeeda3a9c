/*
 * Debug tracing helpers. Each method that takes a bool flag returns at once when the flag is
 * false. Otherwise it formats its message and hands it to WriteLine, optionally prefixed with the
 * calling type and method, found by walking the stack, and with the thread name. Method start and
 * end calls move a shared indent counter.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace LorroMex.Helper
{
	public class FmDebug
	{
		/// <summary>
		/// damit nur ausgeschriebene Umbrüche als Einrückung gezählt werden
		/// </summary>
		static int indent;

		/// <summary>
		/// Stack depth used to find the caller. Inside GetTypeAndMethodName(int), frame 0 is that
		/// method, 1 the parameterless helper, 2 the public logging method, and 3
		/// (defaultFrameDepth + 1) the method that called it.
		/// </summary>
		const int defaultFrameDepth = 2;

		/// <summary>
		/// NoInlining keeps each logging method as its own stack frame, which the fixed frame
		/// depths of the name lookup rely on.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void Log(bool debug, string format, params object[] parameter)
		{
			if (!debug)
				return;

			WriteLine(format, parameter);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void Log(string format, params object[] parameter)
		{
			Log(true, format, parameter);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogStacktrace(bool debug, string format, params object[] parameter)
		{
			if (!debug)
				return;

			StackTrace trace = new StackTrace();
			string stacktrace = string.Empty;
			// Starts at frame 1 to leave out LogStacktrace itself, then lists every caller as
			// Type.Method() on its own line, innermost first.
			for (int i = 1; i < trace.FrameCount; i++)
			{
				StackFrame frame = trace.GetFrame(i);
				stacktrace += string.Format("{0}.{1}()\r\n", frame.GetMethod().DeclaringType.Name, frame.GetMethod().Name);
			}
			WriteLine("{0}\r\n{1}", string.Format(format, parameter), stacktrace);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethod(string format, params object[] parameter)
		{
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethod(bool debug, string format, params object[] parameter)
		{
			if (!debug)
				return;

			// The caller name is resolved before formatting. A format string with more
			// placeholders than arguments makes string.Format throw a FormatException.
			WriteLine(GetTypeAndMethodName() + ": {0}", string.Format(format, parameter));
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethodWithThread(string format, params object[] parameter)
		{
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethodWithThread(bool debug, string format, params object[] parameter)
		{
			if (!debug)
				return;

			WriteLine(GetTypeAndMethodAndThreadName() + ": {0}", string.Format(format, parameter));
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethodStart(bool debug)
		{
			if (!debug)
				return;

			// The start line is written before the indent grows, and the end line after it
			// shrinks, so both lines of one method get the same indent.
			WriteLine(GetTypeAndMethodName() + " - Start");
			IncreaseIndent();
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethodStartWithThread(bool debug)
		{
			if (!debug)
				return;

			WriteLine(GetTypeAndMethodAndThreadName() + " - Start");
			IncreaseIndent();
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethodStart()
		{
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethodStart(string format, params object[] parameter)
		{
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethodEnd(bool debug)
		{
			if (!debug)
				return;

			DecreaseIndent();
			WriteLine(GetTypeAndMethodName() + " - ENDE");
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethodEndWithThread(bool debug)
		{
			if (!debug)
				return;

			DecreaseIndent();
			WriteLine(GetTypeAndMethodAndThreadName() + " - ENDE");
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethodEnd(string format, params object[] parameter)
		{
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static void LogMethodEnd()
		{
		}

		private static string GetTypeAndMethodName()
		{
			return GetTypeAndMethodName(defaultFrameDepth + 1);
		}

		private static string GetTypeAndMethodName(int frameDepth)
		{
			try
			{
				StackTrace trace = new StackTrace();
				StackFrame frame = trace.GetFrame(frameDepth);
				System.Reflection.MethodBase m = frame.GetMethod();
				return string.Format("{0}.{1}()", frame.GetMethod().DeclaringType.Name, m.Name);
			}
			catch (Exception)
			{
				// Returns an empty string when the stack is shallower than the requested depth
				// (GetFrame then yields null) or when any lookup throws.
				return string.Empty;
			}
		}

        private static string GetTypeAndMethodAndThreadName()
        {
            string result = null;
            try
            {
                string threadName = System.Threading.Thread.CurrentThread.Name;
                // Unnamed threads are shown by their managed thread id, e.g. "(Thread=7)".
                if (string.IsNullOrEmpty(threadName))
                    threadName = System.Threading.Thread.CurrentThread.ManagedThreadId.ToString();

                // GetTypeAndMethodAndThreadName takes the place of the parameterless helper in the
                // stack, so depth 3 still lands on the caller of the public logging method.
                result = string.Format("{0} (Thread={1})", GetTypeAndMethodName(defaultFrameDepth + 1), threadName);
            }
            catch
            {
            }
            if (result == null)
                result = string.Empty;
            return result;
        }

        private static void IncreaseIndent()
		{
			// Grows in steps of 4 and is capped at 32, which is eight nesting levels.
			indent += 4;
			if (indent > 32)
			{
				indent = 32;
			}
		}

		private static void DecreaseIndent()
		{
			// Clamped at 0, so an end call without a matching start cannot make the indent
			// negative.
			indent -= 4;

			if (indent < 0)
			{
				indent = 0;
			}
		}

		private static void WriteLine(string msg)
		{
		}

		private static void WriteLine(string format, params object[] values)
		{
			WriteLine(string.Format(format, values));
		}
	}
}
