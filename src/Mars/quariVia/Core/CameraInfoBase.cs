namespace Mars.quariVia.Core
{
    /// <summary>
    /// A camera the program can connect to.
    /// </summary>
    public interface ICameraInfo
    {
        string ID { get; }

        string Name { get; }
    }

    public abstract class CameraInfoBase : ICameraInfo
    {
        public string ID { get; protected set; }

        public string Name { get; protected set; }
    }
}
