// STAND-IN: replaces Canon's EDSDK (the native EDSDK.dll and its .NET binding) and a camera on it.
// Written from what Camera, CameraController, CameraInfo and Camera.PropertyAccessors call; plain
// managed code that simulates attached cameras. The members under "What a person does" stand for
// plugging, unplugging and handling a camera body, for tests and tries only.
namespace Mars.quariVia.SLR
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;

    public static class EDSDK
    {
        public const uint EDS_ERR_OK = 0x00000000;
        public const uint EDS_ERR_INTERNAL_ERROR = 0x00000002;
        public const uint EDS_ERR_PROPERTIES_UNAVAILABLE = 0x00000050;
        public const uint EDS_ERR_INVALID_HANDLE = 0x00000061;
        public const uint EDS_ERR_INVALID_INDEX = 0x00000063;
        public const uint EDS_ERR_INVALID_LENGTH = 0x00000064;
        public const uint EDS_ERR_DEVICE_BUSY = 0x00000081;
        public const uint EDS_ERR_COMM_DISCONNECTED = 0x000000C1;
        public const uint EDS_ERR_SESSION_NOT_OPEN = 0x00002003;
        public const uint EDS_ERR_UNKNOWN_COMMAND = 0x0000A001;
        public const uint EDS_ERR_OBJECT_NOTREADY = 0x0000A102;

        public const uint PropertyEvent_All = 0x00000100;
        public const uint PropertyEvent_PropertyChanged = 0x00000101;
        public const uint PropertyEvent_PropertyDescChanged = 0x00000102;
        public const uint ObjectEvent_All = 0x00000200;
        public const uint ObjectEvent_DirItemRequestTransfer = 0x00000208;
        public const uint StateEvent_All = 0x00000300;
        public const uint StateEvent_Shutdown = 0x00000301;
        public const uint StateEvent_CaptureError = 0x00000305;

        public const uint CameraCommand_TakePicture = 0x00000000;
        public const uint CameraCommand_DriveLensEvf = 0x00000103;
        public const uint CameraCommand_ClickWB = 0x00000104;
        public const uint CameraCommand_PopupBuiltinFlash = 0x00000105;

        public const uint PROP_Evf_OutputDevice = 0x00000500;
        public const uint PROP_Evf_Mode = 0x00000501;

        private const uint PropBatteryLevel = 0x00000008;
        private const uint PropWhiteBalance = 0x00000106;
        private const uint PropZoom = 0x00000507;
        private const uint PropZoomPosition = 0x00000508;
        private const uint PropView = 0x00000542;
        private const uint PropZoomRect = 0x00000541;

        public static class EvfOutputDevice
        {
            public const uint TFT = 1;
            public const uint PC = 2;
        }

        public enum EdsFileCreateDisposition : uint
        {
            CreateNew = 0,
            CreateAlways,
            OpenExisting,
            OpenAlways,
            TruncateExsisting,
        }

        public enum EdsAccess : uint
        {
            Read = 0,
            Write,
            ReadWrite,
        }

        public delegate uint EdsPropertyEventHandler(uint inEvent, uint inPropertyId, uint inParam, IntPtr inContext);

        public delegate uint EdsObjectEventHandler(uint inEvent, IntPtr inRef, IntPtr inContext);

        public delegate uint EdsStateEventHandler(uint inEvent, uint inParameter, IntPtr inContext);

        [StructLayout(LayoutKind.Sequential)]
        public struct EdsPoint
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct EdsSize
        {
            public int width;
            public int height;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct EdsRect
        {
            public EdsPoint point;
            public EdsSize size;
        }

        public struct EdsCapacity
        {
            public int NumberOfFreeClusters;
            public int BytesPerSector;
            public int Reset;
        }

        public struct EdsDeviceInfo
        {
            public string szPortName;
            public string szDeviceDescription;
            public uint deviceSubType;
            public uint reserved;
        }

        public struct EdsDirectoryItemInfo
        {
            public ulong Size;
            public string szFileName;
        }

        public struct EdsPropertyDesc
        {
            public int Form;
            public int Access;
            public int NumElements;
            public int[] PropDesc;
        }

        /// <summary>
        /// Size of a live-view frame and of a full-size JPEG of the simulated cameras.
        /// </summary>
        public static readonly Size LiveViewSize = new Size(600, 400);
        public static readonly Size LargeJpegSize = new Size(1800, 1200);

        private static readonly object sync = new object();
        private static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
        private static readonly List<SimulatedCamera> attached = new List<SimulatedCamera>();
        private static readonly BlockingCollection<Action> events = new BlockingCollection<Action>();
        private static long nextHandle = 0x1000;
        private static bool initialized;

        static EDSDK()
        {
            // Like the SDK, events reach the program on a thread of their own, one at a time.
            var thread = new Thread(() =>
            {
                foreach (var raise in events.GetConsumingEnumerable())
                {
                    try { raise(); } catch { }
                }
            }) { IsBackground = true, Name = "EDSDK events" };
            thread.Start();
        }

        #region What a person does

        /// <summary>
        /// Plugs a camera in; its model is told by the reserved key.
        /// </summary>
        public static SimulatedCamera Attach(string description, uint reserved)
        {
            var camera = new SimulatedCamera(description, reserved);
            lock (sync)
            {
                attached.Add(camera);
            }
            return camera;
        }

        /// <summary>
        /// A camera plugged into the simulated SDK.
        /// </summary>
        public class SimulatedCamera
        {
            internal readonly Dictionary<uint, object> Values = new Dictionary<uint, object>();
            internal readonly Dictionary<uint, int[]> Allowed = new Dictionary<uint, int[]>();
            internal EdsPropertyEventHandler PropertyHandler;
            internal EdsObjectEventHandler ObjectHandler;
            internal EdsStateEventHandler StateHandler;
            internal bool SessionOpen;
            internal bool UiLocked;
            internal int Shots;
            internal int Frames;

            internal SimulatedCamera(string description, uint reserved)
            {
                Description = description;
                Reserved = reserved;
                Connected = true;
                Set(0x0002, description);            // product name
                Set(0x0015, "0000" + reserved % 100000); // body id
                Set(0x0004, "");                     // owner
                Set(0x0418, "");                     // artist
                Set(0x0419, "");                     // copyright
                Set(0x0005, "Canon Inc.");           // maker
                Set(0x0007, "1.0.0");                // firmware
                Set(0x000B, 1u);                     // save to camera
                Set(0x0010, 3u);                     // battery quality
                Set(PropBatteryLevel, 100u);
                Set(0x0100, 0x0013ff0fu, 0x0013ff0f, 0x0012ff0f, 0x0113ff0f, 0x0210ff0f, 0x0064ff0f, 0x00640013);
                Set(PropWhiteBalance, 0u, 0, 1, 2, 3, 4, 5, 6, 8, 23);
                Set(0x0107, 5200u);                  // colour temperature
                Set(0x0108, new[] { 0, 0 });         // white balance shift
                Set(0x0400, 0u);                     // AE mode: program
                Set(0x0401, 0u, 0, 1);               // drive mode
                Set(0x0402, 0x48u, 0x00, 0x48, 0x50, 0x58, 0x60, 0x68);
                Set(0x0403, 3u, 1, 3, 4, 5);         // metering
                Set(0x0404, 0u, 0, 1, 2, 3);         // AF mode
                Set(0x0405, 0x30u, 0x20, 0x28, 0x30, 0x38, 0x40);
                Set(0x0406, 0x68u, 0x58, 0x60, 0x68, 0x70, 0x78);
                Set(0x0407, 0u, 0xF8, 0xFD, 0x00, 0x03, 0x08);
                Set(0x0408, 0u, 0xF8, 0x00, 0x08);
                Set(0x0500, 0u);                     // live view output
                Set(0x0501, 0u);                     // live view mode
                Set(0x0502, 0u);                     // live view white balance
                Set(0x0504, 0u);                     // depth of field preview
                Set(PropZoom, 1u, 1, 5, 10);
                Set(PropZoomPosition, new EdsPoint { x = 720, y = 480 });
            }

            public string Description { get; }

            public uint Reserved { get; }

            public bool Connected { get; private set; }

            /// <summary>
            /// The last command the camera carried out, and its parameter.
            /// </summary>
            public uint LastCommand { get; private set; } = uint.MaxValue;

            public int LastCommandParameter { get; private set; }

            public bool FlashUp { get; private set; }

            /// <summary>
            /// The capacity the host set, and whether the camera's UI was locked then.
            /// </summary>
            public EdsCapacity? Capacity { get; private set; }

            public bool CapacitySetWhileUiLocked { get; private set; }

            /// <summary>
            /// Requests the camera answers busy before it takes one again.
            /// </summary>
            public int BusyRequests { get; set; }

            /// <summary>
            /// When set, a shot fails to focus and the camera reports a capture error.
            /// </summary>
            public bool FocusFails { get; set; }

            public object this[uint propertyId]
            {
                get { lock (sync) { return Values[propertyId]; } }
            }

            /// <summary>
            /// Turns a dial or switch on the body: the value changes and the host is told.
            /// </summary>
            public void SetOnBody(uint propertyId, object value)
            {
                lock (sync)
                {
                    Values[propertyId] = value;
                }
                RaiseProperty(propertyId);
            }

            /// <summary>
            /// Turns the mode dial so that a property offers other values: the host is told.
            /// </summary>
            public void SetAllowedOnBody(uint propertyId, params int[] allowed)
            {
                lock (sync)
                {
                    Allowed[propertyId] = allowed;
                }
                Post(() => PropertyHandler?.Invoke(PropertyEvent_PropertyDescChanged, propertyId, 0, IntPtr.Zero));
            }

            /// <summary>
            /// The shutter button on the body: a shot that the host is asked to transfer.
            /// </summary>
            public void PressShutter()
            {
                Shoot();
            }

            /// <summary>
            /// Pulls the cable; the SDK says so with a shutdown event unless the link just drops.
            /// </summary>
            public void Unplug(bool shutdownEvent = true)
            {
                lock (sync)
                {
                    Connected = false;
                    attached.Remove(this);
                }
                if (shutdownEvent)
                {
                    Post(() => StateHandler?.Invoke(StateEvent_Shutdown, 0, IntPtr.Zero));
                }
            }

            private void Set(uint id, object value, params int[] allowed)
            {
                Values[id] = value;
                if (allowed.Length > 0)
                {
                    Allowed[id] = allowed;
                }
            }

            internal void RaiseProperty(uint propertyId)
            {
                Post(() => PropertyHandler?.Invoke(PropertyEvent_PropertyChanged, propertyId, 0, IntPtr.Zero));
            }

            internal void Command(uint command, int parameter)
            {
                LastCommand = command;
                LastCommandParameter = parameter;
                if (command == CameraCommand_PopupBuiltinFlash)
                {
                    FlashUp = true;
                }
                if (command == CameraCommand_TakePicture)
                {
                    Shoot();
                }
            }

            internal void SetCapacity(EdsCapacity capacity)
            {
                Capacity = capacity;
                CapacitySetWhileUiLocked = UiLocked;
            }

            internal bool Busy()
            {
                if (BusyRequests <= 0)
                {
                    return false;
                }
                BusyRequests--;
                return true;
            }

            private void Shoot()
            {
                if (FocusFails)
                {
                    Post(() => StateHandler?.Invoke(StateEvent_CaptureError, 0, IntPtr.Zero));
                    return;
                }

                var shot = Interlocked.Increment(ref Shots);
                var item = new DirectoryItem { Camera = this, Name = string.Format("IMG_{0:0000}.JPG", shot), Data = Render(LargeJpegSize, shot, null) };
                var handle = NewHandle(item);
                Post(() =>
                {
                    var handler = ObjectHandler;
                    if (handler != null) handler(ObjectEvent_DirItemRequestTransfer, handle, IntPtr.Zero);
                    else EdsRelease(handle);
                });
            }
        }

        #endregion

        private class CameraList
        {
            public List<SimulatedCamera> Cameras;
        }

        private class CameraRef
        {
            public SimulatedCamera Camera;
        }

        private class StreamRef
        {
            public Stream Stream;
            public IntPtr Pointer;
        }

        private class EvfImage
        {
            public StreamRef Stream;
            public Dictionary<uint, object> Values = new Dictionary<uint, object>();
        }

        private class DirectoryItem
        {
            public SimulatedCamera Camera;
            public string Name;
            public byte[] Data;
        }

        private static void Post(Action raise)
        {
            events.Add(raise);
        }

        private static IntPtr NewHandle(object item)
        {
            lock (sync)
            {
                var handle = new IntPtr(Interlocked.Increment(ref nextHandle));
                handles[handle] = item;
                return handle;
            }
        }

        private static T Get<T>(IntPtr handle) where T : class
        {
            lock (sync)
            {
                object item;
                return handles.TryGetValue(handle, out item) ? item as T : null;
            }
        }

        /// <summary>
        /// Finds the camera behind a handle and checks that it can answer a request.
        /// </summary>
        private static uint Camera(IntPtr handle, out SimulatedCamera camera, bool needSession = true)
        {
            var cameraRef = Get<CameraRef>(handle);
            camera = cameraRef?.Camera;
            if (camera == null) return EDS_ERR_INVALID_HANDLE;
            if (!camera.Connected) return EDS_ERR_COMM_DISCONNECTED;
            if (needSession && !camera.SessionOpen) return EDS_ERR_SESSION_NOT_OPEN;
            return EDS_ERR_OK;
        }

        /// <summary>
        /// A JPEG of the simulated scene: a gradient with a bright square that moves with each
        /// frame or shot, and the zoom area marked when one is given.
        /// </summary>
        private static byte[] Render(Size size, int step, Rectangle? zoomArea)
        {
            using (var bitmap = new Bitmap(size.Width, size.Height))
            {
                using (var g = Graphics.FromImage(bitmap))
                using (var brush = new LinearGradientBrush(new Rectangle(Point.Empty, size), Color.SteelBlue, Color.DarkOliveGreen, 45f))
                {
                    g.FillRectangle(brush, 0, 0, size.Width, size.Height);
                    int side = size.Height / 4;
                    g.FillRectangle(Brushes.Gold, (step * 7) % (size.Width - side), size.Height / 2 - side / 2, side, side);
                    if (zoomArea.HasValue)
                    {
                        g.DrawRectangle(Pens.White, zoomArea.Value);
                    }
                }
                using (var ms = new MemoryStream())
                {
                    bitmap.Save(ms, ImageFormat.Jpeg);
                    return ms.ToArray();
                }
            }
        }

        public static uint EdsInitializeSDK()
        {
            // Only a flag is set here, whereas the real SDK prepares its resources;
            // EdsGetCameraList below refuses with an internal error until the flag is set.
            initialized = true;
            return EDS_ERR_OK;
        }

        public static uint EdsTerminateSDK()
        {
            // Clearing the flag is all that happens here: attached cameras, open handles and open
            // sessions stay as they were, unlike a real shutdown of the SDK.
            initialized = false;
            return EDS_ERR_OK;
        }

        public static uint EdsGetCameraList(out IntPtr outCameraListRef)
        {
            outCameraListRef = IntPtr.Zero;
            if (!initialized) return EDS_ERR_INTERNAL_ERROR;
            lock (sync)
            {
                outCameraListRef = NewHandle(new CameraList { Cameras = attached.ToList() });
            }
            return EDS_ERR_OK;
        }

        public static uint EdsGetChildCount(IntPtr inRef, out int outCount)
        {
            var list = Get<CameraList>(inRef);
            outCount = list?.Cameras.Count ?? 0;
            return list == null ? EDS_ERR_INVALID_HANDLE : EDS_ERR_OK;
        }

        public static uint EdsGetChildAtIndex(IntPtr inRef, int inIndex, out IntPtr outRef)
        {
            outRef = IntPtr.Zero;
            var list = Get<CameraList>(inRef);
            if (list == null) return EDS_ERR_INVALID_HANDLE;
            if (inIndex < 0 || inIndex >= list.Cameras.Count) return EDS_ERR_INVALID_INDEX;
            outRef = NewHandle(new CameraRef { Camera = list.Cameras[inIndex] });
            return EDS_ERR_OK;
        }

        public static uint EdsGetDeviceInfo(IntPtr inCameraRef, out EdsDeviceInfo outDeviceInfo)
        {
            outDeviceInfo = new EdsDeviceInfo();
            SimulatedCamera camera;
            var err = Camera(inCameraRef, out camera, false);
            if (err != EDS_ERR_OK) return err;
            outDeviceInfo = new EdsDeviceInfo { szDeviceDescription = camera.Description, szPortName = "usb:" + camera.GetHashCode(), reserved = camera.Reserved };
            return EDS_ERR_OK;
        }

        public static uint EdsRelease(IntPtr inRef)
        {
            // The SDK counts references and returns the count left; here one call drops the handle
            // at once and returns an error code instead. A stream's unmanaged copy made by
            // EdsGetPointer is freed along with it.
            lock (sync)
            {
                object item;
                if (!handles.TryGetValue(inRef, out item)) return EDS_ERR_INVALID_HANDLE;
                handles.Remove(inRef);
                var stream = item as StreamRef;
                if (stream != null)
                {
                    stream.Stream.Dispose();
                    if (stream.Pointer != IntPtr.Zero) Marshal.FreeHGlobal(stream.Pointer);
                }
            }
            return EDS_ERR_OK;
        }

        public static uint EdsOpenSession(IntPtr inCameraRef)
        {
            SimulatedCamera camera;
            var err = Camera(inCameraRef, out camera, false);
            if (err == EDS_ERR_OK) camera.SessionOpen = true;
            return err;
        }

        public static uint EdsCloseSession(IntPtr inCameraRef)
        {
            SimulatedCamera camera;
            var err = Camera(inCameraRef, out camera);
            if (err == EDS_ERR_OK) camera.SessionOpen = false;
            return err;
        }

        public static uint EdsSetCameraStateEventHandler(IntPtr inCameraRef, uint inEvnet, EdsStateEventHandler inStateEventHandler, IntPtr inContext)
        {
            var camera = Get<CameraRef>(inCameraRef)?.Camera;
            if (camera == null) return EDS_ERR_INVALID_HANDLE;
            // The event filter and the context are ignored here: a later call replaces the
            // camera's one handler whatever event it names, and every callback receives a zero
            // context, whereas the SDK passes the given context back.
            camera.StateHandler = inStateEventHandler;
            return EDS_ERR_OK;
        }

        public static uint EdsSetObjectEventHandler(IntPtr inCameraRef, uint inEvnet, EdsObjectEventHandler inObjectEventHandler, IntPtr inContext)
        {
            var camera = Get<CameraRef>(inCameraRef)?.Camera;
            if (camera == null) return EDS_ERR_INVALID_HANDLE;
            camera.ObjectHandler = inObjectEventHandler;
            return EDS_ERR_OK;
        }

        public static uint EdsSetPropertyEventHandler(IntPtr inCameraRef, uint inEvnet, EdsPropertyEventHandler inPropertyEventHandler, IntPtr inContext)
        {
            var camera = Get<CameraRef>(inCameraRef)?.Camera;
            if (camera == null) return EDS_ERR_INVALID_HANDLE;
            camera.PropertyHandler = inPropertyEventHandler;
            return EDS_ERR_OK;
        }

        public static uint EdsSendStatusCommand(IntPtr inCameraRef, uint inCameraState, int inParam)
        {
            SimulatedCamera camera;
            var err = Camera(inCameraRef, out camera);
            // Only the UI lock is simulated: state 0 locks and every other state unlocks,
            // including the SDK's direct-transfer states; inParam is ignored.
            if (err == EDS_ERR_OK) camera.UiLocked = inCameraState == 0;
            return err;
        }

        public static uint EdsSetCapacity(IntPtr inCameraRef, EdsCapacity inCapacity)
        {
            SimulatedCamera camera;
            var err = Camera(inCameraRef, out camera);
            if (err == EDS_ERR_OK) camera.SetCapacity(inCapacity);
            return err;
        }

        public static uint EdsSendCommand(IntPtr inCameraRef, uint inCommand, int inParam)
        {
            SimulatedCamera camera;
            var err = Camera(inCameraRef, out camera);
            if (err != EDS_ERR_OK) return err;
            // Commands other than these four answer EDS_ERR_UNKNOWN_COMMAND here, though the SDK
            // defines more, such as pressing the shutter button.
            if (inCommand != CameraCommand_TakePicture && inCommand != CameraCommand_DriveLensEvf &&
                inCommand != CameraCommand_ClickWB && inCommand != CameraCommand_PopupBuiltinFlash)
            {
                return EDS_ERR_UNKNOWN_COMMAND;
            }
            camera.Command(inCommand, inParam);
            return EDS_ERR_OK;
        }

        public static uint EdsSetPropertyData(IntPtr inRef, uint inPropertyID, int inParam, int inPropertySize, object inPropertyData)
        {
            SimulatedCamera camera;
            var err = Camera(inRef, out camera);
            if (err != EDS_ERR_OK) return err;
            bool changed;
            lock (sync)
            {
                // inParam and inPropertySize are not used here: the value is taken from the object
                // as it is passed.
                if (camera.Busy()) return EDS_ERR_DEVICE_BUSY;
                if (!camera.Values.ContainsKey(inPropertyID)) return EDS_ERR_PROPERTIES_UNAVAILABLE;
                var old = camera.Values[inPropertyID];
                object value = inPropertyData;
                if (inPropertyData is int || inPropertyData is uint || inPropertyData is Enum)
                {
                    value = unchecked((uint)Convert.ToInt64(inPropertyData));
                }
                else if (inPropertyData is EdsPoint)
                {
                    // The zoom area stays inside the full-size image.
                    var p = (EdsPoint)inPropertyData;
                    p.x = Math.Max(0, Math.Min(p.x, LargeJpegSize.Width - LargeJpegSize.Width / 5));
                    p.y = Math.Max(0, Math.Min(p.y, LargeJpegSize.Height - LargeJpegSize.Height / 5));
                    value = p;
                }
                else if (inPropertyData is int[])
                {
                    value = ((int[])inPropertyData).ToArray();
                }
                camera.Values[inPropertyID] = value;
                changed = !Equals(old, value) && !(old is int[] && ((int[])old).SequenceEqual((int[])value));
            }
            if (changed) camera.RaiseProperty(inPropertyID);
            return EDS_ERR_OK;
        }

        public static uint EdsGetPropertyData(IntPtr inRef, uint inPropertyID, int inParam, out uint outPropertyData)
        {
            outPropertyData = 0;
            object value;
            var err = ReadValue(inRef, inPropertyID, out value);
            if (err != EDS_ERR_OK) return err;
            if (!(value is uint)) return EDS_ERR_PROPERTIES_UNAVAILABLE;
            outPropertyData = (uint)value;
            return EDS_ERR_OK;
        }

        /// <summary>
        /// Reads a property of a camera that can answer, or of a live-view image.
        /// </summary>
        private static uint ReadValue(IntPtr inRef, uint inPropertyID, out object value)
        {
            value = null;
            var evf = Get<EvfImage>(inRef);
            if (evf != null)
            {
                return evf.Values.TryGetValue(inPropertyID, out value) ? EDS_ERR_OK : EDS_ERR_PROPERTIES_UNAVAILABLE;
            }

            SimulatedCamera camera;
            var err = Camera(inRef, out camera);
            if (err != EDS_ERR_OK) return err;
            lock (sync)
            {
                if (camera.Busy()) return EDS_ERR_DEVICE_BUSY;
                return camera.Values.TryGetValue(inPropertyID, out value) ? EDS_ERR_OK : EDS_ERR_PROPERTIES_UNAVAILABLE;
            }
        }

        public static uint EdsGetPropertyData(IntPtr inRef, uint inPropertyID, int inParam, int inPropertySize, IntPtr outPropertyData)
        {
            object value;
            var err = ReadValue(inRef, inPropertyID, out value);
            if (err != EDS_ERR_OK) return err;

            if (value is string)
            {
                var bytes = Encoding.ASCII.GetBytes((string)value);
                var length = Math.Min(bytes.Length, inPropertySize - 1);
                Marshal.Copy(bytes, 0, outPropertyData, length);
                Marshal.WriteByte(outPropertyData, length, 0);
                return EDS_ERR_OK;
            }
            if (value is int[])
            {
                var ints = (int[])value;
                if (inPropertySize < ints.Length * 4) return EDS_ERR_INVALID_LENGTH;
                Marshal.Copy(ints, 0, outPropertyData, ints.Length);
                return EDS_ERR_OK;
            }
            if (inPropertySize < Marshal.SizeOf(value)) return EDS_ERR_INVALID_LENGTH;
            Marshal.StructureToPtr(value, outPropertyData, false);
            return EDS_ERR_OK;
        }

        public static uint EdsGetPropertyDesc(IntPtr inRef, uint inPropertyID, out EdsPropertyDesc outPropertyDesc)
        {
            outPropertyDesc = new EdsPropertyDesc { PropDesc = new int[128] };
            SimulatedCamera camera;
            var err = Camera(inRef, out camera);
            if (err != EDS_ERR_OK) return err;
            int[] allowed;
            lock (sync)
            {
                if (!camera.Allowed.TryGetValue(inPropertyID, out allowed)) return EDS_ERR_OK;
            }
            outPropertyDesc.NumElements = allowed.Length;
            Array.Copy(allowed, outPropertyDesc.PropDesc, allowed.Length);
            return EDS_ERR_OK;
        }

        public static uint EdsCreateMemoryStream(ulong inBufferSize, out IntPtr outStream)
        {
            outStream = NewHandle(new StreamRef { Stream = new MemoryStream((int)inBufferSize) });
            return EDS_ERR_OK;
        }

        public static uint EdsCreateFileStream(string inFileName, EdsFileCreateDisposition inCreateDisposition, EdsAccess inDesiredAccess, out IntPtr outStream)
        {
            outStream = IntPtr.Zero;
            try
            {
                // Every disposition other than CreateNew creates or truncates the file, and the
                // access argument is ignored. OpenExisting therefore does not open an existing
                // file without truncating it, as it does in the SDK.
                var mode = inCreateDisposition == EdsFileCreateDisposition.CreateNew ? FileMode.CreateNew : FileMode.Create;
                outStream = NewHandle(new StreamRef { Stream = new FileStream(inFileName, mode, FileAccess.ReadWrite) });
                return EDS_ERR_OK;
            }
            catch (IOException)
            {
                return 0x00000023; // EDS_ERR_FILE_OPEN_ERROR
            }
        }

        public static uint EdsCreateEvfImageRef(IntPtr inStreamRef, out IntPtr outEvfImageRef)
        {
            outEvfImageRef = IntPtr.Zero;
            var stream = Get<StreamRef>(inStreamRef);
            if (stream == null) return EDS_ERR_INVALID_HANDLE;
            outEvfImageRef = NewHandle(new EvfImage { Stream = stream });
            return EDS_ERR_OK;
        }

        /// <summary>
        /// Writes the current live-view frame as a JPEG; the camera must send live view to the PC.
        /// </summary>
        public static uint EdsDownloadEvfImage(IntPtr inCameraRef, IntPtr inEvfImageRef)
        {
            SimulatedCamera camera;
            var err = Camera(inCameraRef, out camera);
            if (err != EDS_ERR_OK) return err;
            var evf = Get<EvfImage>(inEvfImageRef);
            if (evf == null) return EDS_ERR_INVALID_HANDLE;
            uint zoom;
            EdsPoint position;
            lock (sync)
            {
                if ((uint)camera.Values[PROP_Evf_Mode] == 0 || ((uint)camera.Values[PROP_Evf_OutputDevice] & EvfOutputDevice.PC) == 0)
                {
                    return EDS_ERR_OBJECT_NOTREADY;
                }
                zoom = (uint)camera.Values[PropZoom];
                position = (EdsPoint)camera.Values[PropZoomPosition];
            }

            var live = LiveViewSize;
            var area = new Rectangle(position.x * live.Width / LargeJpegSize.Width, position.y * live.Height / LargeJpegSize.Height, live.Width / 5, live.Height / 5);
            var jpeg = Render(live, Interlocked.Increment(ref camera.Frames), zoom == 1 ? area : (Rectangle?)null);
            evf.Stream.Stream.SetLength(0);
            evf.Stream.Stream.Write(jpeg, 0, jpeg.Length);
            evf.Values[PropZoom] = zoom;
            evf.Values[PropZoomPosition] = position;
            evf.Values[PropZoomRect] = new EdsSize { width = LargeJpegSize.Width, height = LargeJpegSize.Height };
            evf.Values[PropView] = new EdsRect { size = new EdsSize { width = live.Width, height = live.Height } };
            return EDS_ERR_OK;
        }

        public static uint EdsGetPointer(IntPtr inStream, out IntPtr outPointer)
        {
            outPointer = IntPtr.Zero;
            var stream = Get<StreamRef>(inStream);
            var memory = stream?.Stream as MemoryStream;
            if (memory == null) return EDS_ERR_INVALID_HANDLE;
            var bytes = memory.ToArray();
            // The SDK hands out a pointer into the stream's own buffer; here it is a copy taken
            // now, so later writes to the stream are not seen through it, and the copy is freed by
            // the next call or by EdsRelease.
            if (stream.Pointer != IntPtr.Zero) Marshal.FreeHGlobal(stream.Pointer);
            stream.Pointer = Marshal.AllocHGlobal(Math.Max(1, bytes.Length));
            Marshal.Copy(bytes, 0, stream.Pointer, bytes.Length);
            outPointer = stream.Pointer;
            return EDS_ERR_OK;
        }

        public static uint EdsGetLength(IntPtr inStream, out ulong outLength)
        {
            var stream = Get<StreamRef>(inStream);
            outLength = stream == null ? 0 : (ulong)stream.Stream.Length;
            return stream == null ? EDS_ERR_INVALID_HANDLE : EDS_ERR_OK;
        }

        public static uint EdsGetDirectoryItemInfo(IntPtr inDirItemRef, out EdsDirectoryItemInfo outDirItemInfo)
        {
            var item = Get<DirectoryItem>(inDirItemRef);
            outDirItemInfo = item == null ? new EdsDirectoryItemInfo() : new EdsDirectoryItemInfo { Size = (ulong)item.Data.Length, szFileName = item.Name };
            return item == null ? EDS_ERR_INVALID_HANDLE : EDS_ERR_OK;
        }

        public static uint EdsDownload(IntPtr inDirItemRef, ulong inReadSize, IntPtr outStream)
        {
            var item = Get<DirectoryItem>(inDirItemRef);
            var stream = Get<StreamRef>(outStream);
            if (item == null || stream == null) return EDS_ERR_INVALID_HANDLE;
            if (!item.Camera.Connected) return EDS_ERR_COMM_DISCONNECTED;
            // Each call writes from the start of the image, up to inReadSize bytes, with no read
            // position kept, so reading one image in several blocks would repeat the first block
            // instead of continuing.
            stream.Stream.Write(item.Data, 0, (int)Math.Min(inReadSize, (ulong)item.Data.Length));
            stream.Stream.Flush();
            return EDS_ERR_OK;
        }

        public static uint EdsDownloadComplete(IntPtr inDirItemRef)
        {
            // This method and EdsDownloadCancel only check the handle here, whereas the SDK tells
            // the camera that the transfer has ended or was cancelled.
            return Get<DirectoryItem>(inDirItemRef) == null ? EDS_ERR_INVALID_HANDLE : EDS_ERR_OK;
        }

        public static uint EdsDownloadCancel(IntPtr inDirItemRef)
        {
            return Get<DirectoryItem>(inDirItemRef) == null ? EDS_ERR_INVALID_HANDLE : EDS_ERR_OK;
        }
    }
}
