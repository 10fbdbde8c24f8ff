// Stand-in for the IRC5 paint robot controller, a device these machines lack:
// the robot controller with its options.
using System;

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5
{
	public class Controller
	{
		private readonly string[] m_Options;

		public Controller(params string[] options)
		{
			m_Options = options;
		}

		public string[] Options
		{
			get { return m_Options; }
		}

		public static bool HasOption(string[] options, string name)
		{
			return Array.IndexOf(options, name) >= 0;
		}
	}
}
