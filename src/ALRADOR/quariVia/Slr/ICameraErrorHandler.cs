/*
 * Defines the camera failures that are passed to a user-facing error handler.
 */
namespace ALRADOR.quariVia.Slr
{
    public enum CameraError
    {
        ShootingGeneric,
        ShootingFocusFailed,
        LowBatteryLevel
    }

    public interface ICameraErrorHanlder
    {
        void HandleError(CameraError error);
    }
}
