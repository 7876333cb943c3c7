using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Mars.Common.Core;
using Mars.Common.Logging;
using Mars.quariVia.Core.Processors;

namespace Mars.quariVia.Core.Processing
{
    /// <summary>
    /// Runs the processors on what a camera delivers and hands the result to the program.
    /// </summary>
    public class Worker
    {
        public List<BaseProcessor<ImageInfoBase>> PreviewProcessors { get; } = new List<BaseProcessor<ImageInfoBase>>();

        public List<BaseProcessor<ImageInfoBase>> CaptureProcessors { get; } = new List<BaseProcessor<ImageInfoBase>>();

        /// <summary>
        /// A processed preview frame for the program to show.
        /// </summary>
        public event EventHandler<NewFrameEventArgs> NewFrame;

        public event EventHandler PlayingStarted;

        public void CameraNextFrame(Bitmap frame)
        {
            var param = new ProcessorParam<ImageInfoBase> { Preview = frame };
            Run(PreviewProcessors, param);
            NewFrame?.Invoke(this, new NewFrameEventArgs { Frame = param.Preview });
        }

        public void CameraPlayingStarted()
        {
            PlayingStarted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the enabled capture processors on the image file, then delivers it.
        /// </summary>
        public CaptureResult ProcessCaptured(string file, ICaptureDestination destination)
        {
            try
            {
                if (CaptureProcessors.Any(p => p.IsEnabled))
                {
                    Bitmap image;
                    using (var loaded = new Bitmap(file))
                    {
                        // A copy, so the file is free to be written again.
                        image = new Bitmap(loaded);
                    }

                    var param = new ProcessorParam<ImageInfoBase> { Preview = image };
                    Run(CaptureProcessors, param);
                    using (param.Preview)
                    {
                        param.Preview.Save(file, ImageFormat.Jpeg);
                    }
                }

                destination.Deliver(file);
                return CaptureResult.Captured;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Captured image processing error: {0}", ex);
                return CaptureResult.CaptureFailed;
            }
        }

        private static void Run(IEnumerable<BaseProcessor<ImageInfoBase>> processors, ProcessorParam<ImageInfoBase> param)
        {
            foreach (var processor in processors.Where(p => p.IsEnabled))
            {
                processor.Process(param);
            }
        }
    }
}
