/*
 * Hosts a handler display whose drawing is done by a separate IHandlerControl object. The first
 * SetIOSystem call picks that object, CompactCbsII or CompactCbs, according to its flag. The same
 * call subscribes to language changes, loads the resources and passes the IO system on to the
 * object. Paint and language events are then forwarded to it.
 */
using System.ComponentModel;
using System.Drawing;

using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.TPU;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.Controller.IRC5.Controllable;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Paint
{
	public class TpuHandler : TpuControlBase
	{
		IHandlerControl _handlerControl;

		#region Properties

		private DRAVEVIO.Robotics.Paint.Resources.Resources _resources;

		/// <summary>
		/// First access loads the resources through Instance_LanguageChanged, which also notifies
		/// the handler object, so it needs a prior SetIOSystem.
		/// </summary>
		internal DRAVEVIO.Robotics.Paint.Resources.Resources Resources
		{
			get
			{
                if (_resources == null)
                    Instance_LanguageChanged(ResourceManager.Instance, ResourceManager.Instance.Language);
				return this._resources;
			}
		}

		#endregion Properties

		#region Methods

		DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem.IOSystem _ioSystem;
		/// <summary>
		/// The handler object is chosen only once; isCompactCbsII is ignored on later calls. It is
		/// created before Instance_LanguageChanged runs, because that method calls into it. A null
		/// ioSystem unsubscribes from language changes but is still passed to the handler object.
		/// </summary>
		public void SetIOSystem(DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem.IOSystem ioSystem, bool isCompactCbsII)
		{
			this._ioSystem = ioSystem;
			if (this._ioSystem == null)
				ResourceManager.Instance.LanguageChanged -= new Handler<ResourceManager, Language>(Instance_LanguageChanged);

			if (this._handlerControl == null)
			{
				if (isCompactCbsII)
				   this._handlerControl = new CompactCbsII(this);
				else
					this._handlerControl = new CompactCbs(this);
			}

			if (ioSystem != null)
			{
				ResourceManager.Instance.LanguageChanged += new Handler<ResourceManager, Language>(Instance_LanguageChanged);
                Instance_LanguageChanged(ResourceManager.Instance, ResourceManager.Instance.Language);
			}

			this._handlerControl.IOSystem = ioSystem;

			this.TpuInvalidate();
		}
	

		private void Instance_LanguageChanged(ResourceManager sender, Language value)
		{
			// Resources are reloaded for the current language before the handler object is told
			// about the change, so it can read the new strings.
			this._resources = sender.LoadResources("DRAVEVIO.Robotics.Paint.TPU.Controls.Paint");
			this._handlerControl.LanguageChanged(sender, value);
		}

		#endregion

		#region Drawing Methods
		protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
		{
			base.DoDrawGraphics(e, rcClient);
			// Nothing beyond the base drawing appears until SetIOSystem has created the handler
			// object.
			if (this._handlerControl != null)
				this._handlerControl.DrawGraphics(e, rcClient);
		}
		#endregion

		#region Initialization

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		IContainer components;
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Size = new System.Drawing.Size(169, 190);
			this.ResumeLayout(false);
		}
		#endregion

		public TpuHandler() : base()
		{
			InitializeComponent();
			m_bTpuCanFocus = false;
		
			DoubleBuffered = true;
		}
	}
}
