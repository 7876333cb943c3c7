/*
 * Adapts an SDK camera to ICamera. The constructor subscribes to the device's preview, property
 * and close events, which are re-raised as NewFrame, PropertyChanged, AutoStateChanged and
 * PlayingFinished. Pausing drops preview frames instead of stopping the device, Start turns
 * preview on and reports PlayingStarted, and Dispose closes the device once.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;

using LORRATRO;

using Mars.quariVia.Core;
using Mars.Common.Tools;

namespace ALRADOR.quariVia.Slr
{
    public class SlrCamera : ICamera, IDisposable
    {
        bool disposed = false;

        bool isPaused = false;
        readonly Camera camera;

        public string ID => camera.SystemId;

        public string DisplayName => camera.Description;

        public bool IsRunning => camera.Active;

        public Camera Device => camera;

        public event EventHandler<NewFrameEventArgs> NewFrame = (s, e) => { };
        public event EventHandler<PlayingStartedEventArgs> PlayingStarted = (s, e) => { };
        public event EventHandler<PlayingFinishedEventArgs> PlayingFinished = (s, e) => { };
        public event EventHandler<uint> PropertyChanged = (s, e) => { };
        public event EventHandler<Mars.Common.Tools.EventArgs<bool>> AutoStateChanged = (s, e) => { };

        /// <summary>
        /// Starts as true, so the first false reading of CheckAutoState raises AutoStateChanged.
        /// </summary>
        bool prevAutoState = true;

        public SlrCamera(Camera camera)
        {
            this.camera = camera;
            SubscribeToCameraEvents();
        }

        void SubscribeToCameraEvents()
        {
            camera.NewPreviewFrame += Camera_NewPreviewFrame;
            camera.PropertyChanged += Camera_PropertyChanged;
            camera.CameraClosed += Camera_CameraClosed;
        }

        void UnsubscribeFromCameraEvents()
        {
            camera.NewPreviewFrame -= Camera_NewPreviewFrame;
            camera.PropertyChanged -= Camera_PropertyChanged;
            camera.CameraClosed -= Camera_CameraClosed;
        }

        void Camera_NewPreviewFrame(Bitmap bmp)
        {
            if (isPaused)
            {
                return;
            }

            // Subscribers receive a new Bitmap copy rather than the device's bitmap.
            var frame = new Bitmap(bmp);
            NewFrame(this, new NewFrameEventArgs { Frame = frame });
        }


        void Camera_PropertyChanged(uint propertyId)
        {
            PropertyChanged(this, propertyId);

            // AutoStateChanged fires only when the state differs from the last one seen: for
            // example, readings of true, true, false raise it once, with false.
            var autoState = camera.CheckAutoState;
            if (prevAutoState != autoState)
            {
                prevAutoState = autoState;
                AutoStateChanged(this, new Mars.Common.Tools.EventArgs<bool> { Data = autoState });
            }
        }

        void Camera_CameraClosed(object sender, EventArgs e)
        {
            // The device error is passed along so the listener can report why the camera closed;
            // the handlers are then detached so no further events arrive.
            PlayingFinished(this, new PlayingFinishedEventArgs
            {
                Error = camera.CameraError
            });

            UnsubscribeFromCameraEvents();
        }

        public void Start()
        {
            // Blocks until the device confirms that preview is on, so PlayingStarted comes after
            // preview has really started.
            camera.SetPreviewState(true).Wait();
            PlayingStarted(this, new PlayingStartedEventArgs());
        }

        public void Stop()
        {
        }

        public void Pause(bool pause)
        {
            isPaused = pause;
        }

        public void Dispose()
        {
            // The flag makes a second Dispose call a no-op instead of closing the device again.
            if (!disposed)
            {
                disposed = true;
                camera.Close();
            }
        }

        public async Task<ShootResult> Capture() => await camera.Shoot();
    }
}
