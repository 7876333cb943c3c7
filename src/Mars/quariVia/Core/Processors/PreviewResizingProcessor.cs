/*
 * Asks the callback for the target size on every frame, so a size change takes effect from the
 * next frame.
 */
using System;
using System.Drawing;
using Mars.Common.Core;

namespace Mars.quariVia.Core.Processors
{
    /// <summary>
    /// Scales each preview frame to the size the program shows.
    /// </summary>
    public class PreviewResizingProcessor : BaseProcessor<ImageInfoBase>
    {
        private readonly Func<Size> frameSize;

        public PreviewResizingProcessor(Func<Size> frameSize)
        {
            this.frameSize = frameSize;
        }

        public override void Process(ProcessorParam<ImageInfoBase> processorParam)
        {
            var size = frameSize();
            var frame = processorParam.Preview;
            // An empty size (0x0), or a frame already that size, leaves the frame untouched.
            if (size.IsEmpty || frame.Size == size)
            {
                return;
            }

            // The scaled copy replaces Preview and the old frame is disposed, so later processors
            // see only the new bitmap. A 1920x1080 frame with a 640x360 target becomes a new
            // 640x360 bitmap.
            processorParam.Preview = new Bitmap(frame, size);
            frame.Dispose();
        }
    }
}
