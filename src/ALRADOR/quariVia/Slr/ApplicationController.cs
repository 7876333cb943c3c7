/*
 * Connects one SLR camera at a time to the capture pipeline. It passes the camera's preview frames
 * and start events to the Worker, turns shutter-button presses into capture requests and saves
 * device property changes into user settings. ConnectCamera opens the camera, wires its events,
 * pushes the saved settings to the device and starts preview. CameraDisposed runs when the device
 * closes: it unwires everything and clears the camera field, so later calls see no camera.
 * CaptureImage returns before the shot finishes, and a continuation writes the image to a temp
 * file and hands it to the Worker. Profile changes resend the saved settings to an open camera.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reactive.Linq;
using System.Runtime.InteropServices;

using Mars.quariVia.Core.Processing;
using Mars.Common.Logging;

using LORRATRO;
using Mars.quariVia.Core;
using Mars.Common.Tools;
using Mars.quariVia.Core.Services;

namespace ALRADOR.quariVia.Slr
{

    public class ApplicationController : ApplicationControllerBase
    {
        private SlrCamera camera;
        /// <summary>
        /// Battery level at which the last low-battery warning was shown; it is reset to 0 on each
        /// connect so that a new camera can warn again.
        /// </summary>
        private uint prevLowBatteryLevel;

        /// <summary>
        /// Tells listeners to re-read camera properties; it fires after the saved settings are
        /// pushed and after every device property change.
        /// </summary>
        private readonly System.Reactive.Subjects.Subject<System.Reactive.Unit>
            cameraPropertyChanged = new System.Reactive.Subjects.Subject<System.Reactive.Unit>();

        public System.IObservable<System.Reactive.Unit> CameraPropertyChanged => cameraPropertyChanged;

        public int Zoom { get; set; } = 5;
        public int MaxZoom = 10;

        public ICameraErrorHanlder CameraErrorHandler { get; set; }
        public IMessagingService MessagingService { get; set; }

        public ApplicationController(Worker worker)
        {
            this.worker = worker;
            // Static event subscription: a profile switch resends the saved settings to whichever
            // camera is open.
            SLRModuleAppSettings.ProfileChanged += ProfileChanged;
            PreviewFrameSize = new System.Drawing.Size(320, 240);
        }

        public override void ConnectCamera(ICameraInfo cameraInfo)
        {
            // Selecting the camera that is already open does nothing.
            if (camera?.ID == cameraInfo.ID)
            {
                return;
            }

            try
            {
                // Order matters: the previous camera is released first, events are wired before
                // Start so its synchronous PlayingStarted reaches the Worker, and saved settings
                // are applied before preview begins.
                DisposeCamera();
                // The cast needs a CameraInfo from this module's CameraList; any other ICameraInfo
                // throws InvalidCastException, which the catch below logs.
                camera = ((CameraInfo)cameraInfo).OpenCamera();
                SubscribeToCameraEvents();
                SendSavedParamsToCamera();
                Mars.quariVia.Core.Properties.Settings.Default.CameraName = cameraInfo.ID;
                camera.Start();
                OnCameraConnected(camera.DisplayName);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Camera open error: {0}", ex);

                //if message dialog is open and scanning starts, this disque causes
                //a problem to corrupting the message dialog. This appeared in 3.4.23
                //resolve by checking for null            
                if (camera != null)
                {
                    DisposeCamera();
                }
                else
                {
                    OnCameraDisconnected();
                }

            }
        }

        void SendSavedParamsToCamera()
        {
            // An empty saved value leaves the device's own setting in place; each call blocks
            // until the device has applied the value.
            if (Properties.Settings.Default.ImageQuality != "")
            {
                camera.Device.SetImageQuality(Properties.Settings.Default.ImageQuality).Wait();
            }

            if (Properties.Settings.Default.WhiteBalance != "")
            {
                camera.Device.SetWhiteBalance(Properties.Settings.Default.WhiteBalance).Wait();
            }

            if (Properties.Settings.Default.MeteringMode != "")
            {
                camera.Device.SetMeteringMode(Properties.Settings.Default.MeteringMode).Wait();
            }

            // Autofocus is switched on every time, whatever the saved Autofocus setting says.
            camera.Device.SetAutofocus(true).Wait();

            // After the saved values are applied, a Color temperature white balance is replaced
            // with Auto.
            if (camera.Device.WhiteBalance == "Color temperature")
            {
                camera.Device.SetWhiteBalance("Auto").Wait();
            }

            cameraPropertyChanged.OnNext(System.Reactive.Unit.Default);
        }

        void SubscribeToCameraEvents()
        {
            prevLowBatteryLevel = 0;

            camera.NewFrame += CameraNextFrame;
            camera.PlayingStarted += CameraPlayingStarted;
            camera.PlayingFinished += CameraDisposed;
            camera.PropertyChanged += PropertyChangedByCamera;
            camera.Device.ShootButtonPressed += CameraShootButtonPressed;

            // Only changes to false get through, since SlrCamera raises this event only on a
            // change, and the warning runs on the thread pool rather than on the device's event
            // thread.
            Observable.FromEventPattern<Mars.Common.Tools.EventArgs<bool>>(
                    h => camera.AutoStateChanged += h,
                    h => camera.AutoStateChanged -= h)
                .Select(e => e.EventArgs.Data)
                .Where(autoState => !autoState)
                .ObserveOn(System.Reactive.Concurrency.TaskPoolScheduler.Default)
                .Subscribe(_ => WarnAutoState());
        }

        void UnsubscribeFromCameraEvents()
        {
            camera.NewFrame -= CameraNextFrame;
            camera.PlayingStarted -= CameraPlayingStarted;
            camera.PlayingFinished -= CameraDisposed;
            camera.PropertyChanged -= PropertyChangedByCamera;
            camera.Device.ShootButtonPressed -= CameraShootButtonPressed;
        }

        void CameraNextFrame(object sender, NewFrameEventArgs e)
        {
            worker.CameraNextFrame(e.Frame);
        }

        void CameraPlayingStarted(object sender, EventArgs e)
        {
            worker.CameraPlayingStarted();
        }

        void PropertyChangedByCamera(object sender, uint propertyId)
        {
            if (camera == null)
            {
                return;
            }

            // Every device property change writes all four values back to the settings and saves
            // them, keeping the stored profile in step with the camera body.
            Properties.Settings.Default.ImageQuality = camera.Device.ImageQuality;
            Properties.Settings.Default.WhiteBalance = camera.Device.WhiteBalance;
            Properties.Settings.Default.MeteringMode = camera.Device.MeteringMode;
            Properties.Settings.Default.Autofocus = camera.Device.Autofocus;
            Properties.Settings.Default.Save();

            var batteryLevel = camera.Device.BatteryLevel;
            // Warns once per distinct level at or below 30 while on battery: for example, 30 warns
            // and stores 30, a second 30 stays silent and 29 warns again.
            if (!camera.Device.IsACPower && batteryLevel <= 30 && batteryLevel != prevLowBatteryLevel)
            {
                CameraErrorHandler.HandleError(CameraError.LowBatteryLevel);
                Log.Warn("Displayed low battery warning to user");

                prevLowBatteryLevel = batteryLevel;
            }

            cameraPropertyChanged.OnNext(System.Reactive.Unit.Default);
        }

        private void WarnAutoState()
        {
            try
            {
                // Queues the warning dialog to show at most once, when CameraConnected next
                // reports false; the camera is then disposed, and any exception is only logged.
                CameraConnected
                    .Select(connected => new { camera, connected })
                    .DistinctUntilChanged()

                    .Where(x => !x.connected)
                    .ObserveOn(System.Reactive.Concurrency.TaskPoolScheduler.Default)

                    .Select(_ => MessagingService.WarnDialog(Properties.Resources.ID_SLR_Camera_Restriction))
                    .Take(1)

                    .Subscribe(reconnect => { });

                DisposeCamera();
            }
            catch (Exception ex)
            {
                Log.WarnFormat("Error in WarnAutoState: {0}", ex.ToString());
            }

        }

        void DisposeCamera()
        {
            camera?.Dispose();
        }

        void CameraDisposed(object sender, EventArgs e)
        {
            // The device error is read before the field is cleared, and the lambda defers building
            // the message until the handler asks for it.
            UnsubscribeFromCameraEvents();
            var error = camera.Device.CameraError;
            // Clearing the field makes IsCameraConnected false and turns the null-guarded members
            // into no-ops.
            camera = null;

            if (error != null)
            {
                OnCameraDisconnected(false, () => error.Message);
            }
            else
            {
                OnCameraDisconnected();
            }
        }

        void CameraShootButtonPressed(object sender, EventArgs e)
        {
            OnImageCaptureRequested();
        }

        public override string CurrentCameraID => camera?.ID;
        public override bool IsCameraConnected => camera != null;

        public SlrCamera Camera => camera;

        public override void Initialize()
        {
            base.Initialize();
            // Turns off the inherited preview resizing step after base initialisation.
            previewResizingProcessor.IsEnabled = false;
        }

        public override void Stop()
        {
            DisposeCamera();
        }

        public override void Pause()
        {
            // Pausing only drops preview frames inside SlrCamera; the device keeps running.
            camera?.Pause(true);
        }

        public override void Resume()
        {
            camera?.Pause(false);
        }

        public override bool CaptureImage(ICaptureDestination destination)
        {
            // With no camera, returns true at once without shooting.
            if (camera == null)
            {
                //sometimes when camera removed, focus request may still be blocked
                return true;
            }

            if (Mars.quariVia.Core.Protection.ProtectionStatus.GuardantKey != null)
            {
                Mars.quariVia.Core.Protection.GuardantCheck.HandleStrict();
            }

            // The shot runs asynchronously and this method returns false before it finishes; the
            // continuation reports the outcome through CameraOnCaptureFailed or
            // CameraOnCaptureCompleted.
            camera.Capture().ContinueWith(t =>
            {
                if (t.IsCompleted)
                {
                    // A faulted or cancelled capture has no result and is reported like a null one.
                    var result = t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion ? t.Result : null;
                    if (result == null || result.FocusFailed)
                    {
                        Log.Warn("Focus failed on shoot");

                        // A result with FocusFailed maps to ShootingFocusFailed; a missing result
                        // maps to ShootingGeneric.
                        if (result != null && result.FocusFailed)
                        {
                            CameraOnCaptureFailed(CameraError.ShootingFocusFailed);
                        }
                        else
                        {
                            CameraOnCaptureFailed(CameraError.ShootingGeneric);
                        }

                        return;
                    }

                    var imageFile = IOUtils.TempFileNameForCapture();
                    // CreateNew throws if the temp path already exists instead of overwriting that
                    // file.
                    using (var fs = new System.IO.FileStream(imageFile, System.IO.FileMode.CreateNew))
                    {
                        fs.Write(result.Data, 0, result.Data.Length);
                    }

                    CameraOnCaptureCompleted(imageFile, destination);
                }
            });

            return false;
        }

        public void PopUpFlash()
        {
            camera?.Device.PopUpBuiltInFlash();
        }

        void CameraOnCaptureFailed(CameraError error)
        {
            // The error handler is told first, then the capture completes with CaptureFailed.
            CameraErrorHandler.HandleError(error);
            OnCaptureCompleted(CaptureResult.CaptureFailed);
        }

        void CameraOnCaptureCompleted(string fileName, ICaptureDestination destination)
        {
            demoTextProcessor.IsEnabled = true;

            // Order: the image event fires, then the Worker processes the file, then the Worker's
            // result completes the capture.
            OnImageCaptured(fileName);
            var result = worker.ProcessCaptured(fileName, destination);
            OnCaptureCompleted(result);
        }

        void ProfileChanged(object sender, EventArgs args)
        {
            if (camera != null)
            {
                SendSavedParamsToCamera();
            }
        }

        public override void UpdateAeAf()
        {
            // Requires a connected camera; with none, this throws NullReferenceException.
            camera.Device.UpdateAeAf();
        }

        public string BatteryLevel
        {
            get
            {
                // Gives AC on mains power, a level such as 45% on battery (from a reading of 45),
                // and N/A when no camera is connected.
                string battery = "N/A";
                if (camera?.Device.IsACPower ?? false)
                {
                    battery = "AC";
                }
                else
                {
                    uint? level = camera?.Device.BatteryLevel;
                    if (level != null)
                    {
                        battery = $"{level}%";
                    }
                }
                return battery;
            }
        }

        public bool CameraBodyLcdEnabled
        {
            get => camera?.Device.BodyAndLCDEnabled ?? false;
            // With no camera the setter does nothing, and the returned task is not awaited.
            set => camera?.Device.SetBodyAndLCDState(value);
        }

        public System.Threading.Tasks.Task<bool> ToggleCameraBodyLcd()
        {
            // Returns null instead of a task when no camera is connected.
            return camera?.Device.SetBodyAndLCDState(!camera.Device.BodyAndLCDEnabled);
        }
    }
}
