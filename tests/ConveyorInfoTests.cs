/*
 * Checks that the conveyor info control takes a paint controller only with the PIB conveyor
 * tracking option, shows position, Idle or Waiting from the four C1 signals, and rereads that
 * state on a language change.
 */
using System.Globalization;
using System.Threading;

using DRAVEVIO.Robotics.Paint.Controller.IRC5.Controllable;
using DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Paint;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Paint
{
	// in the control's namespace, which names the strings it loads
	class ShownConveyorInfo : TpuConveyorInfo
	{
		/// <summary>
		/// Exposes the control's protected shown value for the asserts.
		/// </summary>
		public string Value { get { return m_Value; } }
	}
}

namespace Tests
{
	public class ConveyorInfoTests
	{

		/// <summary>
		/// Holds the four signals Conveyor reads; xUnit makes a new instance, and so fresh signals
		/// at 0, for each test.
		/// </summary>
		IOSystem m_IOSystem = new IOSystem(new IOSignal("C1Position"), new IOSignal("C1ObjectsInQ"),
			new IOSignal("C1Connected"), new IOSignal("C1WaitWObj"));

		DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint.Controller Controller(params string[] options)
		{
			return new DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint.Controller(
				new DRAVEVIO.Robotics.Paint.Controller.IRC5.Controller(options), new Conveyor(m_IOSystem));
		}

		[Fact]
		public void ConveyorInfoFollowsTheConveyorOfAControllerWithConveyorTrackingOnPib()
		{
			// Fixes the decimal point so the expected 1234.568 mm holds on any machine culture.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			ShownConveyorInfo info = new ShownConveyorInfo();

			info.PaintController = Controller("Paint");
			// Without the tracking option the control keeps no controller.
			Assert.Null(info.PaintController);

			info.PaintController = Controller("Paint", "Conveyor Tracking on PIB");
			Assert.Equal("Conveyor", info.Text);
			m_IOSystem.GetSignal("C1Position").Value = 1234.5678;
			m_IOSystem.GetSignal("C1Connected").Value = 1;
			Assert.Equal("1234.568 mm", info.Value);
			m_IOSystem.GetSignal("C1Connected").Value = 0;
			Assert.Equal("Idle", info.Value);
			m_IOSystem.GetSignal("C1WaitWObj").Value = 1;
			Assert.Equal("Waiting", info.Value);
			// Objects in the queue bring the position back although C1Connected is 0 and
			// C1WaitWObj is 1.
			m_IOSystem.GetSignal("C1ObjectsInQ").Value = 2;
			Assert.Equal("1234.568 mm", info.Value);
		}

		[Fact]
		public void LanguageChangeRereadsTheConveyorState()
		{
			ShownConveyorInfo info = new ShownConveyorInfo();
			info.PaintController = Controller("Conveyor Tracking on PIB");
			m_IOSystem.GetSignal("C1WaitWObj").Value = 1;
			Assert.Equal("Waiting", info.Value);
			// The language belongs to the shared ResourceManager.Instance, so finally resets it
			// for later tests.
			try
			{
				ResourceManager.Instance.Language = Language.German;
				Assert.Equal("Wartet", info.Value);
			}
			finally
			{
				ResourceManager.Instance.Language = Language.English;
			}
		}
	}
}
