using System.Drawing;

using DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem;
using DRAVEVIO.Robotics.Paint.TPU;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Paint;
using Xunit;

// the controls share ResourceManager.Instance: run the tests one after the other
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class HandlerTests
	{
		class DrawnHandler : TpuHandler
		{
			public Color PixelAt(int x, int y)
			{
				// Draws into an off-screen bitmap through DoDrawGraphics, so pixels can be read
				// without showing the control.
				using (Bitmap bitmap = new Bitmap(Width, Height))
				{
					using (Graphics graphics = Graphics.FromImage(bitmap))
						DoDrawGraphics(new DrawEventArgs(graphics), ClientRectangle);
					return bitmap.GetPixel(x, y);
				}
			}
		}

		[Fact]
		public void CompactCbsFillsTheReleaseIndicatorOnlyWhileReleaseGripIsOn()
		{
			IOSignal release = new IOSignal("H1ReleaseGripS");
			DrawnHandler handler = new DrawnHandler();
			// painted before it is joined to a controller, it draws nothing
			Assert.Equal(0, handler.PixelAt(106, 162).ToArgb());
			handler.SetIOSystem(new IOSystem(release, new IOSignal("H1CalStatus")), false);
			handler.CreateControl();
			// One value change below must give exactly one redraw.
			int redraws = 0;
			handler.Invalidated += delegate { redraws++; };

			// the indicator lies on the cylinder, 32 pixels above the bottom
			Assert.Equal(Color.FromArgb(128, 128, 128).ToArgb(), handler.PixelAt(106, 162).ToArgb());
			// The value goes from 0 to 1, so ValueChanged is raised exactly once.
			release.Value = 1;
			Assert.Equal(1, redraws);
			Assert.Equal(Color.Green.ToArgb(), handler.PixelAt(106, 162).ToArgb());
		}

		[Fact]
		public void CompactCbsIIShowsServoOnOnlyWhenBothAxesAreEnabled()
		{
			IOSignal angleEnabled = new IOSignal("H1AngleAxisEn");
			IOSignal verticalEnabled = new IOSignal("H1VertAxisEn");
			DrawnHandler handler = new DrawnHandler();
			// No CreateControl here; the pixels come only from PixelAt.
			handler.SetIOSystem(new IOSystem(angleEnabled, verticalEnabled), true);

			// the servo bullet at (130, 120): grey while one axis is off, green when both are on
			angleEnabled.Value = 1;
			// (138, 128) lies 8 pixels right of and below the bullet's corner at (130, 120).
			Assert.Equal(Color.FromArgb(192, 192, 192).ToArgb(), handler.PixelAt(138, 128).ToArgb());
			verticalEnabled.Value = 1;
			Assert.Equal(Color.FromArgb(0, 192, 0).ToArgb(), handler.PixelAt(138, 128).ToArgb());

			// the error bullet where the controller lacks a signal
			handler.SetIOSystem(new IOSystem(angleEnabled), true);
			// H1VertAxisEn is missing, so GetSignal gives null for it. The control must draw the
			// error bullet rather than fail.
			Assert.Equal(Color.FromArgb(104, 104, 104).ToArgb(), handler.PixelAt(138, 128).ToArgb());
		}
	}
}
