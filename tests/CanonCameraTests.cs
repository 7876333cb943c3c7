/*
 * Checks the SLR camera library end to end against bodies attached with EDSDK.Attach: camera
 * listing and model selection, session setup and disposal, live view, capture and download,
 * property conversion and caching, commands sent to the body, and error handling. Most tests build
 * a rig inside a using block, so its Dispose runs even when an assertion fails. The body side is
 * driven with SetOnBody, PressShutter, Unplug, FocusFails and BusyRequests, and read back by
 * property code through the body's indexer. Results that come through events are awaited with
 * Wait.For, and lists filled by handlers are locked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Mars.Common;
using Mars.quariVia.SLR;
using Mars.quariVia.SLR.CameraControllers;
using Mars.quariVia.SLR.Exceptions;
using Xunit;
using CanonCameraInfo = Mars.quariVia.SLR.CameraInfo;

namespace Tests
{
    /// <summary>
    /// The Canon library on the EDSDK stand-in, called as examples/CanonCamera calls it.
    /// </summary>
    public class CanonCameraTests
    {
        /// <summary>
        /// Property codes read through rig.Body[code] or set with SetOnBody; a few more codes
        /// appear inline in single tests.
        /// </summary>
        private const uint PropOwner = 0x0004;
        private const uint PropBattery = 0x0008;
        private const uint PropImageQuality = 0x0100;
        private const uint PropWhiteBalance = 0x0106;
        private const uint PropAeMode = 0x0400;
        private const uint PropMetering = 0x0403;
        private const uint PropOutput = 0x0500;
        private const uint PropZoomPosition = 0x0508;

        [Fact]
        public void C1_ListsCamerasLastIndexFirstAndPicksTheModelClass()
        {
            // Three bodies attached in the order First, Second, Third, each with a different id
            // value; each is expected to map to its own model class below.
            var first = EDSDK.Attach("First", 0x31247E3Bu ^ 0x80000250);
            var second = EDSDK.Attach("Second", 0x31247E3Bu ^ 0x12345678);
            var third = EDSDK.Attach("Third", 0x31247E3Bu ^ 0x80000153);
            // The finally block unplugs all three bodies even when an assertion fails, so they do
            // not stay attached for later tests.
            try
            {
                CameraController.Initialize();
                var cameras = new CameraController().CameraList.Cast<CanonCameraInfo>().ToList();

                // The list comes back in reverse attach order: the last attached body, at index 2,
                // is listed first.
                Assert.Equal(new[] { "Third", "Second", "First" }, cameras.Select(c => c.DisplayName));
                Assert.Equal(new[] { 2, 1, 0 }, cameras.Select(c => c.Index));
                Assert.Equal("CameraK153", CameraController.GetCamera(cameras[0]).GetType().Name);
                Assert.IsType<CameraK254>(CameraController.GetCamera(cameras[1]));
                Assert.Equal("CameraK250", CameraController.GetCamera(cameras[2]).GetType().Name);
                // After Terminate, reading CameraList must throw MarsSlrException, so listing
                // needs Initialize first.
                CameraController.Terminate();
                Assert.Throws<MarsSlrException>(() => new CameraController().CameraList);
            }
            finally
            {
                first.Unplug(false);
                second.Unplug(false);
                third.Unplug(false);
            }
        }

        [Fact]
        public void C2_InitOpensTheSessionForTheHostAndDisposeEndsIt()
        {
            using (var rig = new CanonRig(CanonRig.K213))
            {
                // These asserts run before this test's own Init call, so the values are already in
                // place once the rig is built.
                Assert.Equal(2u, rig.Body[0x000B]);
                Assert.Equal(int.MaxValue, rig.Body.Capacity.Value.NumberOfFreeClusters);
                Assert.True(rig.Body.CapacitySetWhileUiLocked);
                Assert.True(rig.Camera[CameraPropertyName.OwnerName].CanWrite);
                Assert.True(rig.Camera[CameraPropertyName.Copyright].CanWrite);
                Assert.False(rig.Camera[CameraPropertyName.AeMode].IsEnabled);
                Assert.Equal("Test camera", rig.Camera[CameraPropertyName.ProductName].Value);

                // Init with the rig's camera info turns AE mode from disabled to a readable value,
                // Program.
                rig.Camera.Init(rig.Info);
                Assert.Equal(AeMode.Program, rig.Camera[CameraPropertyName.AeMode].Value);

                // Dispose is called twice but Disposed must fire once; after disposal, property
                // values read as null rather than throwing.
                var disposed = 0;
                rig.Camera.Disposed += (s, e) => disposed++;
                rig.Camera.Dispose();
                rig.Camera.Dispose();
                Assert.Equal(1, disposed);
                Assert.True(rig.Camera.IsDisposed);
                Assert.Null(rig.Camera[CameraPropertyName.ProductName].Value);
            }
        }

        [Fact]
        public void C2_ModelThatLocksItselfIsNotLockedByTheHost()
        {
            // With the CanonRig.K250 model the capacity is still set, but CapacitySetWhileUiLocked
            // stays false, the opposite of the CanonRig.K213 case above.
            using (var rig = new CanonRig(CanonRig.K250))
            {
                Assert.NotNull(rig.Body.Capacity);
                Assert.False(rig.Body.CapacitySetWhileUiLocked);
            }
        }

        [Fact]
        public void C2_StartBeforeInitIsRefused()
        {
            // GetCamera still builds a camera from info of a body that is gone; Start without Init
            // must throw MarsInternalException.
            var camera = CameraController.GetCamera(CreateInfoOfUnpluggedCamera());
            Assert.Throws<Mars.Common.Exeptions.MarsInternalException>(() => camera.Start());
        }

        /// <summary>
        /// Returns info for a camera that is no longer attached. It takes First() of the list, so
        /// it depends on no other body being attached at that moment.
        /// </summary>
        private static CanonCameraInfo CreateInfoOfUnpluggedCamera()
        {
            var body = EDSDK.Attach("Gone", 0);
            CameraController.Initialize();
            var info = new CameraController().CameraList.Cast<CanonCameraInfo>().First();
            body.Unplug(false);
            return info;
        }

        [Fact]
        public void C3_LiveViewStartsDeliversFramesAndStops()
        {
            using (var rig = new CanonRig())
            {
                // Handlers lock the list because they may run off the test thread.
                var events = new List<string>();
                ImageInfo info = null;
                Size frameSize = Size.Empty;
                rig.Camera.PlayingStarted += s => { lock (events) events.Add("started"); };
                rig.Camera.NewFrame += (s, frame, ii) =>
                {
                    lock (events) events.Add("frame");
                    frameSize = frame.Size;
                    info = ii;
                };
                rig.Camera.PlayingFinished += (s, e) => { lock (events) events.Add("finished"); };

                rig.Camera.Start();
                // Three frames make sure the handlers have run; the first event recorded must
                // still be started.
                Assert.True(Wait.For(() => events.Count(e => e == "frame") >= 3));
                Assert.Equal("started", events[0]);
                Assert.True(rig.Camera.IsRunning);
                Assert.Equal(EDSDK.LiveViewSize, frameSize);
                Assert.Equal(Zoom.Fit, info.Zoom);
                Assert.Equal(EDSDK.LargeJpegSize, info.LargeJpegSize);

                // Stop is expected to finish before it returns: IsRunning is false, finished is
                // the last event, and the body's output-device property reads 0.
                rig.Camera.Stop();
                Assert.False(rig.Camera.IsRunning);
                Assert.Equal("finished", events.Last());
                Assert.Equal(0u, rig.Body[PropOutput]);
            }
        }

        [Fact]
        public void C3_StopEndsWhileTheWorkerWaitsForTheCamera()
        {
            // Not disposed on failure: Dispose would wait for the same lock as the hung Stop.
            var rig = new CanonRig();
            int frames = 0;
            rig.Camera.NewFrame += (s, f, ii) => frames++;
            // Three rounds on the same camera, so each round starts live view again after the
            // previous round's Stop.
            for (int i = 0; i < 3; i++)
            {
                // A busy write holds the camera while Stop and the worker both wait for it.
                rig.Camera.Start();
                // Waits for a frame newer than the count taken before Start, so the worker is
                // delivering again before the busy write begins.
                var seen = frames;
                Assert.True(Wait.For(() => frames > seen));
                // The short sleep lets the write get going before Stop is started on its own task.
                rig.Body.BusyRequests = 1;
                var write = System.Threading.Tasks.Task.Run(() => rig.Camera.CameraBodyControlLCD = false);
                Thread.Sleep(50);
                var stop = System.Threading.Tasks.Task.Run(() => rig.Camera.Stop());
                // Both tasks must finish within five seconds; the message names the round that
                // failed.
                Assert.True(stop.Wait(5000) && write.Wait(5000), "round " + i);
                Assert.False(rig.Camera.IsRunning);
            }
            // Disposed only after every round has passed, for the reason given at the top.
            rig.Dispose();
        }

        [Fact]
        public void C3_LiveViewMovedOffThePcStopsTheThread()
        {
            using (var rig = new CanonRig())
            {
                rig.Camera.Start();
                Assert.True(rig.Camera.IsRunning);
                // Setting the body's output device to TFT alone is expected to end live view
                // without any Stop call.
                rig.Body.SetOnBody(PropOutput, (uint)OutputDevice.TFT);
                Assert.True(Wait.For(() => !rig.Camera.IsRunning));
            }
        }

        [Fact]
        public void C4_BeginCaptureDownloadsTheShotToACptFile()
        {
            using (var rig = new CanonRig())
            {
                // The body starts at LR quality; after the capture ends, the body is expected to
                // read SJ.
                rig.Body.SetOnBody(PropImageQuality, (uint)ImageQuality.LR);
                string file = null;
                // error starts non-null, so Assert.Null below also proves the handler ran and
                // overwrote it.
                Exception error = new Exception("not called");
                bool? canceled = null;
                rig.Camera.CaptureCompleted += (f, e, c) => { error = e; canceled = c; file = f; };

                rig.Camera.BeginCapture();
                Assert.True(Wait.For(() => file != null));
                rig.Camera.EndCapture();

                Assert.Null(error);
                Assert.False(canceled);
                // The download lands in AppInfo.TempDir with a .cpt extension but still loads as
                // an image of LargeJpegSize.
                Assert.Equal(".cpt", Path.GetExtension(file));
                Assert.Equal(AppInfo.TempDir, Path.GetDirectoryName(file));
                using (var image = Image.FromFile(file))
                {
                    Assert.Equal(EDSDK.LargeJpegSize, image.Size);
                }
                // After EndCapture the body holds SJ quality, single-frame drive mode in 0x0401,
                // and a last command of 0.
                Assert.Equal((uint)ImageQuality.SJ, rig.Body[PropImageQuality]);
                Assert.Equal((uint)DriveMode.SingleFrame, rig.Body[0x0401]);
                Assert.Equal(0u, rig.Body.LastCommand);
            }
        }

        [Fact]
        public void C4_RawQualityIsReplacedByTheLastSavedQuality()
        {
            using (var rig = new CanonRig())
            {
                // LastImageQuality in the saved settings is the value Start is expected to put on
                // the body in place of the LRLJF quality set there.
                Mars.quariVia.SLR.Properties.Settings.Default.LastImageQuality = (uint)ImageQuality.MJF;
                rig.Body.SetOnBody(PropImageQuality, (uint)ImageQuality.LRLJF);
                rig.Camera.Start();
                Assert.Equal((uint)ImageQuality.MJF, rig.Body[PropImageQuality]);

                // A quality of LJF chosen on the body is left as it is by BeginCapture.
                rig.Body.SetOnBody(PropImageQuality, (uint)ImageQuality.LJF);
                rig.Camera.BeginCapture();
                Assert.Equal((uint)ImageQuality.LJF, rig.Body[PropImageQuality]);
            }
        }

        [Fact]
        public void C4_CaptureErrorStateCompletesWithMarsCaptureException()
        {
            using (var rig = new CanonRig())
            {
                rig.Body.FocusFails = true;
                string file = null;
                Exception error = null;
                rig.Camera.CaptureCompleted += (f, e, c) => { error = e; file = f; };
                rig.Camera.BeginCapture();
                Assert.True(Wait.For(() => file != null));
                // The wait checks for non-null because a failed capture reports string.Empty as
                // its file, along with a MarsCaptureException.
                Assert.Equal(string.Empty, file);
                Assert.IsType<MarsCaptureException>(error);
            }
        }

        [Fact]
        public void C4_BodyShotsAreDownloadedOnlyWhenAcceptedAndAFailedDownloadIsReported()
        {
            using (var rig = new CanonRig())
            {
                var completions = new List<bool>();
                Exception error = null;
                rig.Camera.CaptureCompleted += (f, e, c) => { lock (completions) { completions.Add(c); error = e; } };

                // Without AcceptShootingFromCamera, a shutter press on the body produces no
                // completion within 300 ms.
                rig.Body.PressShutter();
                Thread.Sleep(300);
                Assert.Empty(completions);

                // Once accepted, the press is downloaded; the third handler argument is true here,
                // unlike the false seen for BeginCapture.
                rig.Camera.AcceptShootingFromCamera = true;
                rig.Body.PressShutter();
                Assert.True(Wait.For(() => completions.Count == 1));
                Assert.True(completions[0]);
                Assert.Null(error);

                // The cable drops between the shot and its download: the download's error is
                // reported. The SDK's event thread is held until the cable is out.
                using (var entered = new ManualResetEventSlim())
                using (var gate = new ManualResetEventSlim())
                {
                    // entered signals that the handler has started and is parked on gate, so the
                    // press and the unplug below both happen in that window; gate.Set then
                    // releases it.
                    rig.Camera.BatteryLevelChanged += (s, e) => { entered.Set(); gate.Wait(); };
                    rig.Body.SetOnBody(PropBattery, 40u);
                    Assert.True(entered.Wait(5000));
                    rig.Body.PressShutter();
                    rig.Body.Unplug(false);
                    gate.Set();
                    Assert.True(Wait.For(() => completions.Count == 2));
                }
                // The second completion carries a MarsSlrException whose SlrError is
                // CommDisconnected.
                Assert.Equal(SlrError.CommDisconnected, Assert.IsType<MarsSlrException>(error).SlrError);
            }
        }

        [Fact]
        public void C5_PropertiesReadThroughTheirConvertersAndFilterAllowedValues()
        {
            using (var rig = new CanonRig())
            {
                var camera = rig.Camera;
                // Values come through converters: enum members rather than raw numbers, a colour
                // temperature in kelvin, and the white balance shift as a two-number pair.
                Assert.Equal(WhiteBalance.Auto, camera[CameraPropertyName.WhiteBalance].Value);
                Assert.Equal(5200u, camera[CameraPropertyName.ColorTemperature].Value);
                Assert.Equal("Canon Inc.", camera[CameraPropertyName.MakerName].Value);
                Assert.Equal("0, 0", camera[CameraPropertyName.WhiteBalanceShift].Value.ToString());
                Assert.Equal(100u, camera.BatteryLevel);
                Assert.Equal(Zoom.Fit, camera.Zoom);
                Assert.Equal(AfMode.OneShoot, camera.AfMode);
                Assert.True(camera.IsAeModeWithLiveView);
                // TryGetProperty is expected to return false for LensName on this body.
                Assert.False(camera.TryGetProperty(CameraPropertyName.LensName, out _));

                // The camera's unknown value 23 is dropped and colour temperature is offered.
                var balances = camera[CameraPropertyName.WhiteBalance].Values;
                Assert.DoesNotContain(balances, v => Convert.ToInt32(v) == 23);
                Assert.Equal(WhiteBalance.ColorTemp, balances.Last());
                Assert.Contains(WhiteBalance.Manual, balances);

                // Exactly these four qualities are listed, in this order; AF mode offers three
                // values, without Manual.
                Assert.Equal(new Enum[] { ImageQuality.LJF, ImageQuality.LJN, ImageQuality.MJF, ImageQuality.SJ },
                    camera[CameraPropertyName.ImageQuality].Values);
                Assert.Equal(new Enum[] { AfMode.OneShoot, AfMode.AiServo, AfMode.AiFocus },
                    camera[CameraPropertyName.AfMode].Values);

                // Writing DepthOfFieldPreview On is expected to put 1 in body property 0x0504.
                camera.DepthOfFieldPreview = DepthOfFieldPreview.On;
                Assert.Equal(1u, rig.Body[0x0504]);
            }
        }

        [Fact]
        public void C5_MyaOffersNoManualWhiteBalance()
        {
            using (var rig = new CanonRig())
            {
                // AppInfo.Product is static and shared by every test, so the finally block sets it
                // back.
                AppInfo.Product = ProductType.Mya;
                try
                {
                    var balances = rig.Camera[CameraPropertyName.WhiteBalance].Values;
                    Assert.DoesNotContain(WhiteBalance.Manual, balances);
                    Assert.DoesNotContain(WhiteBalance.ColorTemp, balances);
                    Assert.Contains(WhiteBalance.Shade, balances);
                }
                finally
                {
                    AppInfo.Product = ProductType.QuariVia;
                }
            }
        }

        [Fact]
        public void C5_MeteringModeAndAfModeAreCachedAndSentBySendValueToCam()
        {
            using (var rig = new CanonRig())
            {
                var metering = rig.Camera[CameraPropertyName.MeteringMode];
                var afMode = rig.Camera[CameraPropertyName.AfMode];
                // Preloading caches the current values, so the later change on the body is not
                // seen by metering.Value.
                metering.PropPreloadValues();
                afMode.PropPreloadValues();

                rig.Body.SetOnBody(PropMetering, (uint)MeteringMode.Spot);
                Assert.Equal(MeteringMode.Evaluative, metering.Value);

                // Setting Value only changes the cached value; the body keeps Spot until
                // SendValueToCam sends it.
                metering.Value = MeteringMode.Partial;
                afMode.Value = AfMode.AiServo;
                Assert.Equal((uint)MeteringMode.Spot, rig.Body[PropMetering]);
                Assert.Equal(AfMode.AiServo, afMode.Value);

                metering.SendValueToCam();
                afMode.SendValueToCam();
                Assert.Equal((uint)MeteringMode.Partial, rig.Body[PropMetering]);
                Assert.Equal((uint)AfMode.AiServo, rig.Body[0x0404]);

                // Manual focus on the body is always taken over.
                rig.Body.SetOnBody(0x0404, (uint)AfMode.Manual);
                Assert.Equal(AfMode.Manual, afMode.Value);
            }
        }

        [Fact]
        public void C5_ChangesOnTheBodyRaiseChangedAndBatteryLevelChanged()
        {
            using (var rig = new CanonRig())
            {
                int changed = 0, battery = 0;
                // One change on the body must raise both the property's Changed and the camera's
                // BatteryLevelChanged once.
                rig.Camera[CameraPropertyName.BatteryLevel].Changed += (s, e) => changed++;
                rig.Camera.BatteryLevelChanged += (s, e) => battery++;
                rig.Body.SetOnBody(PropBattery, 40u);
                Assert.True(Wait.For(() => changed == 1 && battery == 1));
                Assert.Equal(40u, rig.Camera.BatteryLevel);

                int descChanged = 0;
                // OnDescChanged raises DescChanged once, with no change on the body.
                rig.Camera[CameraPropertyName.Av].DescChanged += (s, e) => descChanged++;
                rig.Camera[CameraPropertyName.Av].OnDescChanged();
                Assert.Equal(1, descChanged);
            }
        }

        /// <summary>
        /// Each row gives, for one AE mode, whether ISO, Av, Tv, white balance, exposure
        /// compensation and metering are enabled.
        /// </summary>
        [Theory]
        [InlineData(AeMode.Program, true, false, false, true, true, true)]
        [InlineData(AeMode.Tv, true, false, true, true, true, true)]
        [InlineData(AeMode.Manual, true, true, true, true, false, true)]
        [InlineData(AeMode.Lock, false, false, false, false, false, true)]
        [InlineData(AeMode.Green, false, false, false, false, false, false)]
        public void AeModeEnablesTheExposureProperties(AeMode mode, bool iso, bool av, bool tv, bool wb, bool compensation, bool metering)
        {
            using (var rig = new CanonRig())
            {
                int enabledChanges = 0, changed = 0;
                rig.Camera[CameraPropertyName.MeteringMode].IsEnabledChanged += (s, e) => enabledChanges++;
                rig.Camera[CameraPropertyName.AeMode].Changed += (s, e) => changed++;
                rig.Body.SetOnBody(PropAeMode, (uint)mode);
                // Waits for AeMode's Changed so the enabled states are checked after the new mode
                // has been handled.
                Assert.True(Wait.For(() => changed == 1));

                Assert.Equal(iso, rig.Camera[CameraPropertyName.IsoSpeed].IsEnabled);
                Assert.Equal(av, rig.Camera[CameraPropertyName.Av].IsEnabled);
                Assert.Equal(tv, rig.Camera[CameraPropertyName.Tv].IsEnabled);
                Assert.Equal(wb, rig.Camera[CameraPropertyName.WhiteBalance].IsEnabled);
                Assert.Equal(compensation, rig.Camera[CameraPropertyName.ExposureCompensation].IsEnabled);
                Assert.Equal(metering, rig.Camera[CameraPropertyName.MeteringMode].IsEnabled);
                // Metering starts enabled, so IsEnabledChanged fires only in the one row that
                // disables it, Green.
                Assert.Equal(metering ? 0 : 1, enabledChanges);
                // Live-view AE is expected only for Program, Tv and Manual.
                Assert.Equal(mode == AeMode.Program || mode == AeMode.Tv || mode == AeMode.Manual, rig.Camera.IsAeModeWithLiveView);
            }
        }

        [Fact]
        public void C6_CommandsReachTheCamera()
        {
            using (var rig = new CanonRig())
            {
                var camera = rig.Camera;
                camera.Start();

                // DoDriveLens goes out as the EVF lens-drive command, with 0x8002 expected as the
                // parameter for Far2.
                camera.DoDriveLens(DriveLens.Far2);
                Assert.Equal(EDSDK.CameraCommand_DriveLensEvf, rig.Body.LastCommand);
                Assert.Equal(0x8002, rig.Body.LastCommandParameter);

                // SetFocusPosition writes the point to the zoom position property as an EdsPoint
                // with the same x and y.
                camera.SetFocusPosition(new Point(300, 200));
                Assert.Equal(new EDSDK.EdsPoint { x = 300, y = 200 }, rig.Body[PropZoomPosition]);

                // ClickWB packs the point into one parameter: 100 × 65536 + 50 = 6553650, so x
                // sits in the high 16 bits and y in the low 16. White balance on the body then
                // reads uint.MaxValue.
                camera.ClickWB(new Point(100, 50));
                Assert.Equal(EDSDK.CameraCommand_ClickWB, rig.Body.LastCommand);
                Assert.Equal(6553650, rig.Body.LastCommandParameter);
                Assert.Equal(uint.MaxValue, rig.Body[PropWhiteBalance]);

                camera.PopUpBuiltInFlash();
                Assert.True(rig.Body.FlashUp);

                // true sends live view to both PC and TFT; false sends it to PC only.
                camera.CameraBodyControlLCD = true;
                Assert.Equal(EDSDK.EvfOutputDevice.PC | EDSDK.EvfOutputDevice.TFT, rig.Body[PropOutput]);
                camera.CameraBodyControlLCD = false;
                Assert.Equal(EDSDK.EvfOutputDevice.PC, rig.Body[PropOutput]);
            }
        }

        [Fact]
        public void C6_UpdateAeAfDropsItsTransferAndRestartsLiveView()
        {
            using (var rig = new CanonRig())
            {
                int finished = 0, completed = 0;
                rig.Camera.PlayingFinished += (s, e) => finished++;
                rig.Camera.CaptureCompleted += (f, e, c) => completed++;
                rig.Camera.Start();

                // UpdateAeAf is expected to send TakePicture, yet no capture completes and
                // PlayingFinished is not raised while live view keeps running, checked 200 ms
                // later.
                rig.Camera.UpdateAeAf();
                Assert.Equal(EDSDK.CameraCommand_TakePicture, rig.Body.LastCommand);
                Assert.True(Wait.For(() => rig.Camera.IsRunning));
                Thread.Sleep(200);
                Assert.Equal(0, completed);
                Assert.Equal(0, finished);
            }
        }

        [Fact]
        public void C7_SdkCodesBecomeMarsSlrExceptionsWithResourceText()
        {
            // Messages come from resource text; an unknown code is shown as its hex digits, so
            // 0x1234 reads as code 1234. Ok and LastGenericErrorPlusOne are out of range for the
            // constructor.
            var busy = new MarsSlrException(SlrError.DeviceBusy);
            Assert.Equal(SlrError.DeviceBusy, busy.SlrError);
            Assert.Equal("The camera is busy.", busy.Message);
            Assert.Equal("Unknown camera error (code 1234).", new MarsSlrException((SlrError)0x1234).Message);
            Assert.Throws<ArgumentOutOfRangeException>(() => new MarsSlrException(SlrError.Ok));
            Assert.Throws<ArgumentOutOfRangeException>(() => new MarsSlrException(SlrError.LastGenericErrorPlusOne));
            Assert.Equal(0xA102u, (uint)SlrError.ObjectNotready);
        }

        [Fact]
        public void C7_BusyCameraIsAskedAgain()
        {
            using (var rig = new CanonRig())
            {
                int changed = 0;
                rig.Camera[CameraPropertyName.EvfOutputDevice].Changed += (s, e) => changed++;
                // Three busy answers are retried until the write goes through, using all of them.
                rig.Body.BusyRequests = 3;
                rig.Camera.CameraBodyControlLCD = false;
                Assert.Equal(0, rig.Body.BusyRequests);
                Assert.Equal(EDSDK.EvfOutputDevice.PC, rig.Body[PropOutput]);

                // Five busy answers in a row give up, and live view stays as it was.
                rig.Body.SetOnBody(PropOutput, 0u);
                // Two Changed events by now: one from the write above and one from this body
                // change.
                Assert.True(Wait.For(() => changed == 2));
                rig.Body.BusyRequests = 6;
                rig.Camera.CameraBodyControlLCD = false;
                // Six busy answers: five are used before the write gives up, one is left over, and
                // the output still reads 0.
                Assert.Equal(1, rig.Body.BusyRequests);
                Assert.Equal(0u, rig.Body[PropOutput]);
            }
        }

        [Fact]
        public void C7_DisconnectOnWriteRaisesErrorMessageAndEndsTheSession()
        {
            using (var rig = new CanonRig())
            {
                string message = null;
                var states = new List<StateEvent>();
                rig.Camera.ErrorMessage += m => message = m;
                rig.Camera.StateChanged += (s, p) => states.Add(s);

                // The body is unplugged first, so the property write is what meets the disconnect:
                // it raises ErrorMessage and one Shutdown state event, and leaves the property
                // invalid.
                rig.Body.Unplug(false);
                rig.Camera[CameraPropertyName.OwnerName].Value = "Jane";

                Assert.Equal("The connection to the camera was lost.", message);
                Assert.Equal("Shutdown", string.Join(",", states));
                Assert.False(rig.Camera[CameraPropertyName.OwnerName].IsValid);
            }
        }

        [Fact]
        public void C7_StateEventsAreRelayed()
        {
            using (var rig = new CanonRig())
            {
                var states = new List<StateEvent>();
                rig.Camera.StateChanged += (s, p) => { lock (states) states.Add(s); };
                // A failed capture followed by an unplug must give CaptureError before Shutdown,
                // in that order.
                rig.Body.FocusFails = true;
                rig.Camera.BeginCapture();
                rig.Body.Unplug();
                Assert.True(Wait.For(() => states.Count == 2));
                Assert.Equal("CaptureError,Shutdown", string.Join(",", states));
            }
        }
    }
}
