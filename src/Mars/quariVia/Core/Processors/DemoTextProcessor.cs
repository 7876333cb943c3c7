using System.Drawing;
using Mars.Common.Core;

namespace Mars.quariVia.Core.Processors
{
    /// <summary>
    /// Stamps the demo caption on an image.
    /// </summary>
    public class DemoTextProcessor : BaseProcessor<ImageInfoBase>
    {
        public const string Caption = "DEMO";

        /// <summary>
        /// Text drawing is not thread-safe under Mono's GDI+ (fontconfig and pango), and frames
        /// and captures come on several threads, so one caption is drawn at a time.
        /// </summary>
        private static readonly object TextLock = new object();

        public override void Process(ProcessorParam<ImageInfoBase> processorParam)
        {
            var image = processorParam.Preview;
            lock (TextLock)
            using (var g = Graphics.FromImage(image))
            using (var font = new Font(FontFamily.GenericSansSerif, System.Math.Max(8, image.Height / 10), FontStyle.Bold, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(Color.FromArgb(160, Color.White)))
            {
                g.DrawString(Caption, font, brush, 4, 4);
            }
        }
    }
}
