/*
 * Contract for the drawing object that TpuHandler creates: it receives the IO system, paints into
 * the host's client rectangle and reacts to language changes.
 */
using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.TPU;
using DRAVEVIO.Robotics.Paint.Resources;


namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Paint
{
	internal interface IHandlerControl
	{
		DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem.IOSystem IOSystem
		{
			get;
			set;
		}
		void DrawGraphics(DrawEventArgs e, System.Drawing.Rectangle rcClient);
		void LanguageChanged(ResourceManager sender, Language value);
	}
}
