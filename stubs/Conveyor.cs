// Stand-in for the IRC5 paint robot controller, a device these machines lack:
// the conveyor, whose state the IO system's C1... signals give.
using DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem;

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Controllable
{
	public class Conveyor
	{
		private readonly IOSystem.IOSystem m_IOSystem;

		public Conveyor(IOSystem.IOSystem ioSystem)
		{
			m_IOSystem = ioSystem;
		}

		public IOSignal Position
		{
			get { return m_IOSystem.GetSignal("C1Position"); }
		}

		public IOSignal ObjectsInQ
		{
			get { return m_IOSystem.GetSignal("C1ObjectsInQ"); }
		}

		public IOSignal Connected
		{
			get { return m_IOSystem.GetSignal("C1Connected"); }
		}

		public IOSignal WaitWObj
		{
			get { return m_IOSystem.GetSignal("C1WaitWObj"); }
		}
	}
}
