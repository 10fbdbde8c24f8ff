using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Base of the TPU controls: paints through DoDrawGraphics.
	/// </summary>
	public class TpuControlBase : Control
	{
		protected bool m_bTpuCanFocus = true;
		protected ImageAttributes m_ImageAttributes = new ImageAttributes();
		private bool m_bTransparent;

		#region "Public Members"

		public TpuControlBase() : base()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Lets the parent's back color show through instead of the own one.
		/// </summary>
		public bool Transparent
		{
			get { return m_bTransparent; }
			set
			{
				m_bTransparent = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Redraws the control; may be called from any thread.
		/// </summary>
		public void TpuInvalidate()
		{
			try
			{
				// make sure we are in the GUI thread
				if (this.InvokeRequired)
				{
					BeginInvoke(new Handler(TpuInvalidate));
					return;
				}
				this.Invalidate();
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		#endregion	//	Public Members

		/// <summary>
		/// The folder Resources beside this library, ending in a separator.
		/// </summary>
		protected static string ResourceFolder
		{
			get
			{
				return Path.Combine(Path.GetDirectoryName(new Uri(typeof(TpuControlBase).Assembly.CodeBase).LocalPath),
					"Resources") + Path.DirectorySeparatorChar;
			}
		}

		#region	"Drawing Methods"

		protected virtual void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
		{
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (m_bTransparent && null != this.Parent)
				e.Graphics.Clear(this.Parent.BackColor);
			else
				base.OnPaintBackground(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			try
			{
				DoDrawGraphics(new DrawEventArgs(e.Graphics), this.ClientRectangle);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		#endregion	//	Drawing Methods

		protected override void OnCreateControl()
		{
			SetStyle(ControlStyles.Selectable, m_bTpuCanFocus);
			this.TabStop = m_bTpuCanFocus;
			base.OnCreateControl();
		}
	}
}
