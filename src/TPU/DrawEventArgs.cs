/*
 * Carries the Graphics that TpuControlBase.OnPaint hands to DoDrawGraphics overrides.
 */
using System;
using System.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU
{
	public class DrawEventArgs : EventArgs
	{
		private Graphics m_Graphics;

		public DrawEventArgs(Graphics graphics)
		{
			m_Graphics = graphics;
		}

		public Graphics Graphics
		{
			get { return m_Graphics; }
		}
	}
}
