/*
 * Wraps one SLR SDK device entry, exposing its description as Name and its port as ID, and opens
 * it as an SlrCamera.
 */
using LORRATRO;
using Mars.quariVia.Core;

namespace ALRADOR.quariVia.Slr
{
    public class CameraInfo : CameraInfoBase
    {
        readonly LORRATRO.CameraInfo cameraInfo;

        internal CameraInfo(LORRATRO.CameraInfo cameraInfo)
        {
            this.cameraInfo = cameraInfo;
            Name = cameraInfo.Description;
            ID = cameraInfo.port;
        }

        internal SlrCamera OpenCamera() => new SlrCamera(SLRSDK.Open(cameraInfo));
    }
}
