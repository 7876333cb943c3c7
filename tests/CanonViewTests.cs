/*
 * Drives a simulated Canon body through the SLR controls, the zoom and dropper tools and the
 * display-name converters, then checks what each one shows or writes back. Each camera test builds
 * a CanonRig, binds or feeds the object under test, and reads results from the rig's body entries
 * or from preview pixels. NextFrameInfo is the shared way to get one live view ImageInfo, and the
 * zoom tests hand it to ZoomProcessor.Process before sending mouse or key input. Camera events
 * arrive on other threads, so checks on their effects poll with Wait.For instead of asserting at
 * once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mars.Common.Core;
using Mars.Common.Interfaces;
using Mars.quariVia.Core.Processors;
using Mars.quariVia.SLR;
using Mars.quariVia.SLR.Controls;
using Mars.quariVia.SLR.Processors;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What the library shows: bound controls, preview tools and display names.
    /// </summary>
    public class CanonViewTests
    {
        /// <summary>
        /// Returns the ImageInfo of the next live view frame and leaves the camera running or
        /// stopped as it found it, so callers can use it both before and after starting the camera
        /// themselves.
        /// </summary>
        private static ImageInfo NextFrameInfo(Camera camera)
        {
            ImageInfo info = null;
            // The handler only stores the latest info; it is written on the camera's thread and
            // polled on this one.
            NewFrameEventHandler<CameraInfo, ImageInfo> handler = (s, f, ii) => info = ii;
            camera.NewFrame += handler;
            var running = camera.IsRunning;
            camera.Start();
            // Fails the test if no frame arrives within Wait.For's default five seconds.
            Assert.True(Wait.For(() => info != null));
            camera.NewFrame -= handler;
            // Stops the camera only when this call started it.
            if (!running) camera.Stop();
            return info;
        }

        /// <summary>
        /// Binds a combo, text and track control to one camera and checks that they load values,
        /// save edits, follow changes made on the body, and empty and disable themselves when the
        /// body goes away.
        /// </summary>
        [Fact]
        public void C8_ControlsShowTheirPropertyAndSaveBack()
        {
            using (var rig = new CanonRig())
            using (var combo = new SlrComboBox { CameraPropertyName = CameraPropertyName.WhiteBalance, NoInfoText = "No info" })
            using (var text = new SlrTextBox { CameraPropertyName = CameraPropertyName.OwnerName, NoInfoText = "No info" })
            using (var track = new SlrTrackBar { CameraPropertyName = CameraPropertyName.ColorTemperature, Minimum = 2500, Maximum = 10000, DefaultValue = 2500 })
            {
                foreach (ISlrControl control in new ISlrControl[] { combo, text, track })
                {
                    control.SetCamera(rig.Camera);
                }

                // The combo's item count and selection come from the body, not from anything set
                // on the control.
                Assert.Equal(9, combo.Items.Count);
                Assert.Equal(WhiteBalance.Auto, combo.SelectedItem);
                Assert.True(combo.Enabled);
                Assert.False(text.ReadOnly);
                // The track shows the body's 5200, not its DefaultValue of 2500.
                Assert.Equal(5200, track.Value);

                combo.SelectedItem = WhiteBalance.Cloudy;
                text.Text = "Jane";
                // Setting Text from code clears a TextBox's Modified flag, so it is set again here
                // as typing would leave it.
                text.Modified = true;
                track.Value = 6500;
                foreach (ISlrControl control in new ISlrControl[] { combo, text, track })
                {
                    control.Save();
                }
                // Save writes the chosen enum to the body as a uint.
                Assert.Equal((uint)WhiteBalance.Cloudy, rig.Body[0x0106]);
                Assert.Equal("Jane", rig.Body[0x0004]);
                Assert.Equal(6500u, rig.Body[0x0107]);

                rig.Body.SetOnBody(0x0004, "Joe");
                // A change on the body reaches the control asynchronously, hence the wait.
                Assert.True(Wait.For(() => text.Text == "Joe"));

                // The mode dial changes the white balances the body offers.
                rig.Body.SetAllowedOnBody(0x0106, 0, 2);
                Assert.True(Wait.For(() => combo.Items.Count == 3));
                // The three remaining items keep the enum order, and the camera property's Values
                // list matches the combo exactly.
                Assert.Equal(new Enum[] { WhiteBalance.Auto, WhiteBalance.Cloudy, WhiteBalance.ColorTemp }, combo.Items.Cast<Enum>());
                Assert.Equal(combo.Items.Cast<Enum>(), rig.Camera[CameraPropertyName.WhiteBalance].Values);

                rig.Camera[CameraPropertyName.WhiteBalance].IsEnabled = false;
                // Disabling the camera property disables the combo at once, with no wait.
                Assert.False(combo.Enabled);

                rig.Body.Unplug();
                // After unplugging, the text falls back to NoInfoText and the track to
                // DefaultValue, 2500.
                Assert.True(Wait.For(() => text.Text == "No info" && track.Value == 2500));
                Assert.Null(combo.SelectedItem);
                Assert.False(combo.Enabled);
                Assert.False(text.Enabled);
                Assert.False(track.Enabled);
            }
        }

        /// <summary>
        /// Processes one frame onto a 600x400 preview and checks the zoom rectangle and the pixels
        /// drawn for the frame and thumbnail.
        /// </summary>
        [Fact]
        public void C9_ZoomProcessorDrawsTheZoomFrameAndThumbnail()
        {
            using (var rig = new CanonRig())
            using (var preview = new Bitmap(600, 400))
            {
                var info = NextFrameInfo(rig.Camera);
                var zoom = new ZoomProcessor { Camera = rig.Camera };
                zoom.Process(new ProcessorParam<ImageInfo> { Preview = preview, ImageInfo = info });

                // A 120x80 rectangle centred on the preview's middle (300, 200).
                Assert.Equal(new Rectangle(240, 160, 120, 80), info.ZoomRect);
                // (240, 200) lies on the rectangle's left edge, halfway down, where the frame is
                // drawn black.
                Assert.Equal(Color.Black.ToArgb(), preview.GetPixel(240, 200).ToArgb());
                // Thumbnail at the bottom right, with the zoom area filled white.
                Assert.Equal(Color.White.ToArgb(), preview.GetPixel(540, 355).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), preview.GetPixel(494, 350).ToArgb());
            }
        }

        /// <summary>
        /// Checks that dragging the thumbnail or the live view frame, or an arrow key, writes a new
        /// focus position to the body, and that each input is ignored where it does not apply.
        /// </summary>
        [Fact]
        public void C9_DraggingTheThumbnailOrAnArrowKeyMovesTheFocusPosition()
        {
            using (var rig = new CanonRig())
            using (var preview = new Bitmap(600, 400))
            {
                var zoom = new ZoomProcessor { Camera = rig.Camera };
                // Before any frame has been processed the key is not handled.
                Assert.False(zoom.ProcessKey(MoveDirection.Left, MoveDistance.Small));
                zoom.Process(new ProcessorParam<ImageInfo> { Preview = preview, ImageInfo = NextFrameInfo(rig.Camera) });

                Cursor cursor = null;
                zoom.SetCursor += c => cursor = c;
                // (535, 352) falls inside the thumbnail drawn at the bottom right, so the press
                // starts a drag and shows the hand cursor.
                zoom.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 535, 352, 0));
                Assert.Equal(Cursors.Hand, cursor);
                // A 10-pixel move right on the thumbnail; the release restores the default cursor
                // and writes the new position.
                zoom.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 1, 545, 352, 0));
                zoom.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 545, 352, 0));
                Assert.Equal(Cursors.Default, cursor);
                Assert.Equal(new EDSDK.EdsPoint { x = 920, y = 480 }, rig.Body[0x0508]);

                // A drag on the live view frame counts five times, and stops at its edge.
                zoom.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 250, 170, 0));
                zoom.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 1, 150, 180, 0));
                zoom.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 150, 180, 0));
                // Five times the move would pass the edge, so the asserted point is where the
                // position stops.
                Assert.Equal(new EDSDK.EdsPoint { x = 700, y = 850 }, rig.Body[0x0508]);

                Assert.True(zoom.ProcessKey(MoveDirection.Left, MoveDistance.Small));
                // A small step left is expected to land 68 units left of x 720, with y at 480.
                Assert.Equal(new EDSDK.EdsPoint { x = 720 - 68, y = 480 }, rig.Body[0x0508]);

                // At x5 the live view frame is not drawn, and a press where it was starts no drag.
                rig.Camera.Zoom = Zoom.x5;
                // A fresh frame is processed so the x5 zoom takes effect in the drawing.
                zoom.Process(new ProcessorParam<ImageInfo> { Preview = preview, ImageInfo = NextFrameInfo(rig.Camera) });
                zoom.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 250, 170, 0));
                zoom.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 250, 170, 0));
                // The focus position is unchanged from before the press.
                Assert.Equal(new EDSDK.EdsPoint { x = 720 - 68, y = 480 }, rig.Body[0x0508]);

                zoom.IsEnabled = false;
                // Once IsEnabled is false the processor declines keys.
                Assert.False(zoom.ProcessKey(MoveDirection.Up, MoveDistance.Small));
            }
        }

        /// <summary>
        /// Each row gives a rotation, the preview size it produces, a pixel on the frame's left
        /// edge, an arrow key, and the focus positions expected after the key and after a drag.
        /// </summary>
        [Theory]
        [InlineData(Rotation.Degree90, 400, 600, 160, 300, MoveDirection.Left, 720, 550, 1200, 750)]
        [InlineData(Rotation.Degree180, 600, 400, 240, 200, MoveDirection.Up, 720, 550, 1150, 800)]
        [InlineData(Rotation.Degree270, 400, 600, 160, 300, MoveDirection.Left, 720, 410, 1200, 850)]
        public void ZoomProcessorFollowsTheRotation(Rotation rotation, int width, int height, int x, int y, MoveDirection key, int focusX, int focusY, int dragX, int dragY)
        {
            using (var rig = new CanonRig())
            using (var preview = new Bitmap(width, height))
            {
                var zoom = new ZoomProcessor { Camera = rig.Camera, Rotation = rotation };
                zoom.Process(new ProcessorParam<ImageInfo> { Preview = preview, ImageInfo = NextFrameInfo(rig.Camera) });
                // On a 400x600 preview the frame is 80x120 around (200, 300), so its left edge
                // passes through (160, 300); at 180 degrees the preview is 600x400 and the edge
                // stays at (240, 200).
                Assert.Equal(Color.Black.ToArgb(), preview.GetPixel(x, y).ToArgb());

                // The key is chosen per rotation so that the asserted position can be compared
                // across rows.
                zoom.ProcessKey(key, MoveDistance.Small);
                Assert.Equal(new EDSDK.EdsPoint { x = focusX, y = focusY }, rig.Body[0x0508]);

                // The frame dragged 10 pixels right on the rotated preview.
                zoom.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x + 10, y, 0));
                zoom.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 1, x + 20, y, 0));
                zoom.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x + 20, y, 0));
                // The same 10-pixel drag on screen is expected to move the focus differently for
                // each rotation.
                Assert.Equal(new EDSDK.EdsPoint { x = dragX, y = dragY }, rig.Body[0x0508]);
            }
        }

        /// <summary>
        /// Checks that the dropper applies its cursor on Start, reports only left-button releases
        /// with their point, and restores the default cursor on Stop.
        /// </summary>
        [Fact]
        public void C10_DropperSetsItsCursorAndReportsLeftButtonReleases()
        {
            var dropper = new DropperWorker();
            Cursor cursor = null;
            Point? point = null;
            dropper.SetCursor += c => cursor = c;
            dropper.MouseUp += p => point = p;
            // Init only stores the cursor; it is applied by Start, as the next assert shows.
            dropper.Init(Cursors.Cross);

            dropper.Start();
            Assert.Equal(Cursors.Cross, cursor);
            dropper.OnMouseUp(new MouseEventArgs(MouseButtons.Right, 1, 5, 6, 0));
            // The right-button release reports nothing.
            Assert.Null(point);
            dropper.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 7, 8, 0));
            Assert.Equal(new Point(7, 8), point);
            dropper.Stop();
            Assert.Equal(Cursors.Default, cursor);
        }

        /// <summary>
        /// Checks that enum converters map members to resource display names and back, and how
        /// white balance shifts print.
        /// </summary>
        [Fact]
        public void C11_DisplayNamesComeFromResourcesAndReadBack()
        {
            var balance = TypeDescriptor.GetConverter(typeof(WhiteBalance));
            // The converter comes from the type's registration, so TypeDescriptor must return
            // EnumTypeConverter itself.
            Assert.IsType<EnumTypeConverter>(balance);
            Assert.Equal("Tungsten light", balance.ConvertToString(WhiteBalance.TungstenLight));
            // Conversion works in both directions through the same display name.
            Assert.Equal(WhiteBalance.TungstenLight, balance.ConvertFromString("Tungsten light"));
            Assert.Equal(WhiteBalance.Shade, balance.ConvertFromString("Shade"));
            Assert.Equal("RAW + Large fine", TypeDescriptor.GetConverter(typeof(ImageQuality)).ConvertToString(ImageQuality.LRLJF));
            // A key with no resource shows the key, a member with no display name its name.
            Assert.Equal("ISO 100", TypeDescriptor.GetConverter(typeof(IsoSpeed)).ConvertToString(IsoSpeed._100));
            Assert.Equal("Custom", TypeDescriptor.GetConverter(typeof(AeMode)).ConvertToString(AeMode.Custom));

            // A negative AB prints as B and a positive one as A; a positive GM prints as G and a
            // negative one as M, each followed by the magnitude: AB -3 gives B3 and GM -4 gives
            // M4.
            Assert.Equal("B3, G2", new WhiteBalanceShift { AB = -3, GM = 2 }.ToString());
            Assert.Equal("A1, M4", new WhiteBalanceShift { AB = 1, GM = -4 }.ToString());
        }

        /// <summary>
        /// Checks that a frame's info carries the zoom, the focus point and the zoom rectangle
        /// scaled into live view pixels.
        /// </summary>
        [Fact]
        public void C11_ImageInfoPlacesTheZoomAreaInLiveViewPixels()
        {
            using (var rig = new CanonRig())
            {
                rig.Camera.Zoom = Zoom.x10;
                rig.Camera.SetFocusPosition(new Point(900, 300));
                var info = NextFrameInfo(rig.Camera);
                Assert.Equal(Zoom.x10, info.Zoom);
                Assert.Equal(new Point(900, 300), info.ZoomLocationLarge);
                // As asserted, the focus point (900, 300) divided by 3 gives the corner (300,
                // 100), and at x10 the rectangle is 60x40, half the 120x80 seen in C9.
                Assert.Equal(new Rectangle(300, 100, 60, 40), info.ZoomRect);
            }
        }

        /// <summary>
        /// Checks numeric conversion of MeteringMode values in both directions, and to strings.
        /// </summary>
        [Fact]
        public void EdsEnumConverterGivesNullForUnknownValues()
        {
            var converter = new Mars.quariVia.SLR.Converters.EdsEnumConverter(typeof(MeteringMode));
            // 2 converts to null rather than throwing.
            Assert.Null(converter.ConvertFrom(2));
            Assert.Equal(MeteringMode.Spot, converter.ConvertFrom(1));
            // To uint gives the numeric value, 5 for CenterWeighted.
            Assert.Equal(5u, converter.ConvertTo(MeteringMode.CenterWeighted, typeof(uint)));
            // To string gives the member name.
            Assert.Equal("Spot", converter.ConvertTo(MeteringMode.Spot, typeof(string)));
        }
    }
}
