/*
 * Draws a compact status panel for a handler station: a cylinder, an arm, two grippers that may
 * hold a cartridge, an angle readout and three status bullets, all from controller IO signals.
 * Assigning the IOSystem property looks up thirteen named signals and subscribes
 * IOSignal_ValueChanged to each one found. Any signal change asks the TpuHandler to invalidate.
 * The repaint then enters DrawGraphics, which calls DrawHandler and then DrawIOSignals, and these
 * read current values through the helper properties. Bitmaps load from embedded resources on first
 * use and are cached, and the label texts stay null until LanguageChanged fills them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

using DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Paint
{
    /// <summary>
    /// Pixel offsets are fixed. DrawHandler places items horizontally from absolute x values and
    /// vertically from rcClient.Top or rcClient.Bottom, while DrawIOSignals ignores rcClient
    /// entirely, so the layout assumes the client area starts near the origin.
    /// </summary>
    public class CompactCbs : TpuControlBase, IHandlerControl
    {
        /// <summary>
        /// Created in InitializeComponent and released in Dispose; no child components are added to
        /// it here.
        /// </summary>
        System.ComponentModel.IContainer components;

        /// <summary>
        /// Both formats centre text vertically. The centre format is used for the gripper labels,
        /// and the near format for the angle readout and the bullet captions.
        /// </summary>
        StringFormat _stringFormatCenter = null;
        StringFormat _stringFormatNear = null;

        /// <summary>
        /// These texts are set only by LanguageChanged, because InitializeTexts is empty; they stay
        /// null until that method runs.
        /// </summary>
        string _h1AngleAxisActPosText = null;
        string _h1AngleAxisActPosUnitText = null;

        string _rightGripperText = null;
        string _leftGripperText = null;

        string _angleBrakeText = null;
        string _axisEnabledText = null;
        string _calibratedText = null;

        /// <summary>
        /// Cache fields, each filled on the first read of the matching property and then reused on
        /// every later paint.
        /// </summary>
        Bitmap _bmpArm = null;
        Bitmap _bmpGripperClosed = null;
        Bitmap _bmpGripperOpen = null;
        Bitmap _bmpCartridge = null;
        Bitmap _bmpCylinder = null;

        Bitmap _bmpOn = null;
        Bitmap _bmpOff = null;
        Bitmap _bmpError = null;

        /// <summary>
        /// Filled by the IOSystem setter. A null field means the lookup found nothing, and the
        /// helper properties then report false, or 0 for the angle.
        /// </summary>
        IOSignal _ioSignalH1AngleAct = null;
        IOSignal _ioSignalH1Brake = null;
        IOSignal _ioSignalH1Enable = null;
        IOSignal _ioSignalH1CalStatus = null;

        IOSignal _ioSignalOpenGripRightS = null;
        IOSignal _ioSignalClsGripRightS = null;
        IOSignal _ioSignalCartRightS = null;

        IOSignal _ioSignalOpenGripLeftS = null;
        IOSignal _ioSignalClsGripLeftS = null;
        IOSignal _ioSignalCartLeftS = null;

        IOSignal _ioSignalH1UpGripS = null;
        IOSignal _ioSignalH1DownGripS = null;

		IOSignal _ioSignalH1ReleaseGripS = null;

		/// <summary>
		/// The IOSystem property setter is what subscribes to and unsubscribes from signals.
		/// Writing this field directly only changes the reference.
		/// </summary>
		public IOSystem _ioSystem = null;
        /// <summary>
        /// Supplies the localized resources for LanguageChanged and the TpuInvalidate call that
        /// triggers repaints.
        /// </summary>
        TpuHandler _tpuHandler = null;

        #region ctors
        /// <summary>
        /// InitializeTexts does nothing, so the label fields are still null when the constructor
        /// returns. The handler is stored after it, and LanguageChanged dereferences it later.
        /// </summary>
        public CompactCbs(TpuHandler tpuHandler)
        {
            InitializeComponent();
            InitializeTexts();
            _tpuHandler = tpuHandler;

            m_bTpuCanFocus = false;
            // Double buffering keeps repeated repaints from flickering, since every signal change
            // causes a full invalidate.
            this.DoubleBuffered = true;

            _stringFormatCenter = new StringFormat();
            _stringFormatCenter.LineAlignment = StringAlignment.Center;
            _stringFormatCenter.Alignment = StringAlignment.Center;

            _stringFormatNear = new StringFormat();
            _stringFormatNear.LineAlignment = StringAlignment.Center;
            _stringFormatNear.Alignment = StringAlignment.Near;
        }
        #endregion ctors

        #region LanguageChanged
        /// <summary>
        /// Loads seven strings from the handler's resources under fixed keys. When Resources is
        /// null it uses the keys themselves as display text and logs a warning. Neither parameter
        /// is read.
        /// </summary>
        public void LanguageChanged(ResourceManager sender, Language value)
        {
            if (_tpuHandler.Resources != null)
            {
                _rightGripperText = _tpuHandler.Resources.GetString("Right");
                _leftGripperText = _tpuHandler.Resources.GetString("Left");

                _angleBrakeText = _tpuHandler.Resources.GetString("Brake");
                _axisEnabledText = _tpuHandler.Resources.GetString("Servo");
                _calibratedText = _tpuHandler.Resources.GetString("Calibrated");

                _h1AngleAxisActPosText = _tpuHandler.Resources.GetString("Angle");
                _h1AngleAxisActPosUnitText = _tpuHandler.Resources.GetString("AngleUnit");
            }
            else
            {
                _rightGripperText = "Right";
                _leftGripperText = "Left";

                _angleBrakeText = "Brake";
                _axisEnabledText = "Servo";
                _calibratedText = "Calibrated";

                _h1AngleAxisActPosText = "Angle";
                _h1AngleAxisActPosUnitText = "AngleUnit";

                DRAVEVIO.Robotics.Paint.Logging.Log.Msg(Log.Severity.WARNING, this.GetType().ToString() + "::Instance_LanguageChanged(...): no resources found");
            }
        }
        /// <summary>
        /// Left empty, so texts get values only through LanguageChanged.
        /// </summary>
        private void InitializeTexts()
        { 
        }
        #endregion LanguageChanged

        #region Create resources
        /// <summary>
        /// Builds the manifest name from the runtime type's namespace, the subfolder and the file
        /// name, for example "DRAVEVIO.Robotics.Paint.TPU.Controls.Paint.Resources.Arm.gif". A
        /// subclass declared in another namespace would therefore look up a different name. The
        /// stream is not closed here, which GDI+ requires for a Bitmap built from a stream for as
        /// long as that Bitmap is used.
        /// </summary>
        private Bitmap CreateBitmapFromManifestResourceStream(string subfolder, string filename)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            Stream stream = assembly.GetManifestResourceStream(String.Format("{0}.{1}.{2}", this.GetType().Namespace, subfolder, filename));

            Bitmap bitmap = new Bitmap(stream);

            return bitmap;
        }
        /// <summary>
        /// Lazy load with caching; the shared helper below is the pattern for every image property.
        /// Arm.Width also sets the x position of both grippers and their labels in DrawHandler.
        /// </summary>
        public Bitmap Arm
        {
            get
            {
                if (_bmpArm == null)
                {
                    _bmpArm = CreateBitmapFromManifestResourceStream("Resources", "Arm.gif");
                }

                return _bmpArm;
            }
        }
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
        public Bitmap Cylinder
        {
            get
            {
                if (_bmpCylinder == null)
                {
                    _bmpCylinder = CreateBitmapFromManifestResourceStream("Resources", "Cylinder.gif");
                }

                return _bmpCylinder;
            }
        }
        /// <summary>
        /// Green bullet for a true value in DrawBullet.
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
        /// <summary>
        /// Grey bullet for a false value in DrawBullet.
        /// </summary>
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
        /// <summary>
        /// Used by DrawBullet only when On or Off yields null.
        /// </summary>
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
        #endregion Create resources

        #region IOSystem
        /// <summary>
        /// The setter first detaches the handler from every signal of the previous system, so that
        /// system's changes stop triggering repaints, and then looks up and subscribes the new
        /// ones. When value is null, the signal fields keep their previous references, so the
        /// helper properties go on reading those signals without receiving change events.
        /// </summary>
        public DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem.IOSystem IOSystem
        {
            get
            {
                return _ioSystem;
            }
            set
            {
                if (_ioSystem != null)
                {
                    if (_ioSignalH1UpGripS != null) _ioSignalH1UpGripS.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalH1DownGripS != null) _ioSignalH1DownGripS.ValueChanged -= IOSignal_ValueChanged;

                    if (_ioSignalH1AngleAct != null) _ioSignalH1AngleAct.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalH1Brake != null) _ioSignalH1Brake.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalH1Enable != null) _ioSignalH1Enable.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalH1CalStatus != null) _ioSignalH1CalStatus.ValueChanged -= IOSignal_ValueChanged;

                    if (_ioSignalOpenGripRightS != null) _ioSignalOpenGripRightS.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalClsGripRightS != null) _ioSignalClsGripRightS.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalCartRightS != null) _ioSignalCartRightS.ValueChanged -= IOSignal_ValueChanged;

                    if (_ioSignalOpenGripLeftS != null) _ioSignalOpenGripLeftS.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalClsGripLeftS != null) _ioSignalClsGripLeftS.ValueChanged -= IOSignal_ValueChanged;
                    if (_ioSignalCartLeftS != null) _ioSignalCartLeftS.ValueChanged -= IOSignal_ValueChanged;

                    if (_ioSignalH1ReleaseGripS != null) _ioSignalH1ReleaseGripS.ValueChanged -= IOSignal_ValueChanged;

					}

                _ioSystem = value;

                if (value != null)
                {
                    // Each lookup overwrites its field. A name that is not found leaves null,
                    // which is skipped for subscription and read as false or 0 afterwards.
                    _ioSignalH1UpGripS = _ioSystem.GetSignal("H1UpGripS");
                    if (_ioSignalH1UpGripS != null) _ioSignalH1UpGripS.ValueChanged += IOSignal_ValueChanged;
                    _ioSignalH1DownGripS = _ioSystem.GetSignal("H1DownGripS");
                    if (_ioSignalH1DownGripS != null) _ioSignalH1DownGripS.ValueChanged += IOSignal_ValueChanged;

                    _ioSignalH1AngleAct = _ioSystem.GetSignal("H1AngleAct");
                    if (_ioSignalH1AngleAct != null) _ioSignalH1AngleAct.ValueChanged += IOSignal_ValueChanged;
                    _ioSignalH1Brake = _ioSystem.GetSignal("H1Brake");
                    if (_ioSignalH1Brake != null) _ioSignalH1Brake.ValueChanged += IOSignal_ValueChanged;
                    _ioSignalH1Enable = _ioSystem.GetSignal("H1Enable");
                    if (_ioSignalH1Enable != null) _ioSignalH1Enable.ValueChanged += IOSignal_ValueChanged;
                    _ioSignalH1CalStatus = _ioSystem.GetSignal("H1CalStatus");
                    if (_ioSignalH1CalStatus != null) _ioSignalH1CalStatus.ValueChanged += IOSignal_ValueChanged;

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

                    _ioSignalH1ReleaseGripS = _ioSystem.GetSignal("H1ReleaseGripS");
                    if (_ioSignalH1ReleaseGripS != null) _ioSignalH1ReleaseGripS.ValueChanged += IOSignal_ValueChanged;

					}
            }
        }
        #endregion IOSystem

        #region DrawGraphics
        /// <summary>
        /// The base class draws first. The rectangle is then shrunk by one pixel so that Bottom,
        /// which is Y + Height and lies outside the area, becomes the last row inside it.
        /// Exceptions are logged rather than rethrown, so a failure partway through leaves the
        /// frame partly drawn.
        /// </summary>
        public void DrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            try
            {
                base.DoDrawGraphics(e, rcClient);
                Graphics graphics = e.Graphics;
                // rcClient is a struct passed by value, so the shrink affects only this call and
                // the two methods it calls.
                rcClient.Width -= 1;
                rcClient.Height -= 1;

                if (graphics == null) return;

                DrawHandler(graphics, rcClient);
                DrawIOSignals(graphics, rcClient);
            }
            catch (Exception exc)
            {
                Log.Exception(exc);
            }
        }
        /// <summary>
        /// The vertical offset defaults to 55, is 8 when the up signal is set and 117 when the down
        /// signal is set. If both are set, down wins because it is checked second. Example: with
        /// Top = 0 and up set, the arm is drawn at y = 10 and the grippers at y = 24.
        /// </summary>
        public void DrawHandler(Graphics graphics, Rectangle rcClient)
        {
            try
            {
                Rectangle rectangle;

                int manipulatorOffsetLeft = 110;
                int manipulatorOffsetTop = 55;

                if (H1UpGripS)
                {
                    manipulatorOffsetTop = 8;
                }
                if (H1DownGripS)
                {
                    manipulatorOffsetTop = 117;
                }
                // Cylinder sits on the bottom edge with its right side at x = 110, whatever the
                // manipulator height is.
                rectangle = new Rectangle(manipulatorOffsetLeft - Cylinder.Width, rcClient.Bottom - Cylinder.Height, Cylinder.Width, Cylinder.Height);
                graphics.DrawImage(Cylinder, rectangle, 0, 0, Cylinder.Width, Cylinder.Height, GraphicsUnit.Pixel, m_ImageAttributes);

                // Release indicator: a 5 by 10 box at x = 104, 32 px above the bottom. It is
                // filled green when H1ReleaseGripS is set and outlined in light grey otherwise.
                rectangle = new Rectangle(manipulatorOffsetLeft - 6, rcClient.Bottom - 32, 5, 10);
                if (H1ReleaseGripS)
                {
                    graphics.FillRectangle(GdiProxy.GreenBrush, rectangle);
                }
                else
                {
                    graphics.DrawRectangle(GdiProxy.LightGrayPen, rectangle);
                }

                // Arm's right edge ends 13 px left of x = 110, and its top sits 2 px below the
                // vertical offset.
                rectangle = new Rectangle(manipulatorOffsetLeft - 13 - Arm.Width, rcClient.Top + manipulatorOffsetTop + 2, Arm.Width, Arm.Height);
                graphics.DrawImage(Arm, rectangle, 0, 0, Arm.Width, Arm.Height, GraphicsUnit.Pixel, m_ImageAttributes);

                // Right label box starts 1 px right of the arm's left edge, 5 px below the offset,
                // and is as wide as the open gripper image.
                rectangle = new Rectangle(manipulatorOffsetLeft - 12 - Arm.Width, rcClient.Top + manipulatorOffsetTop + 5, GripperOpen.Width, 10);
                graphics.DrawString(_rightGripperText, this.Font, GdiProxy.WhiteBrush, rectangle, _stringFormatCenter);

                // Left label is 27 px further right, matching the left gripper's x in the drawing
                // code below.
                rectangle = new Rectangle(manipulatorOffsetLeft + 15 - Arm.Width, rcClient.Top + manipulatorOffsetTop + 5, GripperOpen.Width, 10);
                graphics.DrawString(_leftGripperText, this.Font, GdiProxy.WhiteBrush, rectangle, _stringFormatCenter);

                // Grippers are drawn 16 px below the offset, so they sit beneath the labels.
                manipulatorOffsetTop += 16;

                // Precedence for each gripper: open draws the open image, regardless of the other
                // two signals. Otherwise closed or cartridge draws the closed image. A cartridge
                // is added only when the cartridge signal is set without closed. When all three
                // signals are false, nothing is drawn for that side. Example: open 0, closed 0,
                // cartridge 1 draws the cartridge and then the closed gripper.
                if (OpenGripRightS)
                {
                    rectangle = new Rectangle(manipulatorOffsetLeft - 13 - Arm.Width, rcClient.Top + manipulatorOffsetTop, GripperOpen.Width, GripperOpen.Height);
                    graphics.DrawImage(GripperOpen, rectangle, 0, 0, GripperOpen.Width, GripperOpen.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                }
                else
                {
                    if ((ClsGripRightS) || (CartRightS))
                    {
                        if ((!ClsGripRightS) && (CartRightS))
                        {
                            // Cartridge top is 5 px above the closed gripper's bottom. Drawing it
                            // first lets the gripper paint over that 5 px overlap.
                            rectangle = new Rectangle(manipulatorOffsetLeft - 13 - Arm.Width, rcClient.Top + manipulatorOffsetTop + GripperClosed.Height - 5, Cartridge.Width, Cartridge.Height);
                            graphics.DrawImage(Cartridge, rectangle, 0, 0, Cartridge.Width, Cartridge.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                        }

                        rectangle = new Rectangle(manipulatorOffsetLeft - 13 - Arm.Width, rcClient.Top + manipulatorOffsetTop, GripperClosed.Width, GripperClosed.Height);
                        graphics.DrawImage(GripperClosed, rectangle, 0, 0, GripperClosed.Width, GripperClosed.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                    }
                }

                // Same precedence as the right side, shifted 28 px right (+15 versus -13).
                if (OpenGripLeftS)
                {
                    rectangle = new Rectangle(manipulatorOffsetLeft + 15 - Arm.Width, rcClient.Top + manipulatorOffsetTop, GripperOpen.Width, GripperOpen.Height);
                    graphics.DrawImage(GripperOpen, rectangle, 0, 0, GripperOpen.Width, GripperOpen.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                }
                else
                {
                    if ((ClsGripLeftS) || (CartLeftS))
                    {
                        if ((!ClsGripLeftS) && (CartLeftS))
                        {
                            rectangle = new Rectangle(manipulatorOffsetLeft + 15 - Arm.Width, rcClient.Top + manipulatorOffsetTop + GripperClosed.Height - 5, Cartridge.Width, Cartridge.Height);
                            graphics.DrawImage(Cartridge, rectangle, 0, 0, Cartridge.Width, Cartridge.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                        }

                        rectangle = new Rectangle(manipulatorOffsetLeft + 15 - Arm.Width, rcClient.Top + manipulatorOffsetTop, GripperClosed.Width, GripperClosed.Height);
                        graphics.DrawImage(GripperClosed, rectangle, 0, 0, GripperClosed.Width, GripperClosed.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Exception(exc);
            }
        }
        /// <summary>
        /// Coordinates are absolute. The angle caption is at (130, 20) and its value at (200, 20),
        /// and the bullets follow at y = 60, 80 and 100.
        /// </summary>
        public void DrawIOSignals(Graphics graphics, Rectangle rcClient)
        {
            try
            {
                int signalOffsetLeftLabel = 130;
                int signalOffsetLeft = 200;
                int signalOffsetTopLabel = 20;
                int signalOffsetTop = signalOffsetTopLabel;

                Rectangle rectangle;

                rectangle = new Rectangle(signalOffsetLeftLabel, signalOffsetTop, 70, 20);
                graphics.DrawString(_h1AngleAxisActPosText, this.Font, GdiProxy.BlackBrush, rectangle, _stringFormatNear);
                rectangle = new Rectangle(signalOffsetLeft, signalOffsetTop, 70, 20);
                // "F01" gives one decimal place, so 12.345 is shown as "12.3" (the separator
                // follows the current culture), followed by the unit text.
                graphics.DrawString(String.Format("{0} {1}", H1AngleAct.ToString("F01"), _h1AngleAxisActPosUnitText), this.Font, GdiProxy.BlackBrush, rectangle, _stringFormatNear);

                // Leaves one empty 20 px row, moving y from 20 to 60.
                signalOffsetTop += 20 * 2;
                                
                DrawBullet(graphics, signalOffsetLeftLabel, signalOffsetTop, H1CalStatus, _calibratedText);
                signalOffsetTop += 20;
                DrawBullet(graphics, signalOffsetLeftLabel, signalOffsetTop, H1Brake, _angleBrakeText);
                signalOffsetTop += 20;
                DrawBullet(graphics, signalOffsetLeftLabel, signalOffsetTop, H1Enable, _axisEnabledText);
            }
            catch (Exception exc)
            {
                Log.Exception(exc);
            }
        }
        /// <summary>
        /// Draws the image at (x, y) and the caption 20 px to its right. The caption box is the
        /// measured text size rounded to int, plus 10 px of width so the text is not clipped.
        /// </summary>
        private void DrawBullet(Graphics graphics, int x, int y, bool value, string text)
        {
            try
            {
                Rectangle rectangle;

                // Reading On and Off here also triggers their lazy load on the first paint.
                if ((On != null) && (Off != null))
                {
                    if (value)
                    {
                        rectangle = new Rectangle(x, y, On.Width, On.Height);
                        graphics.DrawImage(On, rectangle, 0, 0, On.Width, On.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                    }
                    else
                    {
                        rectangle = new Rectangle(x, y, Off.Width, Off.Height);
                        graphics.DrawImage(Off, rectangle, 0, 0, Off.Width, Off.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                    }
                }
                else
                {
                    rectangle = new Rectangle(x, y, Error.Width, Error.Height);
                    graphics.DrawImage(Error, rectangle, 0, 0, Error.Width, Error.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                }

                SizeF sizeF = graphics.MeasureString(text, this.Font);
                rectangle = new Rectangle(x + 20, y, System.Convert.ToInt32(sizeF.Width) + 10, System.Convert.ToInt32(sizeF.Height));
                graphics.DrawString(text, this.Font, GdiProxy.BlackBrush, rectangle, _stringFormatNear);
            }
            catch (Exception exc)
            {
                Log.Exception(exc);
            }
        }
        #endregion DrawGraphics

        #region IOSignal_ValueChanged
        /// <summary>
        /// Any change on any subscribed signal triggers one full repaint; sender and value are
        /// ignored because the drawing reads current values through the helper properties.
        /// </summary>
        private void IOSignal_ValueChanged(IOSignal sender, double value)
        {
            _tpuHandler.TpuInvalidate();
        }
        #endregion IOSignal_ValueChanged

        #region Helperproperties

        /// <summary>
        /// Returns 0 when the signal is missing, so the readout then shows 0.0.
        /// </summary>
        private double H1AngleAct
        {
            get
            {
                if (_ioSignalH1AngleAct != null)
                {
                    return _ioSignalH1AngleAct.Value;
                }
                return 0;
            }
        }

        /// <summary>
        /// Boolean helpers share one rule: a missing signal is false, and any nonzero value is
        /// true, including fractions and negatives (0.5 or -1 both give true).
        /// </summary>
        public bool H1Enable
        {
            get
            {
                return (_ioSignalH1Enable != null) && (_ioSignalH1Enable.Value != 0);
            }
        }
        public bool H1UpGripS
        {
            get
            {
                return (_ioSignalH1UpGripS != null) && (_ioSignalH1UpGripS.Value != 0);
            }
        }
        public bool H1DownGripS
        {
            get
            {
                return (_ioSignalH1DownGripS != null) && (_ioSignalH1DownGripS.Value != 0);
            }
        }

        public bool OpenGripRightS
        {
            get
            {
                return (_ioSignalOpenGripRightS != null) && (_ioSignalOpenGripRightS.Value != 0);
            }
        }
        public bool ClsGripRightS
        {
            get
            {
                return (_ioSignalClsGripRightS != null) && (_ioSignalClsGripRightS.Value != 0);
            }
        }
        public bool CartRightS
        {
            get
            {
                return (_ioSignalCartRightS != null) && (_ioSignalCartRightS.Value != 0);
            }
        }

        public bool OpenGripLeftS
        {
            get
            {
                return (_ioSignalOpenGripLeftS != null) && (_ioSignalOpenGripLeftS.Value != 0);
            }
        }
        public bool ClsGripLeftS
        {
            get
            {
                return (_ioSignalClsGripLeftS != null) && (_ioSignalClsGripLeftS.Value != 0);
            }
        }
        public bool CartLeftS
        {
            get
            {
                return (_ioSignalCartLeftS != null) && (_ioSignalCartLeftS.Value != 0);
            }
        }

        public bool H1ReleaseGripS
        {
            get
            {
                return (_ioSignalH1ReleaseGripS != null) && (_ioSignalH1ReleaseGripS.Value != 0);
            }
        }
 
        public bool H1CalStatus
        {
            get
            {
                return (_ioSignalH1CalStatus != null) && (_ioSignalH1CalStatus.Value != 0);
            }
        }

        public bool H1Brake
        {
            get
            {
                return (_ioSignalH1Brake != null) && (_ioSignalH1Brake.Value != 0);
            }
        }

        #endregion Helperproperties
        /// <summary>
        /// Only the components container is disposed here before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
