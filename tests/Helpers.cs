/*
 * Sets up the shared fixtures for the tests: a polling wait, a rig that attaches one simulated
 * Canon body and opens it through CameraController, and a rig that stands in for the program
 * around the SLR module's ApplicationController. CanonRig resets three module settings, attaches a
 * body, initializes the controller, then opens the first listed camera; Dispose undoes these in
 * reverse. ModuleRig serves as the controller's error handler, messaging service and capture
 * destination, and records every call in locked lists, since the controller may call it from its
 * own threads. Bodies a test attaches are tracked so Dispose can unplug those still present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ALRADOR.quariVia.Slr;
using LORRATRO;
using Mars.quariVia.Core;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Services;
using Mars.quariVia.SLR;
using CanonCameraInfo = Mars.quariVia.SLR.CameraInfo;

namespace Tests
{
    /// <summary>
    /// Polls a condition until it holds or a deadline passes.
    /// </summary>
    internal static class Wait
    {
        /// <summary>
        /// Returns true as soon as the condition holds, so callers wrap it in Assert.True; with the
        /// default of 5000 ms and a 20 ms sleep, it checks the condition about 250 times before
        /// returning false.
        /// </summary>
        public static bool For(Func<bool> condition, int milliseconds = 5000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (!condition())
            {
                // Checked after the condition, so a condition that already holds returns true even
                // with a zero timeout.
                if (DateTime.UtcNow > end) return false;
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// One simulated Canon camera, found and opened as the program does it.
    /// </summary>
    internal sealed class CanonRig : IDisposable
    {
        /// <summary>
        /// Model codes to pass to the constructor; K250 is the default.
        /// </summary>
        public const uint K213 = 0x80000213;
        public const uint K250 = 0x80000250;

        public readonly EDSDK.SimulatedCamera Body;
        public readonly CanonCameraInfo Info;
        public readonly Mars.quariVia.SLR.Camera Camera;

        /// <summary>
        /// Each rig resets the same module settings first, so results do not depend on what an
        /// earlier test left saved.
        /// </summary>
        public CanonRig(uint model = K250)
        {
            Mars.quariVia.SLR.Properties.Settings.Default.Autofocus = true;
            Mars.quariVia.SLR.Properties.Settings.Default.LastImageQuality = 0;
            Mars.quariVia.SLR.Properties.Settings.Default.CameraBodyControlLCD = false;
            // The model code is combined with a fixed value by XOR to form the body's second
            // argument.
            Body = EDSDK.Attach("Test camera", 0x31247E3Bu ^ model);
            CameraController.Initialize();
            // Takes the first listed camera; tests run one at a time, so only this rig's body is
            // attached.
            Info = new CameraController().CameraList.Cast<CanonCameraInfo>().First();
            Camera = CameraController.GetCamera(Info);
            Camera.Init(Info);
        }

        /// <summary>
        /// Closes in reverse order of opening: camera, then body, then controller.
        /// </summary>
        public void Dispose()
        {
            Camera.Dispose();
            Body.Unplug(false);
            CameraController.Terminate();
        }
    }

    /// <summary>
    /// The program's side of the SLR module: a controller with a worker, and the error handler,
    /// dialogs and capture folder it is given, all recording what they get.
    /// </summary>
    internal sealed class ModuleRig : IDisposable, ICameraErrorHanlder, IMessagingService, ICaptureDestination
    {
        /// <summary>
        /// Each list is locked when written, since the controller calls back from its own threads.
        /// </summary>
        public readonly List<CameraError> Errors = new List<CameraError>();
        public readonly List<string> Warnings = new List<string>();
        public readonly List<string> Delivered = new List<string>();
        public readonly List<string> Disconnects = new List<string>();
        public readonly List<string> Connects = new List<string>();
        public readonly SLRModuleAppSettings AppSettings = new SLRModuleAppSettings();
        public readonly Worker Worker = new Worker();
        public readonly ApplicationController Controller;
        /// <summary>
        /// Every body this rig attached, so Dispose can unplug the ones still attached.
        /// </summary>
        private readonly List<CameraBody> bodies = new List<CameraBody>();

        /// <summary>
        /// Clears four saved module settings to empty and turns Autofocus on before the controller
        /// starts, so every test connects with the same stored state.
        /// </summary>
        public ModuleRig()
        {
            var settings = AppSettings.ModuleSettings;
            foreach (var name in new[] { "ImageQuality", "WhiteBalance", "MeteringMode", "Resolution" })
            {
                settings[name] = "";
            }
            settings["Autofocus"] = true;
            settings.Save();

            // The rig itself receives the controller's errors and dialogs.
            Controller = new ApplicationController(Worker) { CameraErrorHandler = this, MessagingService = this };
            Controller.Initialize();
            // The handlers are attached after Initialize, so the lists hold only events from later
            // connects and disconnects.
            Controller.Connected += (s, e) => { lock (Connects) Connects.Add(e.Data); };
            Controller.Disconnected += (s, e) => { lock (Disconnects) Disconnects.Add(e.Data); };
        }

        public CameraBody Attach(string port)
        {
            // The body's name is "Body " plus the port, which is what the tests find in Connects.
            var body = SLRSDK.Attach("Body " + port, port);
            bodies.Add(body);
            return body;
        }

        /// <summary>
        /// Attaches a camera and connects it, as the program does with a listed camera.
        /// </summary>
        public CameraBody Connect(string port = "usb-1")
        {
            // The list is created after the body is attached, so it already contains it, and it is
            // disposed once the connect call returns.
            var body = Attach(port);
            using (var list = new CameraList())
            {
                Controller.ConnectCamera(list.Get().Single(c => c.ID == port));
            }
            return body;
        }

        public static readonly string[] ProfileNames = { "ImageQuality", "WhiteBalance", "MeteringMode" };

        /// <summary>
        /// Saves a profile of ImageQuality, WhiteBalance and MeteringMode, as the program does.
        /// </summary>
        public void SaveProfile(params string[] values)
        {
            // Values match ProfileNames by position, so at most three may be given; names not
            // given keep their earlier values.
            for (int i = 0; i < values.Length; i++)
            {
                AppSettings.ModuleSettings[ProfileNames[i]] = values[i];
            }
            AppSettings.ModuleSettings.Save();
        }

        /// <summary>
        /// A setting as the module's settings file holds it.
        /// </summary>
        public static object Saved(string name)
        {
            // A one-entry collection typed as string, so the provider returns the stored text for
            // just that name.
            var properties = new System.Configuration.SettingsPropertyCollection
            {
                new System.Configuration.SettingsProperty(name) { PropertyType = typeof(string) }
            };
            // A new provider with no context reads the settings file, not the in-memory settings.
            return new SLRSettingsProvider().GetPropertyValues(null, properties)[name].PropertyValue;
        }

        public void HandleError(CameraError error)
        {
            lock (Errors) Errors.Add(error);
        }

        public bool WarnDialog(string text)
        {
            lock (Warnings) Warnings.Add(text);
            // Returns false after recording the text.
            return false;
        }

        public void Deliver(string imageFile)
        {
            lock (Delivered) Delivered.Add(imageFile);
        }

        /// <summary>
        /// Stops the controller first, then unplugs only bodies whose port is still attached,
        /// skipping those a test already unplugged.
        /// </summary>
        public void Dispose()
        {
            Controller.Stop();
            foreach (var body in bodies.Where(b => SLRSDK.Cameras.Any(c => c.port == b.Info.port)))
            {
                body.Unplug();
            }
        }
    }
}
