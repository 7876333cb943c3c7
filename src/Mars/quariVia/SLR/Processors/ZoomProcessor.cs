/*
 * Draws zoom guides over each live-view preview and lets the user move the camera's zoom area by
 * dragging or by arrow keys. Process outlines the zoom area at Fit, draws a thumbnail with the
 * zoom area marked, and draws any rectangle being dragged. It stores the drawn rectangles so that
 * the mouse handlers, which also lock SyncRoot, can hit-test them. A left press on the marker or
 * frame starts a drag, each move shifts it inside its limit, and the release turns its offset into
 * a camera.SetFocusPosition call. ProcessKey steps the last reported zoom position instead.
 */
using System;
using System.Drawing;
using Mars.Common.Controls;
using Mars.Common.Core;
using Mars.Common.Interfaces;
using Mars.quariVia.Core.Processors;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Mars.quariVia.SLR.Processors
{
    public class ZoomProcessor : BaseProcessor<ImageInfo>, IInteractiveProcessor
    {
        /// <summary>
        /// Thumbnail width in preview pixels. Its height is recomputed on each frame from the JPEG
        /// aspect ratio.
        /// </summary>
        private const int sketchWidth = 90;

        /// <summary>
        /// Receives the positions from mouse releases and key moves. ProcessKey returns false while
        /// this is null.
        /// </summary>
        private Camera camera;

        public Camera Camera
        {
            set
            {
                lock (SyncRoot) {
                    camera = value;
                }
            }
        }

        private Mars.quariVia.Core.Processors.Rotation rotation;

        public Mars.quariVia.Core.Processors.Rotation Rotation {
            // Setting the same value returns early, so a drag in progress survives. A new value
            // discards the drag and every stored hit-test rectangle, because they are in the old
            // orientation. Clearing mousePoint also makes OnMouseMove ignore moves until the next
            // frame and press.
            set {
                lock (SyncRoot) {
                    if (value == rotation) {
                        return;
                    }

                    movedRectPen = null;
                    movedRect = null;
                    movedRectLimit = null;

                    rotation = value;

                    mousePoint = null;
                    lastRect = null;
                    lastZoomRect = null;
                    lastSketchRect = null;
                    lastSketchZoomRect = null;
                }
            }
        }


        /// <summary>
        /// Provides the two gradient colours used to fill the thumbnail.
        /// </summary>
        private readonly WindowsVistaColorTable colorTable = new BlueColorTable();

        private readonly Brush whiteBrush = new SolidBrush(Color.White);
        private readonly Pen sketchRectBorderPen = new Pen(Color.Black, 1f);
        private readonly Pen sketchZoomPen = new Pen(Color.Blue, 2f);

        private readonly Pen movedRectZoomPen = new Pen(Color.Yellow, 1f);
        private readonly Pen movedRectSketchPen = new Pen(Color.Black, 1f);

        /// <summary>
        /// One-pixel outlines drawn from the innermost to the outermost around the zoom area at
        /// Fit.
        /// </summary>
        private readonly Pen[] pens;

        public ZoomProcessor()
        {
            pens = new[] {
                new Pen(Color.Black, 1f),
                new Pen(Color.DarkBlue, 1f),
                new Pen(Color.Blue, 1f),
                new Pen(Color.LightBlue, 1f)
            };
        }

        public override bool IsEnabled
        {
            set
            {
                // The base value is set before taking the lock. Turning the processor off drops
                // any drag so that DrawMovedRect stops drawing it.
                base.IsEnabled = value;

                lock (SyncRoot) {
                    if (!value) {
                        movedRectPen = null;
                        movedRect = null;
                        movedRectLimit = null;
                    }
                }
            }
        }

        /// <summary>
        /// Point.Empty means no frame information, and ProcessKey then refuses to move. A real
        /// position of (0,0) reads the same way.
        /// </summary>
        private Point lastZoomPointLarge;

        /// <summary>
        /// Zoom divisor, 5 or 10, set by the latest DrawSketch. OnMouseUp multiplies the offset of
        /// a frame drag by it. The local mp in the mouse handlers hides this field.
        /// </summary>
        int mp;
        /// <summary>
        /// Pointer position at the previous drag event. It is null when no drag is active.
        /// </summary>
        Point? mousePoint;
        /// <summary>
        /// Set to movedRectSketchPen or movedRectZoomPen when a drag starts. OnMouseUp compares it
        /// by reference to tell which target was dragged.
        /// </summary>
        Pen movedRectPen;
        /// <summary>
        /// movedRect is the dragged rectangle as it currently stands. movedRectLimit is the area it
        /// may not leave.
        /// </summary>
        Rectangle? movedRect, movedRectLimit;
        
        /// <summary>
        /// Hit-test areas from the last frame, in rotated preview coordinates. lastRect is the
        /// whole preview, and lastZoomRect is the zoom frame, which is only set at Fit.
        /// </summary>
        Rectangle? lastRect, lastZoomRect;
        Rectangle? lastSketchRect, lastSketchZoomRect;
        private Size largeJpegSize;

        /// <summary>
        /// Derived from sketchWidth and the JPEG aspect ratio in DrawSketch. OnMouseUp reuses it to
        /// scale thumbnail offsets.
        /// </summary>
        int sketchHeight;

        public override void Process(ProcessorParam<ImageInfo> processorParam)
        {
            lock (SyncRoot) {
                // Cleared first, so a frame without ImageInfo also stops key moves until ImageInfo
                // returns.
                lastZoomPointLarge = Point.Empty;

                var ii = processorParam.ImageInfo;
                if (ii == null) {
                    return;
                }

                lastZoomPointLarge = ii.ZoomLocationLarge;

                largeJpegSize = ii.LargeJpegSize;

                // The live-view frame is outlined only at Fit; the thumbnail and any dragged
                // rectangle are drawn at every zoom. At other zooms the frame's hit-test area is
                // dropped, so a press where it was starts no drag.
                if (ii.Zoom == Zoom.Fit) {
                    DrawZoom(processorParam);
                }
                else {
                    lastRect = null;
                    lastZoomRect = null;
                }
                // The dragged rectangle is drawn last, so it sits on top of the frame and the
                // thumbnail.
                DrawSketch(processorParam);
                DrawMovedRect(processorParam);
            }
        }

        private void DrawMovedRect(ProcessorParam<ImageInfo> processorParam)
        {
            // Both values are set together by OnMouseDown and cleared together by OnMouseUp.
            if (!movedRect.HasValue || movedRectPen == null) {
                return;
            }

            using (var g = Graphics.FromImage(processorParam.Preview)) {
                g.DrawRectangle(movedRectPen, movedRect.Value);
            }
        }

        private void DrawZoom(ProcessorParam<ImageInfo> processorParam)
        {
            ImageInfo ii = processorParam.ImageInfo;
            var zoomRect = ii.ZoomRect;

            var image = processorParam.Preview;
            Size liveViewSize = ii.LiveViewSize;

            // ZoomRect is in unrotated live-view pixels. It is turned here to match the preview's
            // orientation before drawing and hit-testing.
            var rect = new Rectangle(zoomRect.Location, zoomRect.Size);
            RotateRectangle(ref rect, liveViewSize);

            // A frame drag may roam over the entire preview image.
            lastRect = new Rectangle(new Point(0, 0), image.Size);
            lastZoomRect = rect;

            using (var g = Graphics.FromImage(image)) {

                // Each pen draws, then the rectangle grows by the pen width on every side. This
                // gives four concentric outlines: (100,100,192,128) becomes (99,99,194,130) for
                // the next pen.
                foreach (var pen in pens) {

                    g.DrawRectangle(pen, rect);

                    int penW = (int)pen.Width;

                    rect.X -= penW;
                    rect.Y -= penW;
                    rect.Width += penW * 2;
                    rect.Height += penW * 2;
                }
            }
        }

        private void DrawSketch(ProcessorParam<ImageInfo> processorParam)
        {
            ImageInfo ii = processorParam.ImageInfo;

            // For example, a 5184x3456 JPEG has a ratio of 1.5, which gives 90 / 1.5 = 60.
            sketchHeight = (int)(sketchWidth / ((float)largeJpegSize.Width / (float)largeJpegSize.Height));

            Size liveViewSize = ii.LiveViewSize;

            // The thumbnail sits 15 pixels in from the right and bottom of the unrotated live
            // view.
            int x = liveViewSize.Width - sketchWidth - 15;
            int y = liveViewSize.Height - sketchHeight - 15;

            var skP = new Point(x, y);
            var sketchRect = new Rectangle(x, y, sketchWidth, sketchHeight);

            // The zoom position is scaled from JPEG pixels into the thumbnail. With the JPEG
            // above, (2592,1728) lands at (x+45, y+30).
            var zp = new Point(
               x + ii.ZoomLocationLarge.X * sketchWidth / largeJpegSize.Width,
               y + ii.ZoomLocationLarge.Y * sketchHeight / largeJpegSize.Height);

            mp = 5;
            if (ii.Zoom == Zoom.x10) {
                mp = 10;
            }
            // With a 90x60 thumbnail at x5, the marker is 18x12.
            Size sz = new Size(sketchWidth / mp, sketchHeight / mp);

            var sketchZoomRect = new Rectangle(zp, sz);

            // Rotation flips the thumbnail into another corner. MoveToRightBottom then shifts it
            // and its marker by the same amount, back into the bottom-right corner with the
            // 15-pixel margin, while the marker keeps its rotated place inside.
            RotateRectangle(ref sketchRect, liveViewSize);
            RotateRectangle(ref sketchZoomRect, liveViewSize);

            MoveToRightBottom(ref sketchRect, skP, 15);
            MoveToRightBottom(ref sketchZoomRect, skP, 15);

            // These are stored before the Inflate below, since Rectangle is a value type. The
            // hit-test area therefore excludes the border.
            lastSketchRect = sketchRect;
            lastSketchZoomRect = sketchZoomRect;

            using (var g = Graphics.FromImage(processorParam.Preview)) {
                using (var brush = new LinearGradientBrush(
                    sketchRect, colorTable.GlossyEffectNorth, colorTable.GlossyEffectSouth,
                    LinearGradientMode.Vertical)) {
                    g.FillRectangle(brush, sketchRect);
                }
                int brdW = (int)sketchRectBorderPen.Width;
                // Growing by the border width puts the outline just outside the gradient fill.
                sketchRect.Inflate(brdW, brdW);
                g.DrawRectangle(sketchRectBorderPen, sketchRect);
                g.FillRectangle(whiteBrush, sketchZoomRect);
                g.DrawRectangle(sketchZoomPen, sketchZoomRect);
            }
        }

        /// <summary>
        /// Worked for 90 degrees on a 960x640 live view with a 90x60 thumbnail. RotateRectangle
        /// leaves it at X=15, and adding srcPos.Y - margin (565 - 15 = 550) moves it to X=565. That
        /// is 15 pixels from the rotated preview's 640-pixel right edge. At zero rotation nothing
        /// changes.
        /// </summary>
        private void MoveToRightBottom(ref Rectangle rect, Point srcPos, int margin)
        {
            switch (rotation) {
                case Mars.quariVia.Core.Processors.Rotation.Degree90:
                    rect.X += (srcPos.Y - margin);
                    break;
                case Mars.quariVia.Core.Processors.Rotation.Degree180:
                    rect.X += (srcPos.X - margin);
                    rect.Y += (srcPos.Y - margin);
                    break;
                case Mars.quariVia.Core.Processors.Rotation.Degree270:
                    rect.Y += (srcPos.X - margin);
                    break;
            }
        }

        /// <summary>
        /// Maps a rectangle in an unrotated frame of the given size into the rotated frame. At 90
        /// degrees on 960x640, (100,50,192,128) becomes (462,100,128,192), with the width and
        /// height swapped. Any other rotation value leaves it unchanged.
        /// </summary>
        private void RotateRectangle(ref Rectangle inRect, Size size)
        {
            int x = inRect.X;
            int y = inRect.Y;
            int w = inRect.Width;
            int h = inRect.Height;
            switch (rotation) {
                case Mars.quariVia.Core.Processors.Rotation.Degree90:
                    inRect.X = size.Height - y - h;
                    inRect.Y = x;
                    inRect.Width = h;
                    inRect.Height = w;
                    break;
                case Mars.quariVia.Core.Processors.Rotation.Degree180:
                    inRect.X = size.Width - x - w;
                    inRect.Y = size.Height - y - h;
                    break;
                case Mars.quariVia.Core.Processors.Rotation.Degree270:
                    inRect.X = y;
                    inRect.Y = size.Width - x - w;
                    inRect.Width = h;
                    inRect.Height = w;
                    break;
            }
        }

        /// <summary>
        /// Turns a key direction on the rotated preview into the camera's own axis, consistent with
        /// RotateRectangle. At 90 degrees, preview X is Height - y - h, so moving left raises y and
        /// becomes Down.
        /// </summary>
        private void RotateDirection(ref MoveDirection direction)
        {
            switch (rotation) {
                case Mars.quariVia.Core.Processors.Rotation.Degree90: {
                        switch (direction) {
                            case MoveDirection.Left:
                                direction = MoveDirection.Down;
                                break;
                            case MoveDirection.Up:
                                direction = MoveDirection.Left;
                                break;
                            case MoveDirection.Right:
                                direction = MoveDirection.Up;
                                break;
                            case MoveDirection.Down:
                                direction = MoveDirection.Right;
                                break;
                        }
                    }
                    break;
                case Mars.quariVia.Core.Processors.Rotation.Degree180: {
                        switch (direction) {
                            case MoveDirection.Left:
                                direction = MoveDirection.Right;
                                break;
                            case MoveDirection.Up:
                                direction = MoveDirection.Down;
                                break;
                            case MoveDirection.Right:
                                direction = MoveDirection.Left;
                                break;
                            case MoveDirection.Down:
                                direction = MoveDirection.Up;
                                break;
                        }
                    }
                    break;
                case Mars.quariVia.Core.Processors.Rotation.Degree270:
                    switch (direction) {
                        case MoveDirection.Left:
                            direction = MoveDirection.Up;
                            break;
                        case MoveDirection.Up:
                            direction = MoveDirection.Right;
                            break;
                        case MoveDirection.Right:
                            direction = MoveDirection.Down;
                            break;
                        case MoveDirection.Down:
                            direction = MoveDirection.Left;
                            break;
                    }
                    break;
            }
        }

        public event Action<Cursor> SetCursor;

        private void OnSetCursor(Cursor cursor)
        {
            var sc = SetCursor; if (sc != null) sc(cursor);
        }

        public void OnMouseDown(MouseEventArgs e)
        {
            lock (SyncRoot) {

                if (!IsEnabled) {
                    return;
                }

                if (e.Button != MouseButtons.Left) {
                    return;
                }

                mousePoint = null;

                var mp = new Point(e.X, e.Y);

                // The thumbnail is tested first, so a press inside both the marker and the frame
                // drags the marker. Each start copies the current rectangle and its limit for
                // OnMouseMove to shift.
                if (lastSketchRect != null && lastSketchZoomRect != null && lastSketchZoomRect.Value.Contains(mp)) {
                    movedRectPen = movedRectSketchPen;
                    movedRect = lastSketchZoomRect.Value;
                    movedRectLimit = lastSketchRect.Value;
                    mousePoint = mp;
                }
                else if (lastRect != null && lastZoomRect != null && lastZoomRect.Value.Contains(mp)) {
                    movedRectPen = movedRectZoomPen;
                    movedRect = lastZoomRect.Value;
                    movedRectLimit = lastRect.Value;
                    mousePoint = mp;
                }

                // The hand cursor appears only when a drag actually started.
                if (mousePoint != null) {
                    OnSetCursor(Cursors.Hand);
                }
            }

        }

        public void OnMouseMove(MouseEventArgs e)
        {
            lock (SyncRoot) {

                if (!IsEnabled) {
                    return;
                }

                if (!mousePoint.HasValue || !movedRect.HasValue || !movedRectLimit.HasValue) {
                    return;
                }

                Rectangle targetRect = movedRect.Value;
                var r = movedRectLimit.Value;
                var mp = mousePoint.Value;

                // The offset is measured from the previous event, not from the press, because
                // mousePoint is updated on each move.
                int ox = e.X - mp.X;
                int oy = e.Y - mp.Y;

                var boundToTop = targetRect.Y + oy >= r.Y;
                var boundToLeft = targetRect.X + ox >= r.X;
                var boundToBottom = targetRect.Y + targetRect.Height + oy - r.Y <= r.Height;
                var boundToRight = targetRect.X + targetRect.Width + ox - r.X <= r.Width;

                // An axis whose step would push an edge outside the limit loses that whole step
                // rather than stopping at the edge. For example, a rectangle at X=70 with width 18
                // in a limit of X=0 and width 90 refuses +5, since 93 > 90. The pointer position
                // still advances.
                ox = ox < 0 ? boundToLeft ? ox : 0 : boundToRight ? ox : 0;
                oy = oy < 0 ? boundToTop ? oy : 0 : boundToBottom ? oy : 0;

                targetRect.X += ox;
                targetRect.Y += oy;

                movedRect = targetRect;
                mousePoint = new Point(e.X, e.Y);
            }
        }

        public void OnMouseUp(MouseEventArgs e)
        {
            lock (SyncRoot) {

                if (!IsEnabled) {
                    return;
                }

                // The default cursor is restored on every enabled release, even without a drag.
                OnSetCursor(Cursors.Default);

                try {
                    if (!movedRect.HasValue || !movedRectLimit.HasValue) {
                        return;
                    }

                    var r = movedRect.Value;
                    var liteRect = movedRectLimit.Value;

                    // Offset within the limit area; for a thumbnail drag it is scaled to JPEG
                    // pixels, multiplying before dividing as the frame's drawing does.
                    int x = r.X - liteRect.X;
                    int y = r.Y - liteRect.Y;

                    // The offset is taken in rotated preview coordinates and turned back into the
                    // camera's, as RotateRectangle would map it.
                    int t = x;
                    switch (rotation) {
                        case Mars.quariVia.Core.Processors.Rotation.Degree90:
                            x = y;
                            y = liteRect.Width - t - r.Width;
                            break;
                        case Mars.quariVia.Core.Processors.Rotation.Degree180:
                            x = liteRect.Width - x - r.Width;
                            y = liteRect.Height - y - r.Height;
                            break;
                        case Mars.quariVia.Core.Processors.Rotation.Degree270:
                            x = liteRect.Height - y - r.Height;
                            y = t;
                            break;
                    }

                    // For example, a thumbnail offset of 45 across a 90-wide thumbnail gives 5184
                    // * 45 / 90 = 2592 on a 5184-wide JPEG.
                    if (movedRectPen == movedRectSketchPen) {
                        x = largeJpegSize.Width * x / sketchWidth;
                        y = largeJpegSize.Height * y / sketchHeight;
                    }

                    var p = new Point(x, y);

                    if (movedRectPen == movedRectZoomPen) {
                        // Frame offsets are in preview pixels and are multiplied by the divisor
                        // from the latest frame. For example, 370 becomes 1850 at 5.
                        p.X *= mp;
                        p.Y *= mp;
                    }

                    camera.SetFocusPosition(p);
                }
                finally {
                    // The drag ends on any exit, including the early return or a failure in
                    // SetFocusPosition.
                    movedRect = null;
                    movedRectLimit = null;
                    movedRectPen = null;
                    mousePoint = null;
                }
            }
        }

        public bool ProcessKey(MoveDirection direction, MoveDistance distance)
        {
            // The position is computed under the lock, but the camera call is made after the lock
            // is released.
            Point p;
            lock (SyncRoot) {

                if (!IsEnabled) {
                    return false;
                }

                if (lastZoomPointLarge == Point.Empty || camera == null) {
                    return false;
                }

                // The key is taken in preview terms and turned to the camera's axis before
                // stepping.
                RotateDirection(ref direction);

                p = lastZoomPointLarge;

                // Each key moves one ZoomStepX or ZoomStepY from the last reported position. For
                // example, (2000,1500) with Right and a step of s becomes (2000+s, 1500).
                switch (direction) {
                    case MoveDirection.Left:
                        p.X -= camera.ZoomStepX;
                        break;
                    case MoveDirection.Up:
                        p.Y -= camera.ZoomStepY;
                        break;
                    case MoveDirection.Right:
                        p.X += camera.ZoomStepX;
                        break;
                    case MoveDirection.Down:
                        p.Y += camera.ZoomStepY;
                        break;
                    default:
                        return false;
                    }
            }

            // A step that lands exactly on (0,0) is not sent, yet the key still counts as handled.
            if (p != Point.Empty) {
                camera.SetFocusPosition(p);
            }

            return true;
        }
    }
}
