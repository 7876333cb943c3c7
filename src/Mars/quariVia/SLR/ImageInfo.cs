/*
 * Holds the zoom state of one live-view frame and works out ZoomRect, the zoomed area in live-view
 * pixels. The zoom position is given in large-JPEG pixels and is scaled by the ratio of live-view
 * size to JPEG size.
 */
using System.Drawing;
using Mars.quariVia.Core.Processors;

namespace Mars.quariVia.SLR
{
    public class ImageInfo : ImageInfoBase
    {
        public Zoom Zoom { get; private set; }
        public Point ZoomLocationLarge { get; private set; }
        public Rectangle ZoomRect { get; private set; }
        public Size LiveViewSize { get; private set; }
        public Size LargeJpegSize { get; private set; }

        internal ImageInfo(Size liveSize, Size largeJpegSize, Zoom zoom, Point edsZoomPos)
        {
            Zoom = zoom;
            ZoomLocationLarge = edsZoomPos;
            LiveViewSize = liveSize;
            LargeJpegSize = largeJpegSize;

            int mw = liveSize.Width;
            int mh = liveSize.Height;

            Point mzp = new Point(ZoomLocationLarge.X * mw / largeJpegSize.Width,
                ZoomLocationLarge.Y * mh / largeJpegSize.Height);

            // The rectangle is the live view divided by 5, or by 10 at x10. For example, a 960x640
            // live view at x5 gives a 192x128 rectangle.
            int f = 5;
            if (Zoom == Zoom.x10) {
                f = 10;
            }
            Size sz = new Size(mw / f, mh / f);

            ZoomRect = new Rectangle(mzp, sz);
        }
    }
}
