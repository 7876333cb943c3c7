using System.Drawing;

namespace Mars.Common.Core
{
    /// <summary>
    /// One frame handed through the processors; a processor may replace Preview.
    /// </summary>
    public class ProcessorParam<T>
    {
        public Bitmap Preview { get; set; }

        public T ImageInfo { get; set; }
    }

    /// <summary>
    /// A step that works on each frame while enabled.
    /// </summary>
    public abstract class BaseProcessor<T>
    {
        protected object SyncRoot { get; } = new object();

        public virtual bool IsEnabled { get; set; } = true;

        public abstract void Process(ProcessorParam<T> processorParam);
    }
}
