/*
 * Lists SLR cameras through the SDK. Construction initialises the SDK and hooks its log and
 * list-change events, and Get snapshots the current devices as CameraInfo wrappers. Dispose or the
 * finalizer terminates the SDK. A list change signals both cameraFound and cameraReady.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using LORRATRO;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Core;

namespace ALRADOR.quariVia.Slr
{
    public class CameraList : CameraListBase, System.IDisposable
    {
        public CameraList() : base()
        {
            SLRSDK.Init();
            SLRSDK.LogMessage += SLRSDK_LogMessage;
            SLRSDK.CameraListChanged += SLRSDK_CameraListChanged;
        }

        private void SLRSDK_LogMessage(string msg)
        {
            Log.Info(msg);
        }

        private void SLRSDK_CameraListChanged()
        {
            cameraFound.OnNext(true);
            cameraReady.OnNext(System.Reactive.Unit.Default);
        }

        public override ReadOnlyCollection<ICameraInfo> Get()
        {
            return SLRSDK.Cameras
                .Select(ci => new CameraInfo(ci))
                .Cast<ICameraInfo>()
                .ToList()
                .AsReadOnly();
        }

        private void ReleaseUnmanagedResources()
        {
            SLRSDK.Terminate();
        }

        public void Dispose()
        {
            ReleaseUnmanagedResources();
            // Dispose has already terminated the SDK, so the finalizer is suppressed to avoid
            // calling Terminate a second time.
            System.GC.SuppressFinalize(this);
        }

        ~CameraList()
        {
            ReleaseUnmanagedResources();
        }
    }
}
