using System.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Brushes and pens shared by the TPU controls.
	/// </summary>
	public static class GdiProxy
	{
		public static readonly Brush BlackBrush = new SolidBrush(Color.Black);
		public static readonly Brush WhiteBrush = new SolidBrush(Color.White);
		public static readonly Brush GreenBrush = new SolidBrush(Color.Green);
		public static readonly Pen BlackPen = new Pen(Color.Black);
		public static readonly Pen LightGrayPen = new Pen(Color.LightGray);
	}
}
