// Stand-in for the IRC5 paint robot controller, a device these machines lack:
// the paint controller with its robot controller and active conveyor.
using DRAVEVIO.Robotics.Paint.Controller.IRC5.Controllable;

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint
{
	public class Controller
	{
		private readonly IRC5.Controller m_RobotController;
		private readonly Conveyor m_ActiveConveyor;

		public Controller(IRC5.Controller robotController, Conveyor activeConveyor)
		{
			m_RobotController = robotController;
			m_ActiveConveyor = activeConveyor;
		}

		public IRC5.Controller RobotController
		{
			get { return m_RobotController; }
		}

		public Conveyor ActiveConveyor
		{
			get { return m_ActiveConveyor; }
		}
	}
}
