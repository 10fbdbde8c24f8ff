// Stand-in for the IRC5 paint robot controller, a device these machines lack:
// one IO signal; setting a new value raises ValueChanged.
using DRAVEVIO.Robotics.Paint;

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem
{
	public class IOSignal
	{
		private readonly string m_Name;
		private double m_Value;

		public event Handler<IOSignal, double> ValueChanged;

		public IOSignal(string name)
		{
			m_Name = name;
		}

		public string Name
		{
			get { return m_Name; }
		}

		public double Value
		{
			get { return m_Value; }
			set
			{
				if (value != m_Value)
				{
					m_Value = value;

					Handler<IOSignal, double> handler = ValueChanged;
					if (null != handler)
						handler(this, value);
				}
			}
		}
	}
}
