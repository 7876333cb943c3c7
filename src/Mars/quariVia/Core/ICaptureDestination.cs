namespace Mars.quariVia.Core
{
    public enum CaptureResult
    {
        Captured,
        CaptureFailed
    }

    /// <summary>
    /// Where a captured image goes; the program hands it in with the capture request.
    /// </summary>
    public interface ICaptureDestination
    {
        void Deliver(string imageFile);
    }
}
