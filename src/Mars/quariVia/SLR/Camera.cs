/*
 * Wraps one SDK camera handle. Init opens a session and registers state, object and property
 * callbacks. Start runs a background thread that pulls live view frames. BeginCapture takes a
 * picture whose file a BackgroundWorker downloads and reports through CaptureCompleted. syncRoot
 * serialises SDK calls across the caller's thread, the frame thread and the callbacks, while
 * waitCapture, waitFakeCapture and waitSessionOpening steer how the callbacks treat incoming
 * events. Terminate, reached from Init, Dispose and shutdown or internal-error state events,
 * unregisters the callbacks and closes and releases the handle. Init must come before Start, which
 * throws on a null handle.
 */
namespace Mars.quariVia.SLR
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;

    using Mars.Common;
    using Mars.Common.Exeptions;
    using Mars.Common.Logging;
    using Mars.quariVia.SLR.Converters;
    using Mars.quariVia.SLR.Exceptions;
    using Mars.quariVia.SLR.Properties;

    /// <summary>
    /// OnCaptureCompleted passes canceled as true when no BeginCapture is pending and
    /// AcceptShootingFromCamera is set, which means the shot came from the camera body.
    /// </summary>
    public delegate void CaptureCompletedEventHandler(string fileName, Exception error, bool canceled);

    /// <summary>
    /// Describes camera.
    /// </summary>
    public partial class Camera : Common.Interfaces.ICamera<CameraInfo, ImageInfo>, IDisposable
    {
        /// <summary>
        /// Buffer lengths given to EdsStringConverter for the string properties in the constructor.
        /// </summary>
        private const int strLen32 = 32;
        private const int strLen64 = 64;
        private const int strLen512 = 512;

        /// <summary>
        /// Occurs when new state changed.
        /// </summary>
        public event StateChangedEventHandler StateChanged;

        /// <summary>
        /// Occurs when capture completed.
        /// </summary>
        public event CaptureCompletedEventHandler CaptureCompleted;

        /// <summary>
        /// Occurs when the camera has been disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Occurs when error message occures
        /// </summary>
        public event CameraErrorMessage ErrorMessage;

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get { return this.disposed; } }

        /// <summary>
        /// Gets or sets a value indicating whether shots taken on the camera body are downloaded.
        /// </summary>
        public bool AcceptShootingFromCamera { get; set; }

        /// <summary>
        /// Volatile so IsDisposed sees the value set by Dispose, even when Dispose ran on the
        /// finalizer thread.
        /// </summary>
        private volatile bool disposed;

        /// <summary>
        /// Guards SDK calls on the handle and the thread and stopEvent fields. Monitor is
        /// re-entrant, so methods that lock it can call each other, as Start does with
        /// ChangeLiveViewMode.
        /// </summary>
        private readonly object syncRoot = new object();

        /// <summary>
        /// IntPtr.Zero means not initialised or already terminated; SendCommand, UpdateLiveViewMode
        /// and Terminate check it.
        /// </summary>
        private IntPtr camera;
        private Thread thread;
        private ManualResetEvent stopEvent;
        /// <summary>
        /// Each handle keeps a callback delegate reachable so the garbage collector cannot collect
        /// it while the SDK may still call it. Terminate frees them.
        /// </summary>
        private GCHandle gcHandleState;
        private GCHandle gcHandleObject;
        private GCHandle gcHandleProperty;
        /// <summary>
        /// Set by BeginCapture and cleared by EndCapture and Terminate; while it is set,
        /// ObjectEventHandler routes transfer requests to captureWorker.
        /// </summary>
        private bool waitCapture;
        /// <summary>
        /// Set by UpdateAeAf. While it is set, a transfer request is cancelled and restarts live
        /// view, and PlayingFinished is suppressed.
        /// </summary>
        private bool waitFakeCapture;
        /// <summary>
        /// True only while EdsOpenSession runs, so PropertyEventHandler ignores events raised
        /// during session opening.
        /// </summary>
        private bool waitSessionOpening;
        private BackgroundWorker captureWorker = new BackgroundWorker();
        /// <summary>
        /// Holds the fixed set of properties the indexer can reach. Other IDs such as SaveTo,
        /// ZoomPosition and ZoomRect are written or read directly through the SDK.
        /// </summary>
        private readonly Dictionary<CameraPropertyName, CameraProperty> properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="Camera"/> class.
        /// </summary>
        internal Camera()
        {
            this.properties = new Dictionary<CameraPropertyName, CameraProperty>
                {
                    { CameraPropertyName.ProductName,            new CameraProperty(CameraPropertyName.ProductName,            new EdsStringConverter(Camera.strLen32)) },
                    { CameraPropertyName.BodyId,                 new CameraProperty(CameraPropertyName.BodyId,                 new EdsStringConverter(Camera.strLen32)) },
                    { CameraPropertyName.OwnerName,              new CameraProperty(CameraPropertyName.OwnerName,              new EdsStringConverter(Camera.strLen32)) },
                    { CameraPropertyName.Artist,                 new CameraProperty(CameraPropertyName.Artist,                 new EdsStringConverter(Camera.strLen64)) },
                    { CameraPropertyName.Copyright,              new CameraProperty(CameraPropertyName.Copyright,              new EdsStringConverter(Camera.strLen64)) },
                    { CameraPropertyName.MakerName,              new CameraProperty(CameraPropertyName.MakerName,              new EdsStringConverter(Camera.strLen512)) },
                    { CameraPropertyName.FirmwareVersion,        new CameraProperty(CameraPropertyName.FirmwareVersion,        new EdsStringConverter(Camera.strLen32)) },
                    { CameraPropertyName.BatteryQuality,         new CameraProperty(CameraPropertyName.BatteryQuality,         new EdsEnumConverter(typeof(BatteryQuality))) },
                    { CameraPropertyName.AeMode,                 new CameraProperty(CameraPropertyName.AeMode,                 new EdsEnumConverter(typeof(AeMode))) },
                    { CameraPropertyName.Av,                     new CameraProperty(CameraPropertyName.Av,                     new EdsEnumConverter(typeof(Av))) },
                    { CameraPropertyName.DriveMode,              new CameraProperty(CameraPropertyName.DriveMode,              new EdsEnumConverter(typeof(DriveMode))) },
                    { CameraPropertyName.Tv,                     new CameraProperty(CameraPropertyName.Tv,                     new EdsEnumConverter(typeof(Tv))) },
                    { CameraPropertyName.ImageQuality,           new CameraProperty(CameraPropertyName.ImageQuality,           new EdsEnumConverter(typeof(ImageQuality))) },
                    { CameraPropertyName.WhiteBalance,           new CameraProperty(CameraPropertyName.WhiteBalance,           new EdsEnumConverter(typeof(WhiteBalance))) },
                    { CameraPropertyName.EvfWhiteBalance,        new CameraProperty(CameraPropertyName.EvfWhiteBalance,        new EdsEnumConverter(typeof(WhiteBalance))) },
                    { CameraPropertyName.IsoSpeed,               new CameraProperty(CameraPropertyName.IsoSpeed,               new EdsEnumConverter(typeof(IsoSpeed))) },
                    { CameraPropertyName.MeteringMode,           new CameraProperty(CameraPropertyName.MeteringMode,           new EdsEnumConverter(typeof(MeteringMode))) },
                    { CameraPropertyName.ExposureCompensation,   new CameraProperty(CameraPropertyName.ExposureCompensation,   new EdsEnumConverter(typeof(ExposureCompensation))) },
                    { CameraPropertyName.AfMode,                 new CameraProperty(CameraPropertyName.AfMode,                 new EdsEnumConverter(typeof(AfMode))) },
                    { CameraPropertyName.FlashCompensation,      new CameraProperty(CameraPropertyName.FlashCompensation,      new EdsEnumConverter(typeof(FlashCompensation))) },
                    { CameraPropertyName.BatteryLevel,           new CameraProperty(CameraPropertyName.BatteryLevel,           new EdsUInt32Converter()) },
                    { CameraPropertyName.Zoom,                   new CameraProperty(CameraPropertyName.Zoom,                   new EdsEnumConverter(typeof(Zoom))) },
                    { CameraPropertyName.ColorTemperature,       new CameraProperty(CameraPropertyName.ColorTemperature,       new EdsUInt32Converter()) },
                    { CameraPropertyName.WhiteBalanceShift,      new CameraProperty(CameraPropertyName.WhiteBalanceShift,      new EdsWhiteBalanceShiftConverter())},
                    { CameraPropertyName.DepthOfFieldPreview,    new CameraProperty(CameraPropertyName.DepthOfFieldPreview,    new EdsEnumConverter(typeof(DepthOfFieldPreview))) },
                    { CameraPropertyName.EvfOutputDevice,        new CameraProperty(CameraPropertyName.EvfOutputDevice,        new EdsEnumConverter(typeof(OutputDevice))) }
                };
            // Completion is an instance handler because it raises CaptureCompleted; DoWork is
            // static and gets everything it needs from the directory item argument.
            this.captureWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CaptureWorkerOnRunWorkerCompleted);
            this.captureWorker.DoWork += new DoWorkEventHandler(Camera.CaptureWorkerOnDoWork);
            this.AcceptShootingFromCamera = false;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is running; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public bool IsRunning
        {
            get
            {
                lock (this.syncRoot)
                {
                    return (this.thread != null) && (this.thread.IsAlive);
                }
            }
        }

        /// <summary>
        /// Called by newFrame.
        /// </summary>
        public event Common.Interfaces.NewFrameEventHandler<CameraInfo, ImageInfo> NewFrame;

        /// <summary>
        /// Called by workerThread.
        /// </summary>
        public event Common.Interfaces.PlayingStartedEventHandler<CameraInfo, ImageInfo> PlayingStarted;

        /// <summary>
        /// Called by workerThread.
        /// </summary>
        public event Common.Interfaces.PlayingFinishedEventHandler<CameraInfo, ImageInfo> PlayingFinished;

        /// <summary>
        /// Inits the specified camera info.
        /// </summary>
        /// <param name="info">The camera info.</param>
        /// <exception cref="ObjectDisposedException">DisposeMessage</exception>
        public void Init(CameraInfo info)
        {
            if (info == null) throw new ArgumentNullException("info");

            // Releases any handle and callbacks from an earlier Init before a new handle is taken.
            this.Terminate();

            foreach (CameraProperty item in this.properties.Values)
            {
                // Every property is attached to this camera before the handle exists. Terminate
                // detaches them again with null.
                item.SetCamera(this);
            }

            this.camera = IntPtr.Zero;
            // Takes the camera at info.Index of the SDK list in info.ParentList. If this or any
            // later step fails, the handlers registered so far stay in place until the next
            // Terminate.
            uint err = EDSDK.EdsGetChildAtIndex(info.ParentList, info.Index, out this.camera);
            SE.Throw(err);

            EDSDK.EdsStateEventHandler stateEventDelegate = new EDSDK.EdsStateEventHandler(this.StateEventHandler);
            // The GCHandle must exist before the delegate is handed to the SDK, and the same
            // pattern repeats for the object and property callbacks.
            this.gcHandleState = GCHandle.Alloc(stateEventDelegate);
            err = EDSDK.EdsSetCameraStateEventHandler(this.camera, EDSDK.StateEvent_All, stateEventDelegate, IntPtr.Zero);
            SE.Throw(err);

            EDSDK.EdsObjectEventHandler objectEventDelegate = new EDSDK.EdsObjectEventHandler(this.ObjectEventHandler);
            this.gcHandleObject = GCHandle.Alloc(objectEventDelegate);
            err = EDSDK.EdsSetObjectEventHandler(this.camera, EDSDK.ObjectEvent_All, objectEventDelegate, IntPtr.Zero);
            SE.Throw(err);

            EDSDK.EdsPropertyEventHandler propertyEventDelegate = new EDSDK.EdsPropertyEventHandler(this.PropertyEventHandler);
            this.gcHandleProperty = GCHandle.Alloc(propertyEventDelegate);
            err = EDSDK.EdsSetPropertyEventHandler(this.camera, EDSDK.PropertyEvent_All, propertyEventDelegate, IntPtr.Zero);
            SE.Throw(err);
            try
            {
                // The finally clears the flag even when opening fails, so later property events
                // are not ignored forever.
                this.waitSessionOpening = true;
                err = EDSDK.EdsOpenSession(this.camera);
                SE.Throw(err);
            }
            finally
            {
                this.waitSessionOpening = false;
            }
            // Writes SaveTo as a 4-byte uint so captured images go to the host and arrive through
            // ObjectEventHandler.
            err = EDSDK.EdsSetPropertyData(this.camera, (uint)CameraPropertyName.SaveTo, 0, 4, (uint)SaveTo.Host);
            SE.Throw(err);
            this.SetPcHddCapacity();

            this[CameraPropertyName.AeMode].IsEnabled = false;

            this[CameraPropertyName.OwnerName].CanWrite = true;
            this[CameraPropertyName.Artist].CanWrite = true;
            this[CameraPropertyName.Copyright].CanWrite = true;

            // Applies the control enabling rules for the current AE mode once, since property
            // events raised during session opening were ignored.
            this.OnPropertyChanged(Mars.quariVia.SLR.CameraPropertyName.AeMode);
        }

        /// <summary>
        /// Tells the camera the host has int.MaxValue free clusters of 0x1000 bytes, with Reset set
        /// to 1. Unless IsSupportPcHddCapacityAutoUiLock is true, the camera UI is locked before
        /// the call and unlocked after it, each followed by a 200 ms pause.
        /// </summary>
        private void SetPcHddCapacity()
        {
            uint err;

            if (!IsSupportPcHddCapacityAutoUiLock)
            {
                err = EDSDK.EdsSendStatusCommand(camera, (uint)CameraState.UILock, 0);
                SE.Throw(err);
                Thread.Sleep(200);
            }

            EDSDK.EdsCapacity capacity = new EDSDK.EdsCapacity
                {
                    NumberOfFreeClusters = int.MaxValue,
                    BytesPerSector = 0x1000,
                    Reset = 1,
                };
            err = EDSDK.EdsSetCapacity(this.camera, capacity);
            SE.Throw(err);
            if (!IsSupportPcHddCapacityAutoUiLock)
            {
                err = EDSDK.EdsSendStatusCommand(camera, (uint)CameraState.UIUnlock, 0);
                SE.Throw(err);
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        /// <exception cref="ObjectDisposedException">DisposeMessage</exception>
        public void Start()
        {
            // A non-null thread means Start already ran and Stop has not cleared it. A second call
            // is ignored.
            if (this.thread != null)
            {
                return;
            }

            if (this.IsRunning)
            {
                return;
            }

            if (this.camera == IntPtr.Zero)
            {
                throw new Mars.Common.Exeptions.MarsInternalException();
            }

            // Created before the thread starts, so WorkerThread finds a non-null stopEvent on
            // entry.
            this.stopEvent = new ManualResetEvent(false);
            lock (this.syncRoot)
            {
                this.thread = new Thread(new ThreadStart(this.WorkerThread))
                    {
                        Name = "slr camera thread",
                        IsBackground = true,
                    };
                // Preloading, live view enabling and thread start happen under one lock hold, so
                // the worker's first GetFrame cannot run until live view output is set.
                foreach (CameraProperty item in this.properties.Values)
                {
                    item.PropPreloadValues();
                }

                this.ChangeLiveViewMode(true);

                this.thread.Start();
            }

            // Enabled from Bugzilla #0015631
            this.SetLawL();
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        /// <exception cref="ObjectDisposedException">DisposeMessage</exception>
        public void Stop()
        {
            if (this.thread == null)
            {
                return;
            }
            // The thread is stopped before live view output is switched off, so no frame
            // download is in flight when the output device changes. StopThread is not called
            // under syncRoot, because the worker may be waiting for it in GetFrame.
            this.StopThread();
            lock (this.syncRoot)
            {
                // ChangeLiveViewMode swallows its own errors, so Stop does not throw from this
                // step.
                this.ChangeLiveViewMode(false);
            }
        }

        private void StopThread()
        {
            Thread worker;
            lock (this.syncRoot)
            {
                if (this.stopEvent != null)
                {
                    // Ends the worker's WaitOne loop. OnNewFrame also checks this event and drops
                    // frames once it is set.
                    this.stopEvent.Set();
                }

                worker = this.thread;
            }

            // Joined outside syncRoot, so a worker waiting for it in GetFrame can finish its frame
            // and see the stop. StopThread can run on the worker thread itself, through a property
            // change handled during a frame. Joining the current thread would never return.
            if ((worker != null) && (worker.ManagedThreadId != Thread.CurrentThread.ManagedThreadId))
            {
                worker.Join();
            }

            lock (this.syncRoot)
            {
                // When StopThread ran on the worker itself, the worker finds stopEvent null after
                // its frame and leaves the loop.
                this.thread = null;

                if (this.stopEvent != null)
                {
                    this.stopEvent.Close();
                    this.stopEvent = null;
                }
            }
        }

        /// <summary>
        /// Logs every property event and returns EDS_ERR_OK in every case, including events ignored
        /// during session opening and event kinds not handled by the switch.
        /// </summary>
        private uint PropertyEventHandler(uint inEvent, uint inPropertyId, uint inParam, IntPtr inContext)
        {
            PropertyEvent property_event = (PropertyEvent)inEvent;
            CameraPropertyName propid = (CameraPropertyName)inPropertyId;
            Log.InfoFormat("{0}: {1}", property_event, propid);

            if (this.waitSessionOpening)
            {
                return EDSDK.EDS_ERR_OK;
            }

            switch (property_event)
            {
                case PropertyEvent.PropertyChanged:
                    this.OnPropertyChanged(propid);
                    break;

                case PropertyEvent.PropertyDescChanged:
                    this.OnPropertyDescChanged(propid);
                    break;
            }

            return (uint)EDSDK.EDS_ERR_OK;
        }

        /// <summary>
        /// When body shots are accepted and no capture is pending, every object event starts the
        /// download worker if it is idle, whatever the event kind. Otherwise only transfer requests
        /// during a capture are downloaded. A transfer during a fake capture is cancelled and
        /// restarts live view. Any other event is cancelled and released.
        /// </summary>
        private uint ObjectEventHandler(uint inEvent, IntPtr inRef, IntPtr inContext)
        {
            ObjectEvent objectEvent = (ObjectEvent)inEvent;
            if (this.AcceptShootingFromCamera && !this.waitFakeCapture && !this.waitCapture)
            {
                if (!this.captureWorker.IsBusy)
                {
                    // The worker takes ownership of inRef and releases it in its finally. Every
                    // other branch cancels and releases it here.
                    this.captureWorker.RunWorkerAsync(inRef);
                }
                else
                {
                    EDSDK.EdsDownloadCancel(inRef);
                    EDSDK.EdsRelease(inRef);
                    Log.Info("ItemRequestTransfer ignored (worker.IsBusy)");
                }

                return EDSDK.EDS_ERR_OK;
            }

            Log.InfoFormat("ObjectEvent: {0}", objectEvent);

            if (!this.waitCapture && !this.waitFakeCapture)
            {
                EDSDK.EdsDownloadCancel(inRef);
                EDSDK.EdsRelease(inRef);
                Log.Info("ItemRequestTransfer ignored");
            }
            else
            {
                if ((objectEvent == ObjectEvent.DirItemRequestTransfer) || (objectEvent == ObjectEvent.DirItemRequestTransferDT))
                {
                    if (this.waitFakeCapture)
                    {
                        EDSDK.EdsDownloadCancel(inRef);
                        EDSDK.EdsRelease(inRef);
                        this.waitFakeCapture = false;
                        // Ends the UpdateAeAf pause: the flag is cleared before Start, so the
                        // frame thread's PlayingFinished logic behaves normally again.
                        this.Start();
                    }
                    else if (!this.captureWorker.IsBusy)
                    {
                        this.captureWorker.RunWorkerAsync(inRef);
                    }
                    else
                    {
                        EDSDK.EdsDownloadCancel(inRef);
                        EDSDK.EdsRelease(inRef);
                        Log.Info("ItemRequestTransfer ignored (worker.IsBusy)");
                    }
                }
                else
                {
                    EDSDK.EdsDownloadCancel(inRef);
                    EDSDK.EdsRelease(inRef);
                }
            }
            return EDSDK.EDS_ERR_OK;
        }

        /// <summary>
        /// Runs on SDK callbacks and also from CameraCommunicationError with a synthetic Shutdown.
        /// StateChanged is raised for every event, including after Terminate has run.
        /// </summary>
        private uint StateEventHandler(uint inEvent, uint inParameter, IntPtr inContext)
        {
            StateEvent stateEvent = (StateEvent)inEvent;
            Log.InfoFormat("StateEvent: {0}", stateEvent);

            StateChangedEventHandler handler;
            switch (stateEvent)
            {
                case StateEvent.Shutdown:
                case StateEvent.InternalError:
                    {
                        this.Terminate();
                    }
                    break;
                case StateEvent.CaptureError:
                    // A capture error is reported with an empty file name only when no download is
                    // running. A running download reports through its own completion instead.
                    if (!this.captureWorker.IsBusy)
                    {
                        this.OnCaptureCompleted(string.Empty, new MarsCaptureException());
                    }
                    break;
            }

            handler = this.StateChanged;
            if (handler != null)
            {
                handler(stateEvent, inParameter);
            }

            return EDSDK.EDS_ERR_OK;
        }

        /// <summary>
        /// Throws MarsSlrException when Init has not set a handle or Terminate has cleared it. The
        /// command is logged by number.
        /// </summary>
        private void SendCommand(uint command, int parameter)
        {
            lock (this.syncRoot)
            {
                if (this.camera == IntPtr.Zero)
                {
                    throw new MarsSlrException(Resources.CameraNotInit);
                }
                Log.InfoFormat("SendCommand: {0}", command);
                uint err = EDSDK.EdsSendCommand(this.camera, command, parameter);
                SE.Throw(err);
            }
        }

        /// <summary>
        /// Updates the ae af.
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        public void UpdateAeAf()
        {
            // Set before Stop so OnPlayingFinished suppresses PlayingFinished for this pause. If
            // the camera then requests a transfer, ObjectEventHandler cancels it, clears the flag
            // and calls Start.
            this.waitFakeCapture = true;
            this.Stop();
            try
            {
                this.PressShutterButton(ShutterButton.Off);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                // On failure, live view is restarted and the flag cleared before the exception is
                // rethrown.
                this.waitFakeCapture = false;
                this.Start();

                throw;
            }
        }

        private void PressShutterButton(ShutterButton shutterButton)
        {
            this.SendCommand((uint)shutterButton, 0);
        }

        /// <summary>
        /// Drive lens motor.
        /// </summary>
        /// <param name="driveLens">ref. <see cref="DriveLens"/>.</param>
        /// <exception cref="ObjectDisposedException"></exception>
        public void DoDriveLens(DriveLens driveLens)
        {
            this.SendCommand(EDSDK.CameraCommand_DriveLensEvf, (int)driveLens);
        }

        /// <summary>
        /// Sets the focus position.
        /// </summary>
        /// <param name="location">The position.</param>
        /// <exception cref="ObjectDisposedException"></exception>
        public void SetFocusPosition(Point location)
        {
            // Writes the point to the ZoomPosition property, sized by Marshal.SizeOf of the SDK
            // point struct.
            var touchFocus = new EDSDK.EdsPoint { x = location.X, y = location.Y };

            uint err;

            lock (this.syncRoot)
            {
                err = EDSDK.EdsSetPropertyData(this.camera, (uint)CameraPropertyName.ZoomPosition, 0, Marshal.SizeOf(touchFocus), touchFocus);
                SE.Throw(err);
            }
        }

        /// <summary>
        /// People touch on Disply LCD to white balance
        /// </summary>
        /// <param name="point">On disply LCD,ref. <see cref="Point"/>.</param>
        /// <exception cref="ObjectDisposedException"></exception>
        public void ClickWB(Point point)
        {
            uint err;
            lock (this.syncRoot)
            {
                // Writes -1 as a 4-byte white balance value before the click command is sent.
                err = EDSDK.EdsSetPropertyData(this.camera, (uint)CameraPropertyName.WhiteBalance, 0, 4, (-1));
                SE.Throw(err);
            }
            // Packs X into the high 16 bits and Y into the low 16 bits; for example, (100, 50)
            // gives 100 * 65536 + 50 = 6553650. Y is ORed in without a mask, so it must lie in
            // 0..65535 to leave X intact.
            int value = (point.X << 16) | point.Y;
            this.SendCommand(EDSDK.CameraCommand_ClickWB, value);
        }

        /// <summary>
        /// Popup the built-in flash
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        public void PopUpBuiltInFlash()
        {
            this.SendCommand(EDSDK.CameraCommand_PopupBuiltinFlash, 0);
        }

        /// <summary>
        /// Get/Set Lcd is on the outside of the camera
        /// </summary>
        public bool CameraBodyControlLCD
        {
            get
            {
                return Settings.Default.CameraBodyControlLCD;
            }
            set
            {
                // The setting is saved before live view is reapplied, because ChangeLiveViewMode
                // reads the TFT choice from Settings.Default.
                Settings.Default.CameraBodyControlLCD = value;
                Settings.Default.Save();
                this.UpdateLiveViewMode();
            }
        }

        /// <summary>
        /// Tries up to five times and sleeps 300 ms after each busy reply. Any other code is passed
        /// to SE.Throw and the method returns. After five busy replies, about 1.5 s of sleeping,
        /// the last busy code is passed there too.
        /// </summary>
        private void GetPropertyDataBusyWait(IntPtr inRef, uint inPropertyID, int inParam, out uint outPropertyData)
        {
            uint err = 0;
            outPropertyData = 0;

            for (int wait = 0; wait < 5; wait++)
            {
                err = EDSDK.EdsGetPropertyData(inRef, inPropertyID, inParam, out outPropertyData);
                if (err != (uint)EDSDK.EDS_ERR_DEVICE_BUSY)
                {
                    SE.Throw(err);
                    return;
                }

                Thread.Sleep(300);
            }

            SE.Throw(err);
        }

        /// <summary>
        /// Same retry scheme as GetPropertyDataBusyWait: five tries with 300 ms sleeps on busy
        /// replies.
        /// </summary>
        private void SetPropertyDataBusyWait(IntPtr inRef, uint inPropertyID, int inParam, int inPropertySize, object inPropertyData)
        {
            uint err = 0;

            for (int wait = 0; wait < 5; wait++)
            {
                err = EDSDK.EdsSetPropertyData(inRef, inPropertyID, inParam, inPropertySize, inPropertyData);
                if (err != (uint)EDSDK.EDS_ERR_DEVICE_BUSY)
                {
                    SE.Throw(err);
                    return;
                }
                Thread.Sleep(300);
            }

            SE.Throw(err);
        }

        /// <summary>
        /// Does nothing without a handle or while a capture or fake capture is pending, so a
        /// changed LCD setting is not applied then.
        /// </summary>
        private void UpdateLiveViewMode()
        {
            if (this.camera == IntPtr.Zero)
            {
                return;
            }
            if (this.waitFakeCapture || this.waitCapture)
            {
                return;
            }

            this.ChangeLiveViewMode(true);
        }

        /// <summary>
        /// Enabling turns on EVF mode first, then reads the output mask, sets PC and sets or clears
        /// TFT from the LCD setting. For example, TFT alone with the setting off becomes PC alone.
        /// Disabling clears both bits and only then turns EVF mode off. Errors are logged and not
        /// rethrown.
        /// </summary>
        private void ChangeLiveViewMode(bool enable)
        {
            // Only disabling returns early on a null handle; enabling proceeds, and any SDK error
            // ends in the catch below.
            if (!enable && this.camera == IntPtr.Zero)
            {
                return;
            }
            try
            {
                uint dataEvfOutputDevice;
                lock (this.syncRoot)
                {
                    if (enable)
                    {
                        SetPropertyDataBusyWait(this.camera, EDSDK.PROP_Evf_Mode, 0, 4, 1);
                    }

                    GetPropertyDataBusyWait(this.camera, EDSDK.PROP_Evf_OutputDevice, 0, out dataEvfOutputDevice);
                    if (enable)
                    {
                        dataEvfOutputDevice |= EDSDK.EvfOutputDevice.PC;
                        if (Settings.Default.CameraBodyControlLCD)
                        {
                            dataEvfOutputDevice |= EDSDK.EvfOutputDevice.TFT;
                        }
                        else
                        {
                            dataEvfOutputDevice &= ~EDSDK.EvfOutputDevice.TFT;
                        }
                    }
                    else
                    {
                        dataEvfOutputDevice &= ~EDSDK.EvfOutputDevice.PC;
                        dataEvfOutputDevice &= ~EDSDK.EvfOutputDevice.TFT;
                    }
                    SetPropertyDataBusyWait(this.camera, EDSDK.PROP_Evf_OutputDevice, 0, 4, dataEvfOutputDevice);
                    if (!enable)
                    {
                        SetPropertyDataBusyWait(this.camera, EDSDK.PROP_Evf_Mode, 0, 4, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("ChangeLiveViewMode exception: " + ex.Message);
                Log.Error(ex.StackTrace);
            }
        }

        private void Terminate()
        {
            // Clearing both flags first means a capture left pending cannot keep
            // ObjectEventHandler routing transfers after a re-Init.
            this.waitFakeCapture = false;
            this.waitCapture = false;

            try
            {
                // Each teardown step has its own try, so a failure in one step does not skip the
                // rest.
                foreach (CameraProperty item in this.properties.Values)
                {
                    item.SetCamera(null);
                }
            }
            catch
            { }

            try
            {
                // Runs while the handle is still set, so Stop can still switch live view output
                // off.
                this.Stop();
            }
            catch
            { }

            try
            {
                if (this.gcHandleState.IsAllocated)
                {
                    this.gcHandleState.Free();
                    if (this.camera != IntPtr.Zero)
                    {
                        EDSDK.EdsSetCameraStateEventHandler(this.camera, EDSDK.StateEvent_All, null, IntPtr.Zero);
                    }
                }
            }
            catch
            { }

            try
            {
                if (this.gcHandleObject.IsAllocated)
                {
                    this.gcHandleObject.Free();
                    if (this.camera != IntPtr.Zero)
                    {
                        EDSDK.EdsSetObjectEventHandler(this.camera, EDSDK.ObjectEvent_All, null, IntPtr.Zero);
                    }
                }
            }
            catch
            { }

            try
            {
                if (this.gcHandleProperty.IsAllocated)
                {
                    this.gcHandleProperty.Free();
                    if (this.camera != IntPtr.Zero)
                    {
                        EDSDK.EdsSetPropertyEventHandler(this.camera, EDSDK.PropertyEvent_All, null, IntPtr.Zero);
                    }
                }
            }
            catch
            { }

            // Later calls, such as a Dispose after a shutdown event, return here once the handle
            // is cleared.
            if (this.camera == IntPtr.Zero)
            {
                return;
            }
            try
            {
                EDSDK.EdsCloseSession(this.camera);
                EDSDK.EdsRelease(this.camera);
            }
            catch 
            { }
            // Cleared even if closing or releasing threw, so the handle is not closed twice.
            this.camera = IntPtr.Zero;
        }

        private void OnPlayingFinished(Exception exception)
        {
            // A ThreadAbortException counts as a normal finish, so subscribers get null.
            if (exception is ThreadAbortException)
            {
                exception = null;
            }

            Common.Interfaces.PlayingFinishedEventHandler<CameraInfo, ImageInfo> handler = this.PlayingFinished;
            // Suppressed during a fake capture, because UpdateAeAf restarts live view afterwards.
            if ((handler == null) || this.waitFakeCapture)
            {
                return;
            }

            handler(this, exception);
        }

        private void OnPlayingStarted()
        {
            Common.Interfaces.PlayingStartedEventHandler<CameraInfo, ImageInfo> handler = this.PlayingStarted;
            if (handler == null)
            {
                return;
            }

            handler(this);
        }

        private void OnNewFrame(Bitmap frame, ImageInfo imageInfo)
        {
            Common.Interfaces.NewFrameEventHandler<CameraInfo, ImageInfo> handler = this.NewFrame;
            // Once a stop is signalled, or when no one subscribes, the frame is disposed and
            // dropped.
            if ((this.stopEvent.WaitOne(0, true)) || (handler == null))
            {
                frame.Dispose();
                return;
            }

            // The frame is disposed after the handler returns or throws, so subscribers must copy
            // it if they need it beyond the call.
            try
            {
                handler(this, frame, imageInfo);
            }
            finally
            {
                frame.Dispose();
            }
        }

        /// <summary>
        /// Polls for a frame about every 100 ms until stopEvent is set. An exception inside the
        /// loop waits up to one second, returning early on a stop, is logged, and the loop goes on.
        /// Only exceptions outside the loop reach PlayingFinished as an error.
        /// </summary>
        private void WorkerThread()
        {
            try
            {
                this.OnPlayingStarted();
                if (this.stopEvent != null)
                {
                    while (!this.stopEvent.WaitOne(100, true))
                    {
                        try
                        {
                            Bitmap bitmap;
                            ImageInfo imageInfo;
                            this.GetFrame(out bitmap, out imageInfo);

                            // StopThread may have closed and cleared the event while GetFrame held
                            // the lock.
                            if (this.stopEvent == null)
                            {
                                break;
                            }
                            if (this.stopEvent.WaitOne(0, true))
                            {
                                break;
                            }

                            if (bitmap != null)
                            {
                                this.OnNewFrame(bitmap, imageInfo);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (this.stopEvent != null)
                            {
                                this.stopEvent.WaitOne(1000, true);
                            }
                            Log.Error("WorkerThread main loop exception: " + ex.Message);
                            Log.Error(ex.StackTrace);
                        }
                        if (this.stopEvent == null)
                        {
                            break;
                        }
                    }
                }
                this.OnPlayingFinished(null);
            }
            catch (Exception ex)
            {
                Log.Error("WorkerThread exception: " + ex.Message);
                Log.Error(ex.StackTrace);
                this.OnPlayingFinished(ex);
            }
        }

        /// <summary>
        /// Holds syncRoot for the whole download, which is why StopThread joins outside the lock.
        /// The SDK stream bytes are copied into a managed array and decoded. The image is then
        /// drawn into a new bitmap, because a Bitmap built from a stream needs that stream kept
        /// open and this one is disposed here.
        /// </summary>
        private void GetFrame(out Bitmap resBitmap, out ImageInfo imageInfo)
        {
            lock (this.syncRoot)
            {
                resBitmap = null;
                imageInfo = null;
                IntPtr stream;
                uint err = EDSDK.EdsCreateMemoryStream(0, out stream);
                SE.Throw(err);
                try
                {
                    IntPtr evfImage;
                    err = EDSDK.EdsCreateEvfImageRef(stream, out evfImage);
                    SE.Throw(err);
                    try
                    {
                        err = EDSDK.EdsDownloadEvfImage(this.camera, evfImage);
                        SE.Throw(err);
                        IntPtr pointerAPI;
                        err = EDSDK.EdsGetPointer(stream, out pointerAPI);
                        SE.Throw(err);
                        ulong length;
                        err = EDSDK.EdsGetLength(stream, out length);
                        SE.Throw(err);
                        byte[] buffer = new byte[length];
                        // The length is cast to int, so a stream over int.MaxValue bytes would not
                        // copy.
                        Marshal.Copy(pointerAPI, buffer, 0, (int)length);
                        using (MemoryStream ms = new MemoryStream(buffer))
                        {
                            using (Bitmap bitmap = new Bitmap(ms))
                            {
                                var width = bitmap.Width;
                                var height = bitmap.Height;
                                imageInfo = GetImageInfo(evfImage, new Size(width, height));
                                resBitmap = new Bitmap(width, height);
                                using (Graphics g = Graphics.FromImage(resBitmap))
                                {
                                    g.DrawImage(bitmap, 0, 0);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The image reference is released before the stream it was created on, in
                        // the reverse order of creation.
                        EDSDK.EdsRelease(evfImage);
                    }
                }
                finally
                {
                    EDSDK.EdsRelease(stream);
                }
            }
        }

        /// <summary>
        /// Reads the zoom as a uint, the zoom position as an SDK point and the zoom rectangle as an
        /// SDK size from the live view image. Each value uses its own unmanaged buffer, freed in a
        /// finally. ImageInfo receives the decoded frame size next to these values.
        /// </summary>
        private static ImageInfo GetImageInfo(IntPtr imagePtr, Size liveSize)
        {
            var point_api_size = Marshal.SizeOf(typeof(EDSDK.EdsPoint));
            var size_api_size = Marshal.SizeOf(typeof(EDSDK.EdsSize));
            var rect_api_size = Marshal.SizeOf(typeof(EDSDK.EdsRect));

            var unmanagedPointer1 = Marshal.AllocHGlobal(sizeof(uint));
            uint err;
            uint zoom;

            try
            {
                err = EDSDK.EdsGetPropertyData(imagePtr, (uint)CameraPropertyName.Zoom, 0, sizeof(uint), unmanagedPointer1);
                SE.Throw(err);
                zoom = (uint)Marshal.PtrToStructure(unmanagedPointer1, typeof(uint));
            }
            finally
            {
                Marshal.FreeHGlobal(unmanagedPointer1);
            }

            var unmanagedPointer2 = Marshal.AllocHGlobal(point_api_size);
            EDSDK.EdsPoint pos;
            try
            {
                err = EDSDK.EdsGetPropertyData(imagePtr, (uint)CameraPropertyName.ZoomPosition, 0, point_api_size, unmanagedPointer2);
                SE.Throw(err);
                pos = (EDSDK.EdsPoint)Marshal.PtrToStructure(unmanagedPointer2, typeof(EDSDK.EdsPoint));
            }
            finally
            {
                Marshal.FreeHGlobal(unmanagedPointer2);
            }

            var unmanagedPointer3 = Marshal.AllocHGlobal(size_api_size);
            EDSDK.EdsSize zoomRect;
            try
            {
                err = EDSDK.EdsGetPropertyData(imagePtr, (uint)CameraPropertyName.ZoomRect, 0, size_api_size, unmanagedPointer3);
                SE.Throw(err);
                zoomRect = (EDSDK.EdsSize)Marshal.PtrToStructure(unmanagedPointer3, typeof(EDSDK.EdsSize));
            }
            finally
            {
                Marshal.FreeHGlobal(unmanagedPointer3);
            }

            var unmanagedPointer4 = Marshal.AllocHGlobal(rect_api_size);
            try
            {
                err = EDSDK.EdsGetPropertyData(imagePtr, (uint)CameraPropertyName.View, 0, rect_api_size, unmanagedPointer4);
                SE.Throw(err);
            }
            finally
            {
                Marshal.FreeHGlobal(unmanagedPointer4);
            }
            return new ImageInfo(liveSize, new Size(zoomRect.width, zoomRect.height), (Zoom)zoom, new Point(pos.x, pos.y));
        }

        /// <summary>
        /// If the shutter button is half-pressed down, capturing cannot be performed.
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        public void BeginCapture()
        {
            // The whole setup runs under one lock hold, so the frame thread's GetFrame cannot
            // interleave with it.
            lock (this.syncRoot)
            {
                // A capture already pending makes further calls do nothing. If TakePicture fails,
                // the flag stays set until EndCapture or Terminate clears it.
                if (this.waitCapture)
                {
                    return;
                }
                // Set before the command is sent, so the camera's transfer request is routed to
                // captureWorker.
                this.waitCapture = true;
                this.waitFakeCapture = false;
                this[CameraPropertyName.DriveMode].Value = DriveMode.SingleFrame;
                this.SetLawL();
                // With autofocus enabled, live view is turned off and every property value is
                // pushed to the camera before the shot.
                if (Settings.Default.Autofocus)
                {
                    this.ChangeLiveViewMode(false);
                    foreach (CameraProperty item in this.properties.Values)
                    {
                        item.SendValueToCam();
                    }
                }
                this.SendCommand(EDSDK.CameraCommand_TakePicture, 0);
            }
        }

        /// <summary>
        /// Ends the capture.
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        public void EndCapture()
        {
            // Live view is restored here only when autofocus is enabled, matching BeginCapture,
            // which turns it off only in that case.
            this.waitCapture = false;
            this.waitFakeCapture = false;
            if (Settings.Default.Autofocus)
            {
                this.ChangeLiveViewMode(true);
            }
        }

        private void SetLawL()
        {
            // Enabled from Bugzilla #0015631
            // LR : ImageQuality - JPEG Largest + RAW
            // L  : ImageQuality - JPEG Largest
            CameraProperty iq = this[CameraPropertyName.ImageQuality];
            object value = iq.Value;

            // For Bugzilla #0016754
            if (value == null)
            {
                return;
            }

            ImageQuality currentIQ = (ImageQuality)value;
            string s = Enum.GetName(typeof(ImageQuality), currentIQ).ToLowerInvariant();
            // A current quality whose lowercase name has 'r' as its second character is replaced.
            // The saved LastImageQuality is used if it is above zero, otherwise SJ. For example,
            // "LR" gives "lr" and is replaced, while "L" is kept.
            if (s.Length >= 2 && s[1] == 'r')
            {
                // If LR, C can't use L.
                uint nextIQ;
                nextIQ = Settings.Default.LastImageQuality;
                if (nextIQ > 0)
                {
                    // There are quality setting .
                    iq.Value = (ImageQuality)nextIQ;
                    return;
                }

                // Not has quality setting .
                iq.Value = ImageQuality.SJ;
            }
        }

        //
        // CaptureWorkerOnDoWork + OnCaptureCompleted method download the saved data of camera.
        //
        private static void CaptureWorkerOnDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            // Runs on a worker thread and owns directoryItem, which the outer finally releases
            // even on failure. Exceptions reach CaptureWorkerOnRunWorkerCompleted through
            // args.Error.
            IntPtr directoryItem = (IntPtr)doWorkEventArgs.Argument;
            try
            {
                string tmpdir = AppInfo.TempDir;
                if (!Directory.Exists(tmpdir))
                {
                    Directory.CreateDirectory(tmpdir);
                }
                // A random name with the .cpt extension in AppInfo.TempDir; any file already at
                // that path is deleted first.
                string fileName = Path.Combine(tmpdir, Path.GetRandomFileName());
                fileName = Path.ChangeExtension(fileName, ".cpt");
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                EDSDK.EdsDirectoryItemInfo dirItemInfo;
                uint err = EDSDK.EdsGetDirectoryItemInfo(directoryItem, out dirItemInfo);
                SE.Throw(err);

                IntPtr stream = IntPtr.Zero;
                try
                {
                    err = EDSDK.EdsCreateFileStream(fileName, EDSDK.EdsFileCreateDisposition.CreateAlways, EDSDK.EdsAccess.ReadWrite, out stream);
                    SE.Throw(err);

                    // Downloads dirItemInfo.Size bytes into the file stream. A failed download is
                    // cancelled before the error code is passed on.
                    err = EDSDK.EdsDownload(directoryItem, dirItemInfo.Size, stream);
                    if (err != EDSDK.EDS_ERR_OK)
                    {
                        EDSDK.EdsDownloadCancel(directoryItem);
                        SE.Throw(err);
                    }
                    err = EDSDK.EdsDownloadComplete(directoryItem);
                    SE.Throw(err);

                    // Set only after EdsDownloadComplete, so the result names a finished file.
                    doWorkEventArgs.Result = fileName;
                }
                finally
                {
                    if (stream != IntPtr.Zero)
                    {
                        EDSDK.EdsRelease(stream);
                    }
                }
            }
            finally
            {
                if (directoryItem != IntPtr.Zero)
                {
                    EDSDK.EdsRelease(directoryItem);
                }
            }
        }

        private void CaptureWorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            // Result cannot be read after an error; the failure is reported with an empty name, as
            // for a capture error state.
            this.OnCaptureCompleted(args.Error == null ? (string)args.Result : string.Empty, args.Error);
        }

        private void OnCaptureCompleted(string fileName, Exception error)
        {
            var handler = CaptureCompleted;
            if (handler == null)
                return;

            // canceled is computed when the download completes, from the flags at that moment.
            handler(fileName, error, !waitCapture && AcceptShootingFromCamera);
        }

        /// <summary>
        /// Reports the message, then runs the same path as a camera shutdown: Terminate, then
        /// StateChanged with Shutdown.
        /// </summary>
        private void CameraCommunicationError()
        {
            if (ErrorMessage != null)
                ErrorMessage(Resources.Camera_CommunicationError);
            this.StateEventHandler((uint)StateEvent.Shutdown, 0, IntPtr.Zero);
        }

        /// <summary>
        /// Releases the unmanaged resources and disposes of the managed resources used by the <see cref="Camera"/>.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The worker is disposed only on the Dispose path. Terminate runs on both paths, and
        /// disposed is set afterwards, so a second call returns at once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }
            if (disposing)
            {
                if (this.captureWorker != null)
                {
                    this.captureWorker.Dispose();
                    this.captureWorker = null;
                }
            }
            this.Terminate();
            this.disposed = true;

            // Notify of disposal
            if (this.Disposed != null)
            {
                // Raised on both paths, so from the finalizer it fires on the finalizer thread.
                this.Disposed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="Camera"/> is reclaimed by garbage collection.
        /// </summary>
        ~Camera()
        {
            this.Dispose(false);
        }
    }
}
