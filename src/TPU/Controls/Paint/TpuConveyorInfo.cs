/*
 * Shows the state of the paint controller's active conveyor as a one-line label, with the caption
 * on the left and the state on the right. Assigning PaintController first checks that the
 * controller lists the PIB conveyor-tracking option. It then detaches the handlers from the
 * previous conveyor signals, takes four signals from the new active conveyor and attaches one
 * shared change handler to each of them. Any signal change or language change runs
 * UpdateConveyorState. That method moves itself onto the GUI thread, rebuilds the value text and
 * repaints.
 */
using System;
using System.Drawing;

using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.TPU;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.Controller.IRC5.Controllable;
using DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem;
using DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Paint
{
	public class TpuConveyorInfo : TpuControlBase
	{
		/// <summary>
		/// The controller's option list must contain this name. If it does not, the PaintController
		/// setter returns before any state changes, so the previous controller and its handlers
		/// stay in place.
		/// </summary>
		private const string _OptionCnvifOnPIB = "Conveyor Tracking on PIB";
		
		/// <summary>
		/// Signals of the active conveyor, all null until a controller is assigned. Each non-null
		/// one is wired to Signal_ValueChanged, so a change on any of them recomputes the whole
		/// state.
		/// </summary>
		IOSignal m_ioC1Position = null;
		IOSignal m_ioC1Connected = null;
		IOSignal m_ioC1WaitWObj = null;
		IOSignal m_ioC1ObjectsInQ = null;

		/// <summary>
		/// Loaded on the first non-null controller and reused after that. While it is null,
		/// GetString catches the resulting exception and returns the id itself.
		/// </summary>
		private	Resources.Resources m_Resources;
		protected string m_Text;
		protected string m_Value;

		private Controller.IRC5.Paint.Controller m_PaintController;
		private StringFormat m_StringFormat; 
		private Brush m_Brush; 

		public override string Text
		{
			get { return m_Text; }
			set
			{
				m_Text = value;
				this.Invalidate();
			}
		}

		public Controller.IRC5.Paint.Controller PaintController
		{
			get { return m_PaintController; }
			set
			{
				if (value != m_PaintController)
				{
					// The return inside this try skips the assignment below, so an unsupported
					// controller is ignored completely. A null value passes the check and clears
					// the control.
					try
					{
						// Are we on a PIB controller that supports this?
						if (null != value &&
							false == Controller.IRC5.Controller.HasOption(value.RobotController.Options,
								_OptionCnvifOnPIB))
							return;

						// remove language handler
						ResourceManager.Instance.LanguageChanged -= new Handler<ResourceManager, Language>(Instance_LanguageChanged);

						// remove handlers from position signal
						if (null != this.m_ioC1Position)
							this.m_ioC1Position.ValueChanged -= new Handler<IOSignal,double>(Signal_ValueChanged);

						// remove handlers from objects in queue signal
						if (null != this.m_ioC1ObjectsInQ)
							this.m_ioC1ObjectsInQ.ValueChanged -= new Handler<IOSignal,double>(Signal_ValueChanged);

						// remove handlers from connected signal
						if (null != this.m_ioC1Connected)
							this.m_ioC1Connected.ValueChanged -= new Handler<IOSignal,double>(Signal_ValueChanged);

						// remove handlers from wait work object signal
						if (null != this.m_ioC1WaitWObj)
							this.m_ioC1WaitWObj.ValueChanged -= new Handler<IOSignal,double>(Signal_ValueChanged);
					}
					catch (Exception ex)
					{
						Log.Exception(ex);
					}

					// use new controller
					m_PaintController = value;

					// m_Value is not recomputed here. It keeps its previous text until the first
					// signal change or language change calls UpdateConveyorState.
					if (null != m_PaintController)
					{
						if (null == m_Resources)
						{
							// load resources
							m_Resources = ResourceManager.Instance.LoadResources(this);
							ResourceManager.Instance.LanguageChanged += new Handler<ResourceManager, Language>(Instance_LanguageChanged);
						}

						try
						{
							// connect to signals from new controller
							this.m_ioC1Position = PaintController.ActiveConveyor.Position;
							this.m_ioC1ObjectsInQ = PaintController.ActiveConveyor.ObjectsInQ;
							this.m_ioC1Connected = PaintController.ActiveConveyor.Connected;
							this.m_ioC1WaitWObj = PaintController.ActiveConveyor.WaitWObj;
						}
						catch (Exception ex)
						{
							Log.Exception(ex);
						}

						try
						{
							// add new handlers to the signals
							if (null != this.m_ioC1Position)
								this.m_ioC1Position.ValueChanged += new Handler<IOSignal,double>(Signal_ValueChanged);
							if (null != this.m_ioC1ObjectsInQ)
								this.m_ioC1ObjectsInQ.ValueChanged += new Handler<IOSignal,double>(Signal_ValueChanged);
							if (null != this.m_ioC1Connected)
								this.m_ioC1Connected.ValueChanged += new Handler<IOSignal,double>(Signal_ValueChanged);
							if (null != this.m_ioC1WaitWObj)
								this.m_ioC1WaitWObj.ValueChanged += new Handler<IOSignal,double>(Signal_ValueChanged);

							// update the text
							if (null != this.m_ioC1Position && null != this.m_ioC1Connected && null != this.m_ioC1WaitWObj)
								this.m_Text = GetString("Conveyor");
							else
								this.m_Text = String.Empty;
						}
						catch (Exception ex)
						{
							Log.Exception(ex);
						}
					}
					else
					{
						// Handlers were already removed above. The signal fields still hold the
						// old references, but no events reach this control anymore.
						try
						{
							this.m_Value = String.Empty;
							this.m_Text = String.Empty;
						}
						catch (Exception ex)
						{
							Log.Exception(ex);
						}
					}

					// redraw the control
					this.Invalidate();
				}
			}
		}

		private void Instance_LanguageChanged(ResourceManager sender, Language value)
		{
			UpdateConveyorState();
		}

		/// <summary>
		/// Connected or ObjectsInQ being non-zero takes priority and shows the position formatted
		/// with three decimals; otherwise a non-zero WaitWObj shows Waiting; otherwise Idle. For
		/// example, Connected 0, ObjectsInQ 0 and WaitWObj 1 gives Waiting. If the position signal
		/// is null in the first case, the exception is logged and m_Value keeps its old text.
		/// </summary>
		private void UpdateConveyorState()
		{
			try
			{
				// make sure we are in the GUI thread
				if (this.InvokeRequired)
				{
                    // Signal events may arrive on another thread. The call is posted to the GUI
                    // thread and this pass returns, so m_Value is only written on the GUI thread.
                    BeginInvoke(new Handler(UpdateConveyorState));
					return;
				}

				// set the state based on the Connected, ObjectsInQ and WaitWObj values
				if ((null != this.m_ioC1Connected && 0.0 != this.m_ioC1Connected.Value) || 
					(null != this.m_ioC1ObjectsInQ && 0.0 != this.m_ioC1ObjectsInQ.Value))
					m_Value = String.Format(GetString("Position"),
						DRAVEVIO.Robotics.Paint.Convert.Convert.ToString(this.m_ioC1Position.Value, 3, "F03"));
				else if (null != this.m_ioC1WaitWObj && 0.0 != this.m_ioC1WaitWObj.Value)
					m_Value = GetString("Waiting");
				else
					m_Value = GetString("Idle");
			
				// redraw the control if it is visible
				if (this.Visible)
					this.Invalidate();
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// On any failure, including resources not loaded yet, the id key is returned, so the key
		/// is displayed instead of an empty string.
		/// </summary>
		private string GetString(string id)
		{
			try
			{
				return m_Resources.GetString(id);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
			return id;
		}

		#region "Event Handlers"

		private void Signal_ValueChanged(IOSignal sender, double value)
		{
			UpdateConveyorState();
		}

		#endregion	//	Event Handlers

		#region "Public Members"

		/// <summary>
		/// Not focusable and transparent by default, so DoDrawGraphics skips the background fill
		/// unless Transparent is cleared.
		/// </summary>
		public TpuConveyorInfo() : base()
		{
			m_bTpuCanFocus = false;
			m_Text = "";

			this.Name = "TpuConveyorInfo";
			this.Size = new System.Drawing.Size(150, 24);
			this.Transparent = true;

			m_StringFormat = new StringFormat();
			m_StringFormat.Alignment = StringAlignment.Near;
			m_StringFormat.LineAlignment = StringAlignment.Center;
		}
		#endregion	//	Public Members

		#region	"Drawing Methods"

		/// <summary>
		/// Both strings are drawn into the same rectangle and vertically centred. The shared
		/// StringFormat is set to Near for the caption and to Far for the value, so the alignment
		/// must be set again before each DrawString. The background brush is created from BackColor
		/// once and cached, so later BackColor changes do not reach it.
		/// </summary>
		protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
		{
			base.DoDrawGraphics(e, rcClient);

			Graphics graphics=e.Graphics;

			if (false == this.Transparent)
			{
				if (null == m_Brush)
				{
					m_Brush = new SolidBrush(this.BackColor); 
				}

				graphics.FillRectangle(m_Brush, rcClient); 
			}

			m_StringFormat.Alignment = StringAlignment.Near; 
			graphics.DrawString(Text, this.Font, GdiProxy.BlackBrush, rcClient, m_StringFormat);  

			m_StringFormat.Alignment = StringAlignment.Far; 
			graphics.DrawString(m_Value, this.Font, GdiProxy.BlackBrush, rcClient, m_StringFormat);  
		}

		#endregion	//	Drawing Methods


    }
}
