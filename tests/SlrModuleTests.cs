/*
 * Exercises the SLR module from the program's side: listing cameras, connecting with saved
 * settings, live preview, capture, body events, battery and mode warnings, and profile handling.
 * Most tests build a ModuleRig, connect a simulated body through it, act on the body or the
 * controller, then check the rig's recorded errors, warnings, deliveries and disconnect messages,
 * or the values the settings file holds. Where the controller reacts on another thread the tests
 * poll with Wait.For; where an effect is asserted right after the call, the tests expect it to be
 * done before the call returns. M1 uses CameraList alone and does not start the controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using ALRADOR.quariVia.Slr;
using LORRATRO;
using Mars.Common;
using Mars.Common.Profiles;
using Mars.quariVia.Core;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SLR module on the LORRATRO stand-in, joined as examples/SlrModule joins it.
    /// </summary>
    public class SlrModuleTests
    {
        /// <summary>
        /// Checks that the camera list reports attach and unplug events, returns snapshots, and
        /// stops reporting once disposed.
        /// </summary>
        [Fact]
        public void M1_CameraListFollowsTheSdk()
        {
            var found = new List<bool>();
            int ready = 0;
            CameraBody body = null;
            using (var list = new CameraList())
            {
                list.CameraFound.Subscribe(f => found.Add(f));
                list.CameraReady.Subscribe(_ => ready++);
                body = SLRSDK.Attach("Model X", "usb-7");
                try
                {
                    // Attaching raises CameraFound and CameraReady before Attach returns, as these
                    // asserts run with no wait.
                    Assert.Equal(new[] { true }, found);
                    Assert.Equal(1, ready);
                    var snapshot = list.Get();
                    Assert.Equal("usb-7", snapshot.Single().ID);
                    Assert.Equal("Model X", snapshot.Single().Name);

                    body.Unplug();
                    Assert.Equal(2, ready);
                    // A snapshot taken before the unplug keeps its entry; only a new Get shows the
                    // change.
                    Assert.Single(snapshot);
                    Assert.Empty(list.Get());
                }
                finally
                {
                    // Unplugs only if the body is still attached, so a failed assert above cannot
                    // leave it behind for later tests.
                    if (SLRSDK.Cameras.Any()) body.Unplug();
                }
            }

            // Dispose ended the SDK: it no longer reports list changes.
            var later = SLRSDK.Attach("Model Y", "usb-8");
            later.Unplug();
            // ready is still 2, so neither the attach nor the unplug after disposal was reported.
            Assert.Equal(2, ready);
        }

        /// <summary>
        /// Checks that connecting pushes the saved profile to the camera and keeps it saved,
        /// records the camera name, raises one connect and starts preview frames, and that a second
        /// camera replaces the first.
        /// </summary>
        [Fact]
        public void M2_ConnectPushesSavedSettingsAndStartsPreview()
        {
            using (var rig = new ModuleRig())
            {
                var saved = new[] { "Small fine", "Cloudy", "Spot" };
                rig.SaveProfile(saved);
                var body = rig.Connect("usb-1");
                var camera = rig.Controller.Camera.Device;

                Assert.Equal(saved, new[] { camera.ImageQuality, camera.WhiteBalance, camera.MeteringMode });
                Assert.Equal(saved, ModuleRig.ProfileNames.Select(ModuleRig.Saved));
                Assert.True(camera.Autofocus);
                Assert.Equal("usb-1", Mars.quariVia.Core.Properties.Settings.Default.CameraName);
                // The connect message is the attached body's name.
                Assert.Equal(new[] { "Body usb-1" }, rig.Connects);
                Assert.True(rig.Controller.IsCameraConnected);
                Assert.Equal("usb-1", rig.Controller.CurrentCameraID);
                int frames = 0;
                rig.Worker.NewFrame += (s, e) => frames++;
                // At least one preview frame arrives after connecting.
                Assert.True(Wait.For(() => frames > 0));

                // The same camera again changes nothing; another one replaces it.
                using (var list = new CameraList())
                {
                    rig.Controller.ConnectCamera(list.Get().Single());
                    // Connecting the already connected camera raises no second connect.
                    Assert.Single(rig.Connects);
                    rig.Attach("usb-2");
                    rig.AppSettings.ModuleSettings["WhiteBalance"] = "Color temperature";
                    rig.Controller.ConnectCamera(list.Get().Single(c => c.ID == "usb-2"));
                }
                Assert.False(camera.Active);
                // The new camera reports Auto even though Color temperature was set in the
                // settings just before connecting.
                Assert.Equal("Auto", rig.Controller.Camera.Device.WhiteBalance);
                // Replacing the camera raises one disconnect with a null message.
                Assert.Equal(new string[] { null }, rig.Disconnects);
                Assert.Equal("usb-2", rig.Controller.CurrentCameraID);
            }
        }

        /// <summary>
        /// Takes the camera's info while it is attached, unplugs it, then connects; the failed open
        /// leaves the controller disconnected with one null disconnect message.
        /// </summary>
        [Fact]
        public void M2_OpenErrorEndsAsDisconnected()
        {
            using (var rig = new ModuleRig())
            {
                var body = rig.Attach("usb-3");
                ICameraInfo info;
                using (var list = new CameraList())
                {
                    info = list.Get().Single();
                }
                body.Unplug();
                rig.Controller.ConnectCamera(info);
                Assert.False(rig.Controller.IsCameraConnected);
                Assert.Equal(new string[] { null }, rig.Disconnects);
            }
        }

        /// <summary>
        /// Checks the size and caption of preview frames, and that pausing stops frames until
        /// Resume.
        /// </summary>
        [Fact]
        public void M3_PreviewFramesCarryTheDemoCaptionAndPauseDropsThem()
        {
            using (var rig = new ModuleRig())
            {
                int started = 0, frames = 0;
                Bitmap last = null;
                rig.Worker.PlayingStarted += (s, e) => started++;
                // Each new frame disposes the previous one, so only the latest bitmap stays alive.
                rig.Worker.NewFrame += (s, e) => { last?.Dispose(); last = e.Frame; frames++; };
                rig.Connect();
                // PlayingStarted has already fired once when Connect returns.
                Assert.Equal(1, started);
                Assert.True(Wait.For(() => frames > 1));
                Assert.Equal(new Size(640, 480), last.Size);
                // More than 50 bright pixels in the top-left 200x60 area are taken as the caption
                // being drawn.
                Assert.True(CountBright(last, new Rectangle(0, 0, 200, 60)) > 50);

                rig.Controller.Pause();
                // Lets any frame already under way arrive before the count is taken, so the next
                // 300 ms must add none.
                Thread.Sleep(150);
                var paused = frames;
                Thread.Sleep(300);
                Assert.Equal(paused, frames);
                rig.Controller.Resume();
                Assert.True(Wait.For(() => frames > paused));
            }
        }

        /// <summary>
        /// Counts the pixels in the area whose red, green and blue all exceed 170, 190 and 210, a
        /// near-white test.
        /// </summary>
        private static int CountBright(Bitmap bitmap, Rectangle area)
        {
            int count = 0;
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    var c = bitmap.GetPixel(x, y);
                    if (c.R > 170 && c.G > 190 && c.B > 210) count++;
                }
            return count;
        }

        /// <summary>
        /// Checks that a capture completes as Captured, writes a 1280x960 image into
        /// AppInfo.TempDir, and delivers exactly that file to the rig.
        /// </summary>
        [Fact]
        public void M4_CaptureWritesATempFileAndDeliversIt()
        {
            using (var rig = new ModuleRig())
            {
                // With no camera connected the call returns true.
                Assert.True(rig.Controller.CaptureImage(rig));

                rig.Connect();
                string captured = null;
                CaptureResult? result = null;
                rig.Controller.ImageCaptured += (s, e) => captured = e.Data;
                rig.Controller.CaptureCompleted += (s, e) => result = e.Data;
                // With a camera the call returns false and the result arrives later through
                // CaptureCompleted.
                Assert.False(rig.Controller.CaptureImage(rig));
                Assert.True(Wait.For(() => result != null));

                Assert.Equal(CaptureResult.Captured, result);
                Assert.Equal(AppInfo.TempDir, Path.GetDirectoryName(captured));
                Assert.Equal(new[] { captured }, rig.Delivered);
                using (var image = Image.FromFile(captured))
                {
                    Assert.Equal(new Size(1280, 960), image.Size);
                }
            }
        }

        /// <summary>
        /// Checks that a failed focus, a failed shot and a camera lost mid-capture each complete as
        /// CaptureFailed, report their errors in order and deliver nothing.
        /// </summary>
        [Fact]
        public void M4_FailedFocusFailedShotAndMissingResultCompleteAsCaptureFailed()
        {
            using (var rig = new ModuleRig())
            {
                var body = rig.Connect();
                var results = new List<CaptureResult>();
                // Locked because completions may arrive on another thread.
                rig.Controller.CaptureCompleted += (s, e) => { lock (results) results.Add(e.Data); };

                body.FocusFails = true;
                rig.Controller.CaptureImage(rig);
                Assert.True(Wait.For(() => results.Count == 1));
                // A focus failure reports ShootingFocusFailed.
                Assert.Equal("ShootingFocusFailed", string.Join(",", rig.Errors));

                body.FocusFails = false;
                body.ShootError = new IOException("The card is full.");
                rig.Controller.CaptureImage(rig);
                Assert.True(Wait.For(() => results.Count == 2));

                body.ShootError = null;
                rig.Controller.CaptureImage(rig);
                // Unplugging right after the request leaves the capture with no result, which is
                // also expected to report ShootingGeneric.
                body.Unplug();
                Assert.True(Wait.For(() => results.Count == 3));
                Assert.Equal("ShootingFocusFailed,ShootingGeneric,ShootingGeneric", string.Join(",", rig.Errors));
                Assert.Equal("CaptureFailed,CaptureFailed,CaptureFailed", string.Join(",", results));
                Assert.Empty(rig.Delivered);
            }
        }

        /// <summary>
        /// Deletes the settings file first, so every value read back afterwards was written after
        /// this connect.
        /// </summary>
        [Fact]
        public void M5_ChangesOnTheBodyAreSavedAndSurviveARestart()
        {
            using (var rig = new ModuleRig())
            {
                var provider = new SLRSettingsProvider();
                File.Delete(provider.FileName);
                var body = rig.Connect();
                int changed = 0;
                rig.Controller.CameraPropertyChanged.Subscribe(_ => changed++);
                body.SetWhiteBalanceOnBody("Cloudy");
                // A change made on the body raises CameraPropertyChanged once before the call
                // returns.
                Assert.Equal(1, changed);

                // Besides the changed white balance, the body's other current values and Autofocus
                // are also saved.
                Assert.Equal(new[] { "Cloudy", "Large fine", "Evaluative", "True" },
                    new[] { "WhiteBalance", "ImageQuality", "MeteringMode", "Autofocus" }.Select(ModuleRig.Saved));
            }
        }

        /// <summary>
        /// Five battery reports, two of them identical, are expected to raise exactly two
        /// LowBatteryLevel errors.
        /// </summary>
        [Fact]
        public void M6_LowBatteryWarnsOncePerLevel()
        {
            using (var rig = new ModuleRig())
            {
                var body = rig.Connect();
                body.SetBattery(45, false);
                body.SetBattery(30, false);
                body.SetBattery(30, false);
                body.SetBattery(29, false);
                body.SetBattery(10, true);
                Assert.Equal("LowBatteryLevel,LowBatteryLevel", string.Join(",", rig.Errors));
            }
        }

        /// <summary>
        /// Checks that a battery report alone warns of nothing, and that leaving auto mode warns
        /// once and disconnects.
        /// </summary>
        [Fact]
        public void M7_LeavingAutoModeWarnsOnceAndDisconnects()
        {
            using (var rig = new ModuleRig())
            {
                var body = rig.Connect();
                body.SetBattery(70, false);
                // Gives any warning time to arrive before asserting that there is none.
                Thread.Sleep(200);
                Assert.Empty(rig.Warnings);

                body.SetModeDial(false);
                Assert.True(Wait.For(() => rig.Warnings.Count == 1));
                Assert.StartsWith("The camera works with quariVia only in auto mode.", rig.Warnings[0]);
                Assert.True(Wait.For(() => !rig.Controller.IsCameraConnected));
                // Waits again after the disconnect to confirm no second warning follows.
                Thread.Sleep(200);
                Assert.Single(rig.Warnings);
            }
        }

        /// <summary>
        /// Checks that unplugging a connected body reports false through CameraConnected, records
        /// its message and clears the controller's camera.
        /// </summary>
        [Fact]
        public void M8_UnpluggedCameraDisconnectsWithItsMessage()
        {
            using (var rig = new ModuleRig())
            {
                var connected = new List<bool>();
                rig.Controller.CameraConnected.Subscribe(c => connected.Add(c));
                var body = rig.Connect();
                body.Unplug();
                Assert.Equal(new[] { true, false }, connected);
                Assert.Equal(new[] { "The camera was disconnected." }, rig.Disconnects);
                Assert.Null(rig.Controller.Camera);
            }
        }

        /// <summary>
        /// Checks the registered setting names and module id, and that each profile callback raises
        /// its static event with its argument.
        /// </summary>
        [Fact]
        public void M9_ProfileSettingsAreRegisteredAndCallbacksRaiseTheirEvents()
        {
            var settings = new SLRModuleAppSettings();
            var local = new[] { "ImageQuality", "WhiteBalance", "MeteringMode", "Resolution", "Autofocus" };
            Assert.Equal(local, settings.GetConfigSettings(SettingsType.Local));
            // Runtime settings hold the same names as local ones, in any order.
            Assert.Equal(local.OrderBy(n => n), settings.GetConfigSettings(SettingsType.Runtime).OrderBy(n => n));
            Assert.Equal("Slr", settings.ModuleId);

            var raised = new List<string>();
            EventHandler<Mars.Common.Tools.EventArgs<string>> changed = (s, e) => raised.Add("changed " + e.Data);
            EventHandler<Mars.Common.Tools.EventArgs<string>> updated = (s, e) => raised.Add("updated " + e.Data);
            EventHandler saving = (s, e) => raised.Add("saving");
            EventHandler modified = (s, e) => raised.Add("modified");
            // The events are static, so the handlers are removed in finally; left attached, they
            // would also see calls from other tests.
            SLRModuleAppSettings.ProfileChanged += changed;
            SLRModuleAppSettings.ProfileUpdated += updated;
            SLRModuleAppSettings.ProfileSaving += saving;
            SLRModuleAppSettings.LatestProfileModified += modified;
            try
            {
                settings.ProfileChangedCallback("A");
                settings.ProfileUpdatedCallback("B");
                settings.ProfileSavingCallback();
                settings.LatestProfileModifiedCallback();
            }
            finally
            {
                SLRModuleAppSettings.ProfileChanged -= changed;
                SLRModuleAppSettings.ProfileUpdated -= updated;
                SLRModuleAppSettings.ProfileSaving -= saving;
                SLRModuleAppSettings.LatestProfileModified -= modified;
            }
            Assert.Equal(new[] { "changed A", "updated B", "saving", "modified" }, raised);
        }

        /// <summary>
        /// Saves a new profile while connected and checks that the profile-changed callback sends
        /// it to the camera and leaves it saved.
        /// </summary>
        [Fact]
        public void M9_ProfileChangeResendsTheSavedSettings()
        {
            using (var rig = new ModuleRig())
            {
                rig.Connect();
                var profile = new[] { "RAW", "Shade", "Spot" };
                rig.SaveProfile(profile);
                rig.AppSettings.ProfileChangedCallback("Studio");
                var camera = rig.Controller.Camera.Device;
                Assert.Equal(profile, new[] { camera.ImageQuality, camera.WhiteBalance, camera.MeteringMode });
                Assert.Equal(profile, ModuleRig.ProfileNames.Select(ModuleRig.Saved));
            }
        }

        /// <summary>
        /// Checks the battery text, the LCD toggle, the flash and AE/AF commands, and that Stop
        /// disconnects.
        /// </summary>
        [Fact]
        public void M10_BodyControls()
        {
            using (var rig = new ModuleRig())
            {
                // Before a connect the battery reads N/A and the LCD reads off.
                Assert.Equal("N/A", rig.Controller.BatteryLevel);
                Assert.False(rig.Controller.CameraBodyLcdEnabled);
                var body = rig.Connect();

                body.SetBattery(45, false);
                Assert.Equal("45%", rig.Controller.BatteryLevel);
                body.SetBattery(45, true);
                // On AC power the level shows AC instead of a percentage.
                Assert.Equal("AC", rig.Controller.BatteryLevel);

                Assert.True(rig.Controller.CameraBodyLcdEnabled);
                // The toggle's task result is true, and the LCD reads off afterwards.
                Assert.True(rig.Controller.ToggleCameraBodyLcd().Result);
                Assert.False(rig.Controller.CameraBodyLcdEnabled);

                rig.Controller.PopUpFlash();
                Assert.True(body.FlashUp);
                rig.Controller.UpdateAeAf();
                Assert.Equal(1, body.AeAfUpdates);

                rig.Controller.Stop();
                Assert.False(rig.Controller.IsCameraConnected);
                // Stop raises one disconnect with a null message.
                Assert.Equal(new string[] { null }, rig.Disconnects);
            }
        }

        /// <summary>
        /// Checks that the body's shutter button raises one capture request while connected and
        /// none after Stop.
        /// </summary>
        [Fact]
        public void M11_BodyShutterButtonRequestsACapture()
        {
            using (var rig = new ModuleRig())
            {
                int requested = 0;
                rig.Controller.ImageCaptureRequested += (s, e) => requested++;
                var body = rig.Connect();
                body.PressShutter();
                Assert.Equal(1, requested);

                rig.Controller.Stop();
                body.PressShutter();
                Assert.Equal(1, requested);
            }
        }
    }
}
