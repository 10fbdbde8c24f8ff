/*
 * Draws a job card. It is a rounded box with the header Text, a separator line, and up to two
 * icon-and-text rows for the program and the material. Assigning Program and calling SetMaterial
 * each turn their input into a display string and repaint. An empty string hides its row. Brushes
 * and string formats are created on demand, and the two icons are loaded once in the constructor.
 */
using System;
using System.Drawing;

using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.TPU;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Paint
{
	public class TpuJob : TpuControlBase
	{
		private Color m_Color;
		/// <summary>
		/// Static, so every instance shares one resource set. It is loaded on the first access to
		/// Resources.
		/// </summary>
		private static Resources.Resources m_Resources;
		private Controller.IRC5.Paint.Program m_Program;
		private Bitmap m_BmpProgram;
		private Bitmap m_BmpMaterial;
		protected string m_strText = String.Empty;
		protected string m_strProgram = String.Empty;
		protected string m_strMaterial = string.Empty;
		private Brush m_BrushColor;
		private StringFormat m_StringFormatHeader;
		private StringFormat m_StringFormatText;

		public TpuJob(): base()
		{
			InitializeComponent();

			base.Size = new System.Drawing.Size(126, 90);
			m_bTpuCanFocus = false;
			DoubleBuffered = true;

			this.Color = System.Drawing.Color.WhiteSmoke;

			FillBitmaps();
		}

		/// <summary>
		/// If loading fails, the exception is logged and the bitmap stays null. Drawing then shows
		/// the text rows without icons.
		/// </summary>
		void FillBitmaps()
		{
			try
			{
				m_BmpProgram = new Bitmap(ResourceFolder + "Program16.gif");
				m_BmpMaterial = new Bitmap(ResourceFolder + "Palette16.gif");
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		public Color Color
		{
			get { return m_Color; }
			set
			{
				m_Color = value;
				// The fill brush of the card follows Color. The constructor sets WhiteSmoke, so
				// BrushColor normally returns this brush.
				m_BrushColor = new SolidBrush(value);
			}
		}

		public static Resources.Resources Resources
		{
			get
			{
				if (m_Resources == null)
					m_Resources = ResourceManager.Instance.LoadResources("DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint");
				return m_Resources;
			}
		}

		public Controller.IRC5.Paint.Program Program
		{
			get { return m_Program; }
			set
			{
				try
				{
					m_Program = value;
					// m_Program_Changed runs even when value is null, which clears the program
					// row.
					m_Program_Changed(value);
				}
				catch (Exception ex)
				{
					Log.Exception(ex);
				}
			}
		}

		/// <summary>
		/// An Index from 1 to 10000 gets a number prefix, for example Index 12 named Door gives "12
		/// Door". An Index above 10000 shows only the name. A null program or an Index of 0 or less
		/// gives an empty string and hides the row. The repaint sits outside the try, so it also
		/// happens after a logged failure.
		/// </summary>
		private void m_Program_Changed(Controller.IRC5.Paint.Program sender)
		{
			try
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				if (sender != null)
				{
					if (sender.Index > 0 && sender.Index < 10001)
					{
						sb.Append(sender.Index.ToString()).Append(" ");
						sb.Append(sender.ToString());
					}
					else if (sender.Index > 10000)
					{
						sb.Append(sender.ToString());
					}
				}
				m_strProgram = sb.ToString();
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
			this.Invalidate();
		}

		/// <summary>
		/// A positive index adds a number prefix, so 3 and Red give "3 Red", while 0 gives just
		/// "Red". An index of 0 with an empty name hides the material row.
		/// </summary>
		public void SetMaterial(int materialIndex, string materialName)
		{
			try
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				if (materialIndex > 0)
				{
					sb.Append(materialIndex.ToString()).Append(" ");
				}
				sb.Append(materialName);
				m_strMaterial = sb.ToString();
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
			this.Invalidate();
		}

			
		/// <summary>
		/// Setting the header does not invalidate the control. A new header shows on the next
		/// repaint.
		/// </summary>
		public override string Text
		{
			get { return m_strText; }
			set
			{
				m_strText = value;
			}
		}

		public Brush BrushColor
		{
			get
			{
				if (m_BrushColor == null)
				{
					m_BrushColor = new SolidBrush(this.BackColor); 
				}
				return m_BrushColor; 
			}
		}

		/// <summary>
		/// Centred both ways for the header line. It is created on first use and then reused.
		/// </summary>
		StringFormat StringFormatHeader
		{
			get
			{
				if (m_StringFormatHeader == null)
				{
					m_StringFormatHeader = new StringFormat();
					m_StringFormatHeader.Alignment = StringAlignment.Center; 
					m_StringFormatHeader.LineAlignment = StringAlignment.Center; 
				}
				return m_StringFormatHeader;
			}
		}

		StringFormat StringFormatText
		{
			get
			{
				if (m_StringFormatText == null)
				{
					m_StringFormatText = new StringFormat(); 
					m_StringFormatText.Alignment = StringAlignment.Near;
					m_StringFormatText.LineAlignment = StringAlignment.Center; 
				}
				return m_StringFormatText;
			}
		}

		#region Drawing Methods
		protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
		{
			base.DoDrawGraphics (e, rcClient);  

			Graphics graphics=e.Graphics;  
			// The rectangle is shrunk by one pixel because the pen draws on Right and Bottom.
			// Without this, the right and bottom edges of the frame would fall outside the
			// control.
			rcClient.Width-=1;  
			rcClient.Height-=1;  

			PaintRoundedRectangle(graphics, rcClient, 8, this.BrushColor, GdiProxy.BlackPen); 			
    
			// Fixed layout from the top: header from 4 to 22, separator at 26, program row near 33
			// to 51, material row near 57 to 75. The 126x90 default size fits these offsets.
			Rectangle rcHeader=new Rectangle(rcClient.Left, rcClient.Top + 
				4, rcClient.Width, 18);  
			graphics.DrawString(Text, this.Font, GdiProxy.BlackBrush, rcHeader, this.StringFormatHeader);  

			//  Main line  
			graphics.DrawLine(GdiProxy.BlackPen, rcClient.Left + 10, rcClient.Top +
				26, rcClient.Right - 10, rcClient.Top +
				26);  
			//  Program 
			if (null != m_strProgram && m_strProgram.Length > 0)
			{
				if (m_BmpProgram != null)
				{
					// Icons are drawn at their natural pixel size, 10 pixels from the left edge.
					// The text starts at 30, leaving room for a 16-pixel icon.
					Rectangle rcIcon=new Rectangle(rcClient.Left + 10,
						rcClient.Top + 34, m_BmpProgram.Width, m_BmpProgram.Height); 
					graphics.DrawImage(m_BmpProgram, rcIcon, 0, 0, m_BmpProgram.Width, m_BmpProgram.Height,
						GraphicsUnit.Pixel, m_ImageAttributes); 
				}

				Rectangle rcProgram=new Rectangle(rcClient.Left + 30,
					rcClient.Top + 33, rcClient.Width - 30, 
					18);  
				graphics.DrawString(m_strProgram, this.Font, GdiProxy.BlackBrush, rcProgram, this.StringFormatText);  
			}
						
			if (null != m_strMaterial && m_strMaterial.Length > 0)
			{
				if (m_BmpMaterial != null)
				{
					Rectangle rcIcon=new Rectangle(rcClient.Left + 10,
						rcClient.Top + 58, m_BmpMaterial.Width, m_BmpMaterial.Height); 
					graphics.DrawImage(m_BmpMaterial, rcIcon, 0, 0, m_BmpMaterial.Width, m_BmpMaterial.Height,
						GraphicsUnit.Pixel, m_ImageAttributes); 
				}

				Rectangle rcProgram=new Rectangle(rcClient.Left + 30,
					rcClient.Top + 57, rcClient.Width - 30, 
					18);  
				graphics.DrawString(m_strMaterial, this.Font, GdiProxy.BlackBrush, rcProgram, this.StringFormatText);  
			}
		}

		/// <summary>
		/// Draws a rounded box in a fixed order. First the four corner circles of diameter 2*radius
		/// are filled and outlined. Then two overlapping rectangles fill a cross shape over the
		/// inner halves of those outlines, so only the outer quarter arcs stay visible. Last, the
		/// four straight edges are drawn. With radius 8 and a 125x89 rectangle, the fills are
		/// 109x89 starting at Left+8 and 125x73 starting at Top+8. Drawing the outlines after the
		/// fills would leave full circles visible.
		/// </summary>
		private void PaintRoundedRectangle(Graphics graphics, 
										   Rectangle rectangle, 
										   int radius, 
										   Brush brush, 
										   Pen pen)
		{
			int nDiameter = radius * 2;
			// highlight
			graphics.FillEllipse( brush, rectangle.Left, rectangle.Top, nDiameter, nDiameter);
			graphics.FillEllipse( brush, rectangle.Right - nDiameter, rectangle.Top, nDiameter, nDiameter);
			graphics.FillEllipse( brush, rectangle.Left, rectangle.Bottom - nDiameter, nDiameter, nDiameter);
			graphics.FillEllipse( brush, rectangle.Right - nDiameter, rectangle.Bottom - nDiameter , nDiameter, nDiameter);

			// frame
			graphics.DrawEllipse( pen, rectangle.Right - nDiameter, rectangle.Bottom - nDiameter , nDiameter, nDiameter);
			graphics.DrawEllipse( pen, rectangle.Left, rectangle.Bottom - nDiameter , nDiameter, nDiameter);
			graphics.DrawEllipse( pen, rectangle.Right - nDiameter, rectangle.Top, nDiameter, nDiameter);
			graphics.DrawEllipse( pen, rectangle.Left, rectangle.Top, nDiameter, nDiameter);

			// highlight rest of rectangle
			graphics.FillRectangle( brush, rectangle.Left + radius, rectangle.Top, rectangle.Width - nDiameter, rectangle.Height);
			graphics.FillRectangle( brush, rectangle.Left, rectangle.Top + radius, rectangle.Width, rectangle.Height - nDiameter);

			// rest of frame
			graphics.DrawLine( pen, rectangle.Left + radius, rectangle.Top, rectangle.Right - radius, rectangle.Top);
			graphics.DrawLine( pen, rectangle.Left + radius, rectangle.Bottom, rectangle.Right - radius, rectangle.Bottom); 
			graphics.DrawLine( pen, rectangle.Left , rectangle.Top + radius, rectangle.Left, rectangle.Bottom - radius);
			graphics.DrawLine( pen, rectangle.Right, rectangle.Top + radius, rectangle.Right , rectangle.Bottom - radius);
		}

		#endregion	//	Drawing Methods

		/// <summary>
		/// Sets only the control name. The size is set in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "TpuJob";
			this.ResumeLayout(false);

		}
	}
}
