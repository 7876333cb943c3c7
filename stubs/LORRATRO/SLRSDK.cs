// STAND-IN: replaces the LORRATRO SLR camera SDK and a camera on it. Written from what the
// ALRADOR.quariVia.Slr module calls; plain managed code that simulates attached camera bodies.
// SLRSDK.Attach and the members of CameraBody stand for what a person does to a camera (plug,
// unplug, shutter button, mode dial, battery, failed focus), for tests and tries only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LORRATRO
{
    /// <summary>
    /// An attached camera as the SDK lists it.
    /// </summary>
    public class CameraInfo
    {
        public string Description { get; internal set; }

        public string port { get; internal set; }
    }

    public class ShootResult
    {
        public bool FocusFailed { get; internal set; }

        public byte[] Data { get; internal set; }
    }

    public static class SLRSDK
    {
        private static readonly object sync = new object();
        private static readonly List<CameraBody> bodies = new List<CameraBody>();
        private static bool initialized;

        public static event Action<string> LogMessage;

        public static event Action CameraListChanged;

        public static void Init()
        {
            initialized = true;
            Log("SDK initialised");
        }

        public static void Terminate()
        {
            Log("SDK terminated");
            initialized = false;
        }

        public static IEnumerable<CameraInfo> Cameras
        {
            get
            {
                lock (sync)
                {
                    return bodies.Select(b => b.Info).ToList();
                }
            }
        }

        /// <summary>
        /// Opens a session on an attached camera; fails when the camera is gone.
        /// </summary>
        public static Camera Open(CameraInfo info)
        {
            CameraBody body;
            lock (sync)
            {
                body = bodies.FirstOrDefault(b => b.Info.port == info.port);
            }
            if (body == null)
            {
                throw new IOException("No camera at port " + info.port);
            }
            Log("Opening " + info.Description);
            return body.Open();
        }

        /// <summary>
        /// Plugs a camera in.
        /// </summary>
        public static CameraBody Attach(string description, string port)
        {
            var body = new CameraBody(new CameraInfo { Description = description, port = port });
            lock (sync)
            {
                bodies.Add(body);
            }
            Log("Camera attached: " + description);
            ListChanged();
            return body;
        }

        internal static void Detach(CameraBody body)
        {
            lock (sync)
            {
                bodies.Remove(body);
            }
            Log("Camera removed: " + body.Info.Description);
            ListChanged();
        }

        private static void ListChanged()
        {
            if (initialized)
            {
                CameraListChanged?.Invoke();
            }
        }

        internal static void Log(string message)
        {
            if (initialized)
            {
                LogMessage?.Invoke(message);
            }
        }
    }

    /// <summary>
    /// A camera body; its values outlast the sessions opened on it.
    /// </summary>
    public class CameraBody
    {
        internal readonly object Sync = new object();
        internal string ImageQuality = "Large fine";
        internal string WhiteBalance = "Auto";
        internal string MeteringMode = "Evaluative";
        internal bool Autofocus;
        internal bool BodyAndLcd = true;
        internal uint BatteryLevel = 80;
        internal bool ACPower;
        internal bool AutoMode = true;
        internal Camera Session;

        internal CameraBody(CameraInfo info)
        {
            Info = info;
        }

        public CameraInfo Info { get; }

        public bool FlashUp { get; internal set; }

        public int AeAfUpdates { get; internal set; }

        /// <summary>
        /// When set, the camera cannot focus and shots fail.
        /// </summary>
        public bool FocusFails { get; set; }

        /// <summary>
        /// When set, shots fail with this error, as when the card is full.
        /// </summary>
        public Exception ShootError { get; set; }

        internal Camera Open()
        {
            Session = new Camera(this);
            return Session;
        }

        public void PressShutter()
        {
            Session?.OnShootButtonPressed();
        }

        /// <summary>
        /// Turns the mode dial to auto, or away from it.
        /// </summary>
        public void SetModeDial(bool auto)
        {
            AutoMode = auto;
            Session?.OnPropertyChanged(Camera.PropMode);
        }

        public void SetBattery(uint level, bool acPower)
        {
            BatteryLevel = level;
            ACPower = acPower;
            Session?.OnPropertyChanged(Camera.PropBattery);
        }

        /// <summary>
        /// Turns the white balance selector on the body.
        /// </summary>
        public void SetWhiteBalanceOnBody(string value)
        {
            WhiteBalance = value;
            Session?.OnPropertyChanged(Camera.PropWhiteBalance);
        }

        public void Unplug()
        {
            SLRSDK.Detach(this);
            Session?.Lost(new IOException("The camera was disconnected."));
        }
    }

    /// <summary>
    /// An open session on a camera body.
    /// </summary>
    public class Camera
    {
        internal const uint PropWhiteBalance = 2;
        internal const uint PropBattery = 5;
        internal const uint PropMode = 6;

        private static readonly Size PreviewSize = new Size(640, 480);
        private static readonly Size ShotSize = new Size(1280, 960);

        private readonly CameraBody body;
        private Timer previewTimer;
        private int frames;

        internal Camera(CameraBody body)
        {
            this.body = body;
            Active = true;
        }

        public event Action<Bitmap> NewPreviewFrame;

        public event Action<uint> PropertyChanged;

        public event EventHandler CameraClosed;

        /// <summary>
        /// The shutter button on the body was pressed.
        /// </summary>
        public event EventHandler ShootButtonPressed;

        public string SystemId => body.Info.port;

        public string Description => body.Info.Description;

        public bool Active { get; private set; }

        /// <summary>
        /// Why the session ended, when it did not end by Close.
        /// </summary>
        public Exception CameraError { get; private set; }

        /// <summary>
        /// True while the mode dial is in auto.
        /// </summary>
        public bool CheckAutoState => body.AutoMode;

        public string ImageQuality => body.ImageQuality;

        public string WhiteBalance => body.WhiteBalance;

        public string MeteringMode => body.MeteringMode;

        public bool Autofocus => body.Autofocus;

        public uint BatteryLevel => body.BatteryLevel;

        public bool IsACPower => body.ACPower;

        public bool BodyAndLCDEnabled => body.BodyAndLcd;

        public Task SetImageQuality(string value) => Change(ref body.ImageQuality, value);

        public Task SetWhiteBalance(string value) => Change(ref body.WhiteBalance, value);

        public Task SetMeteringMode(string value) => Change(ref body.MeteringMode, value);

        public Task SetAutofocus(bool value) => Change(ref body.Autofocus, value);

        public Task<bool> SetBodyAndLCDState(bool enabled)
        {
            return Change(ref body.BodyAndLcd, enabled).ContinueWith(t => t.Status == TaskStatus.RanToCompletion);
        }

        public void PopUpBuiltInFlash()
        {
            CheckActive();
            body.FlashUp = true;
        }

        public void UpdateAeAf()
        {
            CheckActive();
            body.AeAfUpdates++;
        }

        /// <summary>
        /// Preview frames come about ten times a second while preview is on.
        /// </summary>
        public Task SetPreviewState(bool on)
        {
            return Task.Run(() =>
            {
                CheckActive();
                lock (body.Sync)
                {
                    previewTimer?.Dispose();
                    previewTimer = on ? new Timer(_ => SendFrame(), null, 0, 100) : null;
                }
            });
        }

        /// <summary>
        /// Focuses and shoots; gives a JPEG, a focus failure, the body's shoot error, or nothing when
        /// the camera is gone.
        /// </summary>
        public Task<ShootResult> Shoot()
        {
            return Task.Run(() =>
            {
                // The exposure takes a moment; a camera unplugged meanwhile gives no result.
                Thread.Sleep(50);
                if (!Active)
                {
                    return null;
                }
                if (body.FocusFails)
                {
                    return new ShootResult { FocusFailed = true };
                }
                if (body.ShootError != null)
                {
                    throw body.ShootError;
                }
                using (var image = Render(ShotSize, Interlocked.Increment(ref frames)))
                using (var ms = new MemoryStream())
                {
                    image.Save(ms, ImageFormat.Jpeg);
                    return new ShootResult { Data = ms.ToArray() };
                }
            });
        }

        /// <summary>
        /// Ends the session; CameraClosed is raised before this returns.
        /// </summary>
        public void Close()
        {
            End(null);
        }

        internal void Lost(Exception error)
        {
            End(error);
        }

        internal void OnPropertyChanged(uint propertyId)
        {
            if (Active)
            {
                PropertyChanged?.Invoke(propertyId);
            }
        }

        internal void OnShootButtonPressed()
        {
            if (Active)
            {
                ShootButtonPressed?.Invoke(this, EventArgs.Empty);
            }
        }

        private void End(Exception error)
        {
            lock (body.Sync)
            {
                if (!Active)
                {
                    return;
                }
                Active = false;
                CameraError = error;
                previewTimer?.Dispose();
                previewTimer = null;
                if (body.Session == this)
                {
                    body.Session = null;
                }
            }
            CameraClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets a value of the body for the host; PropertyChanged reports only changes made on the
        /// camera itself, so it is not raised here.
        /// </summary>
        private Task Change<T>(ref T field, T value)
        {
            if (!Active)
            {
                return Task.FromException(new InvalidOperationException("The camera session is closed."));
            }
            field = value;
            return Task.CompletedTask;
        }

        private void CheckActive()
        {
            if (!Active)
            {
                throw new InvalidOperationException("The camera session is closed.");
            }
        }

        private void SendFrame()
        {
            if (!Active)
            {
                return;
            }
            using (var frame = Render(PreviewSize, Interlocked.Increment(ref frames)))
            {
                NewPreviewFrame?.Invoke(frame);
            }
        }

        /// <summary>
        /// The simulated scene: a gradient with a square that moves from one image to the next.
        /// </summary>
        private static Bitmap Render(Size size, int step)
        {
            var bitmap = new Bitmap(size.Width, size.Height);
            using (var g = Graphics.FromImage(bitmap))
            using (var brush = new LinearGradientBrush(new Rectangle(Point.Empty, size), Color.SteelBlue, Color.DarkOliveGreen, 45f))
            {
                g.FillRectangle(brush, 0, 0, size.Width, size.Height);
                int side = size.Height / 4;
                g.FillRectangle(Brushes.Gold, (step * 9) % (size.Width - side), size.Height / 2 - side / 2, side, side);
            }
            return bitmap;
        }
    }
}
