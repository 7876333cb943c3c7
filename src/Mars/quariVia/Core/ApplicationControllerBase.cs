using System;
using System.Drawing;
using System.Reactive.Subjects;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Processors;

namespace Mars.quariVia.Core
{
    /// <summary>
    /// Drives a camera module for the program and tells the program what happens through its
    /// events and observables.
    /// </summary>
    public abstract class ApplicationControllerBase
    {
        private readonly Subject<bool> cameraConnected = new Subject<bool>();

        protected Worker worker;
        protected PreviewResizingProcessor previewResizingProcessor;
        protected DemoTextProcessor demoTextProcessor;

        protected Size PreviewFrameSize { get; set; }

        /// <summary>
        /// True when a camera connects, false when it goes.
        /// </summary>
        public IObservable<bool> CameraConnected => cameraConnected;

        /// <summary>
        /// Carries the connected camera's name.
        /// </summary>
        public event EventHandler<EventArgs<string>> Connected;

        /// <summary>
        /// Carries the message to show, or null for a silent disconnect.
        /// </summary>
        public event EventHandler<EventArgs<string>> Disconnected;

        public event EventHandler ImageCaptureRequested;

        /// <summary>
        /// Carries the file the camera's image was written to.
        /// </summary>
        public event EventHandler<EventArgs<string>> ImageCaptured;

        public event EventHandler<EventArgs<CaptureResult>> CaptureCompleted;

        public abstract string CurrentCameraID { get; }

        public abstract bool IsCameraConnected { get; }

        public abstract void ConnectCamera(ICameraInfo cameraInfo);

        /// <summary>
        /// Makes the processors and hands them to the worker.
        /// </summary>
        public virtual void Initialize()
        {
            previewResizingProcessor = new PreviewResizingProcessor(() => PreviewFrameSize);
            demoTextProcessor = new DemoTextProcessor();
            worker.PreviewProcessors.Add(previewResizingProcessor);
            worker.PreviewProcessors.Add(demoTextProcessor);
            worker.CaptureProcessors.Add(demoTextProcessor);
        }

        public abstract void Stop();

        public abstract void Pause();

        public abstract void Resume();

        /// <summary>
        /// Returns true when the request is finished at once, false when CaptureCompleted will
        /// tell.
        /// </summary>
        public abstract bool CaptureImage(ICaptureDestination destination);

        public abstract void UpdateAeAf();

        protected void OnCameraConnected(string name)
        {
            Log.InfoFormat("Camera connected: {0}", name);
            Connected?.Invoke(this, new EventArgs<string> { Data = name });
            cameraConnected.OnNext(true);
        }

        protected void OnCameraDisconnected()
        {
            OnCameraDisconnected(true, null);
        }

        protected void OnCameraDisconnected(bool silent, Func<string> message)
        {
            var text = silent ? null : message?.Invoke();
            Log.InfoFormat("Camera disconnected: {0}", text);
            Disconnected?.Invoke(this, new EventArgs<string> { Data = text });
            cameraConnected.OnNext(false);
        }

        protected void OnImageCaptureRequested()
        {
            ImageCaptureRequested?.Invoke(this, EventArgs.Empty);
        }

        protected void OnImageCaptured(string file)
        {
            ImageCaptured?.Invoke(this, new EventArgs<string> { Data = file });
        }

        protected void OnCaptureCompleted(CaptureResult result)
        {
            CaptureCompleted?.Invoke(this, new EventArgs<CaptureResult> { Data = result });
        }
    }
}
