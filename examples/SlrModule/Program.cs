/*
 * Plays the host program for the SLR module. The Program instance takes camera errors, answers
 * warnings and receives captured files, which it copies into a temp folder. Main wires a Worker to
 * an ApplicationController, waits for a camera to appear in CameraList, connects it, counts
 * preview frames, takes one capture, reads the battery and applies a profile change. Each wait has
 * a timeout, so a missing event slows the run without blocking it forever.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ALRADOR.quariVia.Slr;
using LORRATRO;
using Mars.quariVia.Core;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Services;

namespace SlrModule
{
    /// <summary>
    /// Does the quariVia program's part for the SLR module: its dialogs, error display and the
    /// folder captures go to print what they get.
    /// </summary>
    internal class Program : ICameraErrorHanlder, IMessagingService, ICaptureDestination
    {
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "quariVia-captures");

        public void HandleError(CameraError error)
        {
            Console.WriteLine("Camera error: {0}", error);
        }

        public bool WarnDialog(string text)
        {
            Console.WriteLine("Warning: {0}", text);
            // Answers no to every warning the module raises.
            return false;
        }

        public void Deliver(string imageFile)
        {
            Directory.CreateDirectory(Folder);
            var target = Path.Combine(Folder, Path.GetFileName(imageFile));
            // Replaces a file of the same name already in the folder. CreateDirectory above does
            // nothing when the folder exists.
            File.Copy(imageFile, target, true);
            Console.WriteLine("Delivered {0} ({1} bytes)", target, new FileInfo(target).Length);
        }

        private static int Main()
        {
            var program = new Program();
            var appSettings = new SLRModuleAppSettings();
            var worker = new Worker();
            var controller = new ApplicationController(worker)
            {
                CameraErrorHandler = program,
                MessagingService = program,
            };
            controller.Initialize();

            int frames = 0;
            // This handler is the last user of each processed frame, so it disposes the frame
            // after counting it.
            worker.NewFrame += (s, e) => { Interlocked.Increment(ref frames); e.Frame.Dispose(); };
            controller.Connected += (s, e) => Console.WriteLine("Connected: {0}", e.Data);
            controller.Disconnected += (s, e) => Console.WriteLine("Disconnected{0}", e.Data == null ? "" : ": " + e.Data);

            using (var cameras = new CameraList())
            {
                var ready = new ManualResetEvent(false);
                // Subscribed before the attach so that the ready notification is not missed. First
                // below throws InvalidOperationException if nothing is listed by then.
                cameras.CameraReady.Subscribe(_ => ready.Set());
                // A person plugs a camera in (stand-in only).
                SLRSDK.Attach("LORRATRO SLR (simulated)", "usb-1");
                ready.WaitOne(5000);
                var info = cameras.Get().First();
                Console.WriteLine("Found: {0} at {1}", info.Name, info.ID);

                controller.ConnectCamera(info);
                Thread.Sleep(1000);
                Console.WriteLine("Preview frames in about a second: {0}", frames);

                var completed = new ManualResetEvent(false);
                // Hooked before CaptureImage, whose return value is not read. The wait ends on
                // CaptureCompleted or after ten seconds.
                controller.CaptureCompleted += (s, e) => { Console.WriteLine("Capture: {0}", e.Data); completed.Set(); };
                controller.CaptureImage(program);
                completed.WaitOne(10000);

                Console.WriteLine("Battery: {0}", controller.BatteryLevel);

                appSettings.ModuleSettings["WhiteBalance"] = "Daylight";
                // Makes the call the profile system makes on a switch to the Studio profile, after
                // the module setting has been written.
                appSettings.ProfileChangedCallback("Studio");
                Console.WriteLine("White balance after the profile change: {0}", controller.Camera.Device.WhiteBalance);

                controller.Stop();
            }
            return 0;
        }
    }
}
