/*
 * Runs one camera from discovery to shutdown: it attaches a camera, opens the first one listed,
 * counts preview frames for about a second, takes one picture, then reads and changes white
 * balance. Each event handler is hooked before the call that can raise it. Each wait is a
 * ManualResetEvent with a timeout, so a silent camera slows the run but does not hang it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Mars.quariVia.SLR;

namespace CanonCamera
{
    /// <summary>
    /// The library's example: one camera on the EDSDK stand-in, from discovery to capture.
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            // A person plugs a camera in (stand-in only); 0x80000250 is the K250 model key.
            EDSDK.Attach("Canon EOS (simulated)", 0x31247E3Bu ^ 0x80000250);

            CameraController.Initialize();
            var cameras = new CameraController().CameraList.Cast<CameraInfo>().ToList();
            Console.WriteLine("Cameras: {0}", string.Join(", ", cameras));

            // GetCamera picks the camera class from the info, which the next line prints.
            // cameras[0] throws ArgumentOutOfRangeException when no camera is listed.
            var camera = CameraController.GetCamera(cameras[0]);
            camera.Init(cameras[0]);
            Console.WriteLine("Model class: {0}, zoom step {1}x{2}", camera.GetType().Name, camera.ZoomStepX, camera.ZoomStepY);

            int frames = 0;
            var firstFrame = new ManualResetEvent(false);
            camera.NewFrame += (sender, frame, info) =>
            {
                // Interlocked.Increment counts and tests in one atomic step, so only the call that
                // sees 1 prints and sets the event.
                if (Interlocked.Increment(ref frames) == 1)
                {
                    Console.WriteLine("First frame {0}x{1}: zoom {2}, large JPEG {3}, zoom area {4}",
                        frame.Width, frame.Height, info.Zoom, info.LargeJpegSize, info.ZoomRect);
                    firstFrame.Set();
                }
            };
            camera.Start();
            firstFrame.WaitOne(5000);
            Thread.Sleep(1000);
            Console.WriteLine("Frames in about a second: {0}", frames);

            var captured = new ManualResetEvent(false);
            camera.CaptureCompleted += (fileName, error, canceled) =>
            {
                // EndCapture runs first. A null or empty fileName prints 0 bytes without touching
                // a file, and a null error prints none.
                camera.EndCapture();
                Console.WriteLine("Captured {0} ({1} bytes), error: {2}", fileName,
                    string.IsNullOrEmpty(fileName) ? 0 : new FileInfo(fileName).Length, error?.Message ?? "none");
                captured.Set();
            };
            camera.BeginCapture();
            captured.WaitOne(10000);

            var whiteBalance = camera[CameraPropertyName.WhiteBalance];
            var converter = TypeDescriptor.GetConverter(typeof(WhiteBalance));
            Console.WriteLine("White balance: {0}", converter.ConvertToString(whiteBalance.Value));
            Console.WriteLine("Allowed: {0}", string.Join(", ", whiteBalance.Values.Select(v => converter.ConvertToString(v))));
            var changed = new ManualResetEvent(false);
            // Hooked before the value is set so that a quick Changed is not missed.
            whiteBalance.Changed += (s, e) => changed.Set();
            whiteBalance.Value = WhiteBalance.Daylight;
            changed.WaitOne(5000);
            Console.WriteLine("White balance now: {0}", converter.ConvertToString(whiteBalance.Value));

            // Shutdown goes Stop, Dispose, then Terminate, the reverse of Initialize, GetCamera
            // and Start.
            camera.Stop();
            camera.Dispose();
            CameraController.Terminate();
            Console.WriteLine("Disposed: {0}", camera.IsDisposed);
            return 0;
        }
    }
}
