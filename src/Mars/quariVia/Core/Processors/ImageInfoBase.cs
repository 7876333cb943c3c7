namespace Mars.quariVia.Core.Processors
{
    public enum Rotation
    {
        None,
        Degree90,
        Degree180,
        Degree270
    }

    /// <summary>
    /// Base of what a camera reports with each preview frame.
    /// </summary>
    public abstract class ImageInfoBase
    {
    }
}
