namespace Mars.quariVia.SLR.Controls
{
    /// <summary>
    /// A control bound to one property of a camera.
    /// </summary>
    public interface ISlrControl
    {
        CameraPropertyName CameraPropertyName { get; set; }

        CameraProperty Property { get; }

        string NoInfoText { get; set; }

        void SetCamera(Camera newCamera);

        void Save();
    }
}
