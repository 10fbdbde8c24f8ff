/*
 * Writes timestamped log lines with a severity to standard error; exceptions are logged as type
 * name, message and throwing method.
 */
using System;

namespace DRAVEVIO.Robotics.Paint.Logging
{
	public static class Log
	{
		public enum Severity
		{
			INFORMATION,
			WARNING
		}

		public static void Exception(System.Exception ex)
		{
			Write("EXCEPTION", ex.GetType().Name + ": " + ex.Message + " (" + ex.TargetSite + ")");
		}

		public static void Msg(Severity severity, string text)
		{
			Write(severity.ToString(), text);
		}

		private static void Write(string severity, string text)
		{
			// Local time with milliseconds, then severity, then text.
			Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", DateTime.Now, severity, text);
		}
	}
}
