// Stand-in for the IRC5 paint robot controller, a device these machines lack:
// its IO system, holding the signals it is made with.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem
{
	public class IOSystem
	{
		private readonly Dictionary<string, IOSignal> m_Signals = new Dictionary<string, IOSignal>();

		public IOSystem(params IOSignal[] signals)
		{
			foreach (IOSignal signal in signals)
				m_Signals[signal.Name] = signal;
		}

		/// <summary>
		/// The signal of that name, or null where the controller lacks it.
		/// </summary>
		public IOSignal GetSignal(string name)
		{
			IOSignal signal;
			m_Signals.TryGetValue(name, out signal);
			return signal;
		}
	}
}
