/*
 * Draws a compact handler panel from controller IO signals: a tower, a rod whose length follows a
 * vertical axis position, an arm with right and left grippers and cartridges, text readouts and
 * status bullets. Assigning IOSystem looks up twelve named signals and subscribes
 * IOSignal_ValueChanged to each one found. Any change asks the TpuHandler to invalidate, and the
 * repaint enters DrawGraphics, which calls DrawHandler and then DrawIOSignals. Those read the
 * signals through the boolean and double properties, which fall back to false or 0.0 when a signal
 * is missing. Bitmaps load lazily from embedded resources and are cached, and display texts stay
 * null until LanguageChanged fills them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem;
using DRAVEVIO.Robotics.Paint.Resources;
using Log = DRAVEVIO.Robotics.Paint.Logging.Log;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Paint
{
    /// <summary>
    /// Keeps no picture state of its own beyond cached signal references and bitmaps; every drawn
    /// value is read from the signals at paint time.
    /// </summary>
    public class CompactCbsII : TpuControlBase, IHandlerControl
    {
        /// <summary>
        /// Center centers text on both axes and is used for the gripper labels; Near aligns text to
        /// the near edge while centering it vertically and is used for the readouts and bullet
        /// labels.
        /// </summary>
        private StringFormat _stringFormatCenter;
        private StringFormat _stringFormatNear;
        /// <summary>
        /// Display texts, null until LanguageChanged assigns them either from resources or from the
        /// key strings used as defaults.
        /// </summary>
        private string _rightGripperText;
        private string _leftGripperText;
        private string _angleBrakeText;
        private string _verticalBrakeText;
        private string _axisEnabledText;
        private string _h1AngleAxisActPosText;
        private string _h1AngleAxisActPosUnitText;
        private string _h1VertAxisActPosText;
        private string _h1VertAxisActPosUnitText;
        
        /// <summary>
        /// Bitmap caches filled on first access by the matching properties; null means not loaded
        /// yet.
        /// </summary>
        private Bitmap _bmpArm;
        private Bitmap _bmpGripperClosed;
        private Bitmap _bmpGripperOpen;
        private Bitmap _bmpCartridge;
        private Bitmap _bmpTower;
        private Bitmap _bmpRod;
        private Bitmap _bmpOn;
        private Bitmap _bmpOff;
        private Bitmap _bmpError;

        /// <summary>
        /// Signals resolved by name when IOSystem is set; a field stays null when the system yields
        /// no such signal, and every getter treats null as not set or zero.
        /// </summary>
        private IOSignal _ioSignalH1AngleAxisActPos;
        private IOSignal _ioSignalH1VertAxisActPos;
        private IOSignal _ioSignalH1AngleAxisBrake;
        private IOSignal _ioSignalH1VertAxisBrake;
        private IOSignal _ioSignalH1AngleAxisEn;
        private IOSignal _ioSignalH1VertAxisEn;
        private IOSignal _ioSignalOpenGripRightS;
        private IOSignal _ioSignalClsGripRightS;
        private IOSignal _ioSignalCartRightS;
        private IOSignal _ioSignalOpenGripLeftS;
        private IOSignal _ioSignalClsGripLeftS;
        private IOSignal _ioSignalCartLeftS;

        public IOSystem _ioSystem;
        /// <summary>
        /// Receives TpuInvalidate on every signal change and supplies the localized resources.
        /// </summary>
        private TpuHandler _tpuHandler;
        private IContainer components;

        public CompactCbsII(TpuHandler tpuHandler)
        {
            // Creates the components container that Dispose releases.
            InitializeComponent();

            _tpuHandler = tpuHandler;

            m_bTpuCanFocus = false;

            DoubleBuffered = true;

            // StringFormats
            _stringFormatCenter = new StringFormat();
            _stringFormatCenter.LineAlignment = StringAlignment.Center;
            _stringFormatCenter.Alignment = StringAlignment.Center;
            _stringFormatNear = new StringFormat();
            _stringFormatNear.LineAlignment = StringAlignment.Center;
            _stringFormatNear.Alignment = StringAlignment.Near;
        }

        /// <summary>
        /// Texts are read from the handler's resources rather than from sender, while the font is
        /// taken from sender.
        /// </summary>
        public void LanguageChanged(ResourceManager sender, Language value)
        {
            // When the handler has no resources, each text falls back to its resource key and the
            // font is left unchanged.
            if (_tpuHandler.Resources != null) {
                _rightGripperText = _tpuHandler.Resources.GetString("Right");
                _leftGripperText = _tpuHandler.Resources.GetString("Left");
                _angleBrakeText = _tpuHandler.Resources.GetString("AngleBrake");
                _verticalBrakeText = _tpuHandler.Resources.GetString("VerticalBrake");
                _axisEnabledText = _tpuHandler.Resources.GetString("ServoEnabled");
                _h1AngleAxisActPosText = _tpuHandler.Resources.GetString("Angle");
                _h1AngleAxisActPosUnitText = _tpuHandler.Resources.GetString("AngleUnit");
                _h1VertAxisActPosText = _tpuHandler.Resources.GetString("Vertical");
                _h1VertAxisActPosUnitText = _tpuHandler.Resources.GetString("VerticalUnit");

                Font = sender.Font;
            }
            else {
                // defaults
                _rightGripperText = "Right";
                _leftGripperText = "Left";
                _angleBrakeText = "AngleBrake";
                _verticalBrakeText = "VerticalBrake";
                _axisEnabledText = "ServoEnabled";
                _h1AngleAxisActPosText = "Angle";
                _h1AngleAxisActPosUnitText = "AngleUnit";
                _h1VertAxisActPosText = "Vertical";
                _h1VertAxisActPosUnitText = "VerticalUnit";

                // Logged as information only; drawing continues with the fallback texts.
                Log.Msg(Log.Severity.INFORMATION, GetType() + "::Instance_LanguageChanged(...): no resources found");
            }
        }

        /// <summary>
        /// Builds the manifest name as namespace.subfolder.filename, so Tower becomes
        /// DRAVEVIO.Robotics.Paint.TPU.Controls.Paint.Resources.Tower.gif. GetType() gives the
        /// runtime type's namespace, so a derived class in another namespace would look up
        /// different names in this assembly.
        /// </summary>
        private Bitmap CreateBitmapFromManifestResourceStream(string subfolder, string filename)
        {
            return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(String.Format("{0}.{1}.{2}", GetType().Namespace, subfolder, filename)));
        }

        /// <summary>
        /// Loaded on first read and reused afterwards; if loading throws, the field stays null and
        /// the next read retries. Reads inside this class all happen within a draw method's try
        /// block, which logs the failure.
        /// </summary>
        public Bitmap Arm
        {
            get
            {
                if (_bmpArm == null) {
                    _bmpArm = CreateBitmapFromManifestResourceStream("Resources", "ArmCbsII.gif");
                }
                return _bmpArm;
            }
        }

        /// <summary>
        /// Cached like Arm; its height places the cartridge so it starts five pixels above the
        /// closed gripper's lower edge.
        /// </summary>
        public Bitmap GripperClosed 
        {
            get
            {
                if (_bmpGripperClosed == null)
                {
                    _bmpGripperClosed = CreateBitmapFromManifestResourceStream("Resources", "GripperClosed.gif");
                }
                return _bmpGripperClosed;
            }
        }

        /// <summary>
        /// Cached like Arm; its width also sets the width of both gripper label boxes.
        /// </summary>
        public Bitmap GripperOpen
        {
            get
            {
                if (_bmpGripperOpen == null)
                {
                    _bmpGripperOpen = CreateBitmapFromManifestResourceStream("Resources", "GripperOpen.gif");
                }
                return _bmpGripperOpen;
            }
        }

        /// <summary>
        /// Cached like Arm; drawn only when a cartridge is sensed while the closed signal is off.
        /// </summary>
        public Bitmap Cartridge
        {
            get
            {
                if (_bmpCartridge == null)
                {
                    _bmpCartridge = CreateBitmapFromManifestResourceStream("Resources", "Cartridge.gif");
                }
                return _bmpCartridge;
            }
        }

        /// <summary>
        /// Cached like Arm; its size anchors the tower to the client bottom and fixes the rod's
        /// horizontal center.
        /// </summary>
        public Bitmap Tower
        {
            get
            {
                if (_bmpTower == null)
                {
                    _bmpTower = CreateBitmapFromManifestResourceStream("Resources", "Tower.gif");
                }
                return _bmpTower;
            }
        }

        public Bitmap Rod
        {
            get
            {
                if (_bmpRod == null)
                {
                    _bmpRod = CreateBitmapFromManifestResourceStream("Resources", "Rod.gif");
                }
                return _bmpRod;
            }
        }

        /// <summary>
        /// On, Off and Error are cached like Arm and chosen by DrawBullet from the state of its two
        /// signals.
        /// </summary>
        public Bitmap On
        {
            get
            {
                if (_bmpOn == null)
                {
                    _bmpOn = CreateBitmapFromManifestResourceStream("Resources", "BulletGlassGreen16.gif");
                }
                return _bmpOn;
            }
        }

        public Bitmap Off
        {
            get
            {
                if (_bmpOff == null)
                {
                    _bmpOff = CreateBitmapFromManifestResourceStream("Resources", "BulletGlassGrey16.gif");
                }
                return _bmpOff;
            }
        }

        public Bitmap Error
        {
            get
            {
                if (_bmpError == null)
                {
                    _bmpError = CreateBitmapFromManifestResourceStream("Resources", "BulletBallGrey16.gif");
                }
                return _bmpError;
            }
        }

        /// <summary>
        /// Setting rebinds the control: handlers come off the previous system's signals, then each
        /// named signal is looked up in the new system and subscribed.
        /// </summary>
        public IOSystem IOSystem
        {
            get
            {
                return _ioSystem;
            }
            set
            {
                // Because unsubscribing comes before the new lookup, assigning the same system
                // again leaves a single handler on each signal rather than stacking them.
                if (_ioSystem != null)
                {
                    if (_ioSignalH1AngleAxisActPos != null) _ioSignalH1AngleAxisActPos.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalH1VertAxisActPos != null) _ioSignalH1VertAxisActPos.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalH1AngleAxisBrake != null) _ioSignalH1AngleAxisBrake.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalH1VertAxisBrake != null) _ioSignalH1VertAxisBrake.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalH1AngleAxisEn != null) _ioSignalH1AngleAxisEn.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalH1VertAxisEn != null) _ioSignalH1VertAxisEn.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalOpenGripRightS != null) _ioSignalOpenGripRightS.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalClsGripRightS != null) _ioSignalClsGripRightS.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalCartRightS != null) _ioSignalCartRightS.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalOpenGripLeftS != null) _ioSignalOpenGripLeftS.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalClsGripLeftS != null) _ioSignalClsGripLeftS.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalCartLeftS != null) _ioSignalCartLeftS.ValueChanged -= IOSignal_ValueChanged;
                }

                _ioSystem = value;

                // Update members
                if (value != null)
                {
                    // Signal names are fixed; when GetSignal yields null, no handler is attached
                    // and the matching property reads false or 0.0.
                    _ioSignalH1AngleAxisActPos = _ioSystem.GetSignal("H1AngleAxisActPos");
                    if (_ioSignalH1AngleAxisActPos != null) _ioSignalH1AngleAxisActPos.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalH1VertAxisActPos = _ioSystem.GetSignal("H1VertAxisActPos");
                    if (_ioSignalH1VertAxisActPos != null) _ioSignalH1VertAxisActPos.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalH1AngleAxisBrake = _ioSystem.GetSignal("H1AngleAxisBrake");
                    if (_ioSignalH1AngleAxisBrake != null) _ioSignalH1AngleAxisBrake.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalH1VertAxisBrake = _ioSystem.GetSignal("H1VertAxisBrake");
                    if (_ioSignalH1VertAxisBrake != null) _ioSignalH1VertAxisBrake.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalH1AngleAxisEn = _ioSystem.GetSignal("H1AngleAxisEn");
                    if (_ioSignalH1AngleAxisEn != null) _ioSignalH1AngleAxisEn.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalH1VertAxisEn = _ioSystem.GetSignal("H1VertAxisEn");
                    if (_ioSignalH1VertAxisEn != null) _ioSignalH1VertAxisEn.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalOpenGripRightS = _ioSystem.GetSignal("H1OpenGripRightS");
                    if (_ioSignalOpenGripRightS != null) _ioSignalOpenGripRightS.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalClsGripRightS = _ioSystem.GetSignal("H1ClsGripRightS");
                    if (_ioSignalClsGripRightS != null) _ioSignalClsGripRightS.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalCartRightS = _ioSystem.GetSignal("H1CartRightS");
                    if (_ioSignalCartRightS != null) _ioSignalCartRightS.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalOpenGripLeftS = _ioSystem.GetSignal("H1OpenGripLeftS");
                    if (_ioSignalOpenGripLeftS != null) _ioSignalOpenGripLeftS.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalClsGripLeftS = _ioSystem.GetSignal("H1ClsGripLeftS");
                    if (_ioSignalClsGripLeftS != null) _ioSignalClsGripLeftS.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalCartLeftS = _ioSystem.GetSignal("H1CartLeftS");
                    if (_ioSignalCartLeftS != null) _ioSignalCartLeftS.ValueChanged += IOSignal_ValueChanged;
                }
            }
        }

        /// <summary>
        /// Painting entry point: base drawing first, then the handler picture and the readouts on
        /// top of it.
        /// </summary>
        public void DrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            try
            {
                DoDrawGraphics(e, rcClient);                
                Graphics g = e.Graphics;
                // Shrinking the local copy by one pixel makes Right and Bottom address the last
                // pixel column and row instead of one past them; Rectangle is a value type, so the
                // caller's rectangle is unchanged.
                rcClient.Width -= 1;
                rcClient.Height -= 1;

                // Without a Graphics only the base drawing happens.
                if (g != null)
                {
                    DrawHandler(g, rcClient);
                    DrawIOSignals(g, rcClient);
                }
            }
            catch(Exception ex)
            {
                // Exceptions are logged and swallowed so a failed paint does not leave this
                // method.
                Log.Exception(ex);
            }
        }

        public void DrawHandler(Graphics graphics, Rectangle rcClient)
        {
            try
            {
                // All x positions derive from xOffs = 110, which is the tower's right edge; the
                // tower sits flush on the client bottom.
                Rectangle dstRect;

                // hard coding offsets in screen layout
                int xOffs = 110;

                // draw tower
                dstRect = new Rectangle(
                xOffs - Tower.Width,
                rcClient.Bottom - Tower.Height,
                Tower.Width, Tower.Height);

                graphics.DrawImage(Tower, dstRect, 0, 0, Tower.Width, Tower.Height, GraphicsUnit.Pixel, m_ImageAttributes);

                // hard coding position of axis
                int yOffs = 50;

                // CalibrationConstant 
                double H1VertAxisActPosAtTop = 10;
                double H1VertAxisActPosAtBottom = 105;
                // Maps an axis position in 0..500 linearly onto yOffs from 105 down to 10, with
                // slope (105 - 10) / 500 = 0.19. Position 0 gives 105, 500 gives -95 + 105 = 10,
                // and 250 gives (int)(-47.5) = -47, so 58. Values outside 0..500 extrapolate
                // without clamping.
                double CalibConstH1VertAxisActPos = (H1VertAxisActPosAtBottom - H1VertAxisActPosAtTop) / (500.0 - 000.0);
                
                // modulate bottom end to new position yOffs
                yOffs = (int)(-H1VertAxisActPos * CalibConstH1VertAxisActPos) + (int)H1VertAxisActPosAtBottom;

                // The rod rectangle always ends at the tower top and is centered over the tower; a
                // larger yOffs moves its top down and shortens it by that amount, and DrawImage
                // scales the full rod bitmap into it, squashing it vertically.
                dstRect = new Rectangle(
                    xOffs - (Tower.Width / 2 + Rod.Width / 2),
                    rcClient.Bottom - Tower.Height - Rod.Height + yOffs,
                    Rod.Width, Rod.Height - yOffs);
                
                graphics.DrawImage(Rod, dstRect, 0, 0, Rod.Width, Rod.Height, GraphicsUnit.Pixel, m_ImageAttributes);

                // draw arm
                dstRect = new Rectangle(
                    xOffs - 14 - Arm.Width,
                    rcClient.Top + yOffs + 2,
                    Arm.Width, Arm.Height);

                // The arm top is measured from the client top plus yOffs + 2, so a higher axis
                // position (smaller yOffs) raises the arm, whereas the rod is measured from the
                // client bottom.
                graphics.DrawImage(Arm, dstRect, 0, 0, Arm.Width, Arm.Height, GraphicsUnit.Pixel, m_ImageAttributes);

                // draw grippers opened/closed
                dstRect = new Rectangle(
                    xOffs - 14 - Arm.Width,
                    rcClient.Top + yOffs + 4,
                    GripperOpen.Width, 10);

                // Labels are 10 pixels high and centered in boxes as wide as the open gripper; the
                // right label starts at xOffs - 14 - Arm.Width and the left one 24 pixels further
                // right.
                graphics.DrawString(_rightGripperText, Font, GdiProxy.BlackBrush, dstRect, _stringFormatCenter);

                dstRect = new Rectangle(
                    xOffs + 10 - Arm.Width,
                    rcClient.Top + yOffs + 4,
                    GripperOpen.Width, 10);

                graphics.DrawString(_leftGripperText, Font, GdiProxy.BlackBrush, dstRect, _stringFormatCenter);

                // Grippers start 15 pixels below yOffs, under the label row.
                yOffs += 15;

                // P24
                if (OpenGripRightS)
                {
                    // The open signal takes precedence: when it is set, the closed and cartridge
                    // signals are ignored for this side.
                    dstRect = new Rectangle(
                        xOffs - 15 - Arm.Width,
                        rcClient.Top + yOffs,
                        GripperOpen.Width, GripperOpen.Height);

                    graphics.DrawImage(GripperOpen, dstRect, 0, 0, GripperOpen.Width, GripperOpen.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                }
                    // P24 or P25
                else if (ClsGripRightS || CartRightS)
                {
                    // The cartridge is drawn only when sensed while the closed signal is off, and
                    // before the closed gripper so the gripper overlays it; with none of the three
                    // signals set, nothing is drawn for this side.
                    if (!ClsGripRightS && CartRightS)
                    {
                        dstRect = new Rectangle(
                            xOffs - 15 - Arm.Width,
                            rcClient.Top + yOffs + (GripperClosed.Height - 5),
                            Cartridge.Width, Cartridge.Height);
                        
                        graphics.DrawImage(Cartridge, dstRect, 0, 0, Cartridge.Width, Cartridge.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                    }

                    dstRect = new Rectangle(
                        xOffs - 15 - Arm.Width,
                        rcClient.Top + yOffs,
                        GripperClosed.Width, GripperClosed.Height);
                    
                    graphics.DrawImage(GripperClosed, dstRect, 0, 0, GripperClosed.Width, GripperClosed.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                }

                // P23
                if (OpenGripLeftS)
                {
                    // The left side repeats the right-side rules with its own signals, 26 pixels
                    // further right (xOffs + 11 versus xOffs - 15).
                    dstRect = new Rectangle(
                        xOffs + 11 - Arm.Width,
                        rcClient.Top + yOffs,
                        GripperOpen.Width, GripperOpen.Height);
                    
                    graphics.DrawImage(GripperOpen, dstRect, 0, 0, GripperOpen.Width, GripperOpen.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                }
                    // P23 or P25
                else if (ClsGripLeftS || CartLeftS)
                {
                    if (!ClsGripLeftS && CartLeftS)
                    {
                        dstRect = new Rectangle(
                            xOffs + 11 - Arm.Width,
                            rcClient.Top + yOffs + (GripperClosed.Height - 5),
                            Cartridge.Width, Cartridge.Height);
                        
                        graphics.DrawImage(Cartridge, dstRect, 0, 0, Cartridge.Width, Cartridge.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                    }

                    dstRect = new Rectangle(
                        xOffs + 11 - Arm.Width,
                        rcClient.Top + yOffs,
                        GripperClosed.Width, GripperClosed.Height);
                    
                    graphics.DrawImage(GripperClosed, dstRect, 0, 0, GripperClosed.Width, GripperClosed.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                }
            }
            catch (Exception ex) {
                // Logged here, so a failure in the handler picture still lets DrawGraphics go on
                // to DrawIOSignals.
                Log.Exception(ex);
            }
        }

        /// <summary>
        /// Places two text rows and three bullets at fixed pixel positions; rcClient plays no part
        /// in the placement.
        /// </summary>
        public void DrawIOSignals(Graphics graphics, Rectangle rcClient)
        {
            try
            {
                Rectangle dstRect;

                // Labels sit in a 70 by 20 box at x = 130, values in the next box at x = 200; the
                // rows are 20 pixels apart.
                dstRect = new Rectangle(
                    130, 
                    20, 
                    70, 20);

                graphics.DrawString(_h1AngleAxisActPosText, this.Font, GdiProxy.BlackBrush, dstRect, _stringFormatNear);

                dstRect = new Rectangle(
                    200, 
                    20, 
                    70, 20);

                // F01 formats with one decimal, so 12.34 shows as 12.3 followed by the unit text;
                // a missing signal shows 0.0.
                graphics.DrawString(
                    String.Format("{0} {1}", H1AngleAxisActPos.ToString("F01"), _h1AngleAxisActPosUnitText),
                    this.Font, GdiProxy.BlackBrush, dstRect, _stringFormatNear);

                dstRect = new Rectangle(
                    130, 
                    40, 
                    70, 20);

                graphics.DrawString(_h1VertAxisActPosText, this.Font, GdiProxy.BlackBrush, dstRect, _stringFormatNear);

                dstRect = new Rectangle(
                    200, 
                    40, 
                    70, 20);

                // F00 drops the decimals, so 87.2 shows as 87.
                graphics.DrawString(
                    String.Format("{0} {1}", H1VertAxisActPos.ToString("F00"), _h1VertAxisActPosUnitText),
                    this.Font, GdiProxy.BlackBrush, dstRect, _stringFormatNear);

                // Passing the same signal twice makes the bullet depend on that one signal: on
                // when it is nonzero, off when zero, error when it is missing.
                DrawBullet(graphics, 130, 80, _ioSignalH1AngleAxisBrake, _ioSignalH1AngleAxisBrake, _angleBrakeText);
                DrawBullet(graphics, 130, 100, _ioSignalH1VertAxisBrake, _ioSignalH1VertAxisBrake, _verticalBrakeText);
                // The enabled bullet is on only when both the angle and the vertical enable
                // signals are nonzero, the same rule as H1AxisEnabled.
                DrawBullet(graphics, 130, 120, _ioSignalH1AngleAxisEn, _ioSignalH1VertAxisEn, _axisEnabledText);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        /// <summary>
        /// Shows the error bitmap when either signal is missing; otherwise on only when both values
        /// are nonzero, off in every other case, with the text 20 pixels to the right.
        /// </summary>
        private void DrawBullet(Graphics graphics, int x, int y, IOSignal ioSignal1, IOSignal ioSignal2, string text)
        {
            try
            {
                Rectangle dstRect;

                if (ioSignal1 != null && ioSignal2 != null)
                {
                    if (ioSignal1.Value != 0.0 && ioSignal2.Value != 0.0)
                    {
                        // draw on
                        dstRect = new Rectangle(x, y, On.Width, On.Height);
                        graphics.DrawImage(On, dstRect, 0, 0, On.Width, On.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                    }
                    else
                    {
                        // draw off
                        dstRect = new Rectangle(x, y, Off.Width, Off.Height);
                        graphics.DrawImage(Off, dstRect, 0, 0, Off.Width, Off.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                    }
                }
                else
                {
                    // draw error
                    dstRect = new Rectangle(x, y, Error.Width, Error.Height);
                    graphics.DrawImage(Error, dstRect, 0, 0, Error.Width, Error.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                }

                SizeF size = graphics.MeasureString(text, Font);

                // The text box comes from MeasureString with width and height rounded to the
                // nearest whole pixel, so 52.6 by 13.4 becomes 53 by 13.
                dstRect = new Rectangle(x + 20, y, System.Convert.ToInt32(size.Width), System.Convert.ToInt32(size.Height));
                graphics.DrawString(text, Font, GdiProxy.BlackBrush, dstRect, _stringFormatNear);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }
        
        /// <summary>
        /// Shared by every subscribed signal; sender and value are ignored and the whole control is
        /// invalidated, so the next paint rereads all signals.
        /// </summary>
        private void IOSignal_ValueChanged(IOSignal sender, double value)
        {
            _tpuHandler.TpuInvalidate();
        }

        /// <summary>
        /// True only when both enable signals exist and are nonzero; a missing signal yields false.
        /// </summary>
        public bool H1AxisEnabled
        {
            get
            {
                return (_ioSignalH1AngleAxisEn != null && 
                        _ioSignalH1VertAxisEn != null &&
                       (_ioSignalH1AngleAxisEn.Value != 0.0 && 
                        _ioSignalH1VertAxisEn.Value != 0.0));
            }
        }

        /// <summary>
        /// This getter and the ones below treat any nonzero value as set and a missing signal as
        /// not set.
        /// </summary>
        public bool OpenGripRightS
        {
            get
            {
                return (_ioSignalOpenGripRightS != null && (_ioSignalOpenGripRightS.Value != 0.0));
            }
        }
        
        public bool ClsGripRightS
        {
            get
            {
                return (_ioSignalClsGripRightS != null && (_ioSignalClsGripRightS.Value != 0.0));
            }
        }
        
        public bool CartRightS
        {
            get
            {
                return (_ioSignalCartRightS != null && (_ioSignalCartRightS.Value != 0.0));
            }
        }
        
        public bool OpenGripLeftS
        {
            get
            {
                return (_ioSignalOpenGripLeftS != null && (_ioSignalOpenGripLeftS.Value != 0.0));
            }
        }
        
        public bool ClsGripLeftS
        {
            get
            {
                return (_ioSignalClsGripLeftS != null && (_ioSignalClsGripLeftS.Value != 0.0));
            }
        }
        
        public bool CartLeftS
        {
            get
            {
                return (_ioSignalCartLeftS != null && (_ioSignalCartLeftS.Value != 0.0));
            }
        }

        public bool H1AngleAxisBrake
        {
            get
            {
                return (_ioSignalH1AngleAxisBrake != null && (_ioSignalH1AngleAxisBrake.Value != 0.0));
            }
        }
        
        public bool H1VertAxisBrake
        {
            get
            {
                return (_ioSignalH1VertAxisBrake != null && (_ioSignalH1VertAxisBrake.Value != 0.0));
            }
        }

        /// <summary>
        /// Returns the raw signal value, or 0.0 when the signal is missing; DrawIOSignals shows it
        /// with one decimal.
        /// </summary>
        public double H1AngleAxisActPos
        {
            get
            {
                if (_ioSignalH1AngleAxisActPos != null) {
                    return _ioSignalH1AngleAxisActPos.Value;
                }
                return 0.0;
            }
        }

        /// <summary>
        /// A missing signal returns 0.0, which DrawHandler maps to yOffs 105, the lowest rod and
        /// arm position.
        /// </summary>
        public double H1VertAxisActPos
        {
            get
            {
                if (_ioSignalH1VertAxisActPos != null) {
                    return _ioSignalH1VertAxisActPos.Value;
                }
                return 0.0;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on the explicit disposal path, not on a
            // finalizer call.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
