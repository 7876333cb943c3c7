/*
 * Keeps the camera's settings as CameraProperty entries keyed by CameraPropertyName and moves raw
 * property data between those entries and the SDK. Typed getters such as Zoom, AfMode and
 * BatteryLevel cast the stored Value. GetPropertyData and SetPropertyData convert through each
 * property's EdsTypeConverter and hold syncRoot only around the SDK call. GetPropertyDesc turns
 * the camera's list of allowed values into enums, then trims or replaces that list for white
 * balance, image quality and AF mode. OnPropertyChanged and OnPropertyDescChanged run from the SDK
 * property callback in Camera.cs, and OnPropertyChanged also runs once from Init.
 */
namespace Mars.quariVia.SLR
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;

    using Mars.Common;
    using Mars.quariVia.SLR.Converters;
    using Mars.quariVia.SLR.Exceptions;

    public partial class Camera
    {
        /// <summary>
        /// Returns false in this class, so SetPcHddCapacity wraps its capacity call in a UI lock
        /// and unlock. A derived camera that returns true skips both commands and their pauses.
        /// </summary>
        protected virtual bool IsSupportPcHddCapacityAutoUiLock
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Virtual, so a derived camera model can report a different step; this class only returns
        /// the constant.
        /// </summary>
        public virtual int ZoomStepX
        {
            get
            {
                return 0x80;
            }
        }

        public virtual int ZoomStepY
        {
            get
            {
                return 0x180;
            }
        }

        public virtual bool IsSupportWhiteBalanceShift
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the dictionary indexer, so a name not registered in the constructor throws
        /// KeyNotFoundException. TryGetProperty is the form that does not throw.
        /// </summary>
        public CameraProperty this[CameraPropertyName property]
        {
            get { return this.properties[property]; }
        }

        /// <summary>
        /// Raised from OnPropertyChanged when the camera reports a BatteryLevel change, with null
        /// passed as the EventArgs.
        /// </summary>
        public event EventHandler BatteryLevelChanged;

        public uint BatteryLevel
        {
            get
            {
                // Unboxes to uint, which matches the EdsUInt32Converter this property is built
                // with; unboxing a null Value throws instead of returning zero.
                return (uint)this[CameraPropertyName.BatteryLevel].Value;
            }
        }

        /// <summary>
        /// Gets or sets the zoom.
        /// </summary>
        /// <value>
        /// The zoom.
        /// </value>
        public Zoom Zoom
        {
            get
            {
                var value = this[CameraPropertyName.Zoom].Value;
                // A null Value reads as Zoom.Fit instead of failing the cast below.
                if (value == null)
                    return Zoom.Fit;
                
                return (Zoom)value;
            }
            set
            {
                this[CameraPropertyName.Zoom].Value = value;
            }
        }

        /// <summary>
        /// Gets the AF mode.
        /// </summary>
        public AfMode AfMode
        {
            get
            {
                return (AfMode)this[CameraPropertyName.AfMode].Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is AE mode with live view.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is AE mode with live view; otherwise, <c>false</c>.
        /// </value>
        public bool IsAeModeWithLiveView
        {
            get
            {
                // Exactly eight AE modes report true. Any other mode falls through to false, and a
                // null Value throws on this cast.
                AeMode mode = (AeMode)this[CameraPropertyName.AeMode].Value;
                switch (mode)
                {
                    case AeMode.Program:
                    case AeMode.Tv:
                    case AeMode.Av:
                    case AeMode.Manual:
                    case AeMode.Bulb:
                    case AeMode.ADep:
                    case AeMode.Dep:
                    case AeMode.SceneIntelligentAuto:
                        return true;
                }
                return false;
            }
        }

        public DepthOfFieldPreview DepthOfFieldPreview
        {
            set { this[CameraPropertyName.DepthOfFieldPreview].Value = value; }
        }

        public bool TryGetProperty(CameraPropertyName propertyName, out CameraProperty property)
        {
            return this.properties.TryGetValue(propertyName, out property);
        }

        /// <summary>
        /// Allocates an unmanaged buffer of the converter's Size and has the SDK fill it while
        /// syncRoot is held. The conversion runs after the lock is released, and the finally frees
        /// the buffer whether the SDK call or the conversion fails.
        /// </summary>
        internal object GetPropertyData(CameraProperty property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            EdsTypeConverter converter = property.Converter;
            object value;

            int dataSize = converter.Size;
            IntPtr dataPtr = Marshal.AllocHGlobal(dataSize);
            try
            {
                lock (this.syncRoot)
                {
                    uint err = EDSDK.EdsGetPropertyData(this.camera, (uint)property.PropertyName, 0, dataSize, dataPtr);
                    SE.Throw(err);
                }
                value = converter.ConvertFrom(dataPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(dataPtr);
            }

            return value;
        }

        /// <summary>
        /// Reads the camera's allowed-value list under syncRoot and converts the first NumElements
        /// raw entries. Entries the converter returns as null are dropped, so raw entries
        /// converting to A, null and B give [A, B]. The per-property steps below then adjust the
        /// list.
        /// </summary>
        internal List<Enum> GetPropertyDesc(CameraProperty property)
        {
            EDSDK.EdsPropertyDesc propDesc;
            uint err;
            lock (this.syncRoot)
            {
                err = EDSDK.EdsGetPropertyDesc(this.camera, (uint)property.PropertyName, out propDesc);
                SE.Throw(err);
            }

            var accessor = property.Converter;
            int len = propDesc.NumElements;
            var res = new List<Enum>(len);
            for (int i = 0; i < len; i++)
            {
                var enm = (Enum)accessor.ConvertFrom(propDesc.PropDesc[i]);
                if (enm != null)
                {
                    res.Add(enm);
                }
            }

            // ColorTemp is added if the camera did not list it. When AppInfo.Product is
            // ProductType.Mya, the five manual entries and ColorTemp are then removed again, so
            // that product ends up with neither.
            if (property.PropertyName == CameraPropertyName.WhiteBalance)
            {
                if (!res.Contains(WhiteBalance.ColorTemp))
                {
                    res.Add(WhiteBalance.ColorTemp);
                }

                // No need in manual WB for Maya.
                if (AppInfo.Product == ProductType.Mya)
                {
                    // Remove enums from enum property, because camera can set
                    // either manual white balance '1, 2, 3, 4, 5' or temperature value.
                    foreach (WhiteBalance item in new[]
                            {
                                WhiteBalance.Manual,
                                WhiteBalance.Manual2,
                                WhiteBalance.Manual3,
                                WhiteBalance.Manual4,
                                WhiteBalance.Manual5,
                                WhiteBalance.ColorTemp,
                            })
                    {
                        res.Remove(item);
                    }
                }
            }
            else if (property.PropertyName == CameraPropertyName.ImageQuality)
            {
                // RAW shooting(bug.15573)
                int len2 = res.Count;
                // Walks backwards so RemoveAt does not shift indexes that are still to be visited.
                // An entry is dropped when the second character of its lowercase enum name is 'r',
                // the same test SetLawL uses. For example, a name "LR" becomes "lr" and is
                // removed, while a one-letter name is too short and is kept.
                for (int i = len2 - 1; 0 <= i; i--)
                {
                    string s = Enum.GetName(typeof(ImageQuality), res[i]).ToLowerInvariant();
                    if (s.Length >= 2 && s[1] == 'r')
                    {
                        res.RemoveAt(i);
                    }
                }
            }
            else if (property.PropertyName == CameraPropertyName.AfMode)
            {
                // AF OFF(bug.15353)
                var newres = new List<Enum>();
                // The camera's reported list is discarded entirely, and these three fixed modes
                // are returned whatever the camera offered.
                newres.Add(AfMode.OneShoot);
                newres.Add(AfMode.AiServo);
                newres.Add(AfMode.AiFocus);
                res = newres;
            }
            return res;
        }

        private void OnPropertyDescChanged(CameraPropertyName propertyName)
        {
            CameraProperty property;
            // Unknown property IDs from the SDK are ignored without notice.
            if (!this.properties.TryGetValue(propertyName, out property))
            {
                return;
            }

            property.OnDescChanged();
        }

        private void OnPropertyChanged(CameraPropertyName propertyName)
        {
            CameraProperty property;
            if (!this.properties.TryGetValue(propertyName, out property))
            {
                return;
            }
            // Unregistered IDs and null values return early, so neither the dependent controls nor
            // property.OnChanged are updated for them.
            object valueObject = this[propertyName].Value;
            if (valueObject == null)
            {
                return;
            }
            EventHandler handler = null;
            switch (propertyName)
            {
                case CameraPropertyName.AeMode:
                    // The AE mode is read as a raw uint, and the rules compare its number. For
                    // example, value 3 enables ISO, Av, Tv and white balance but not exposure
                    // compensation. Value 8 leaves only metering mode enabled.
                    uint value = (uint)valueObject;
                    this[CameraPropertyName.IsoSpeed].IsEnabled = value < 8;
                    this[CameraPropertyName.Av].IsEnabled = (value >= 2) && (value <= 4);
                    this[CameraPropertyName.Tv].IsEnabled = (value == 1) || (value == 3) || (value == 4);
                    // WB without colortemp
                    this[CameraPropertyName.WhiteBalance].IsEnabled = value < 8;
                    this[CameraPropertyName.ExposureCompensation].IsEnabled = (value < 8) && (value != 3);
                    this[CameraPropertyName.MeteringMode].IsEnabled = value < 9;
                    break;

                case CameraPropertyName.BatteryLevel:
                    handler = this.BatteryLevelChanged;
                    break;

                case CameraPropertyName.EvfOutputDevice:
                    {
                        var value2 = valueObject;
                        if (value2 != null)
                        {
                            OutputDevice devices = (OutputDevice)value2;
                            // Stops the worker when the output mask is non-empty but lacks the PC
                            // bit; a mask of None alone does not stop it. When this runs on the
                            // worker thread itself, StopThread skips the join.
                            if ((devices != OutputDevice.None) &&
                                ((devices & OutputDevice.PC) != OutputDevice.PC))
                            {
                                // If live view is no longer sent to the PC then stop thread
                                this.StopThread();
                            }
                        }
                    }
                    break;
            }
            // BatteryLevelChanged subscribers run before property.OnChanged.
            if (handler != null)
            {
                handler(this, null);
            }
            property.OnChanged();
        }

        //
        // After we catch a SLR exception and send a notification on a camera,
        // we do not wait for an appropriate event from the SLR SDK and do:
        // 1) close SLR SDK session, 2) release related handling,
        // 3) dispose a proper camera object
        //
        internal void SetPropertyData(CameraProperty property, object value)
        {
            // Any MarsSlrException is swallowed, and only a disconnect triggers teardown; after any
            // other SDK error Changed is raised, so controls show the value the camera kept.
            // Exceptions of other types reach the caller.
            try
            {
                // The conversion and the SDK write share one lock hold, so another syncRoot holder
                // cannot run between them.
                lock (this.syncRoot)
                {
                    EdsTypeConverter converter = property.Converter;
                    object edsValue = converter.ConvertToEds(value);
                    uint err = EDSDK.EdsSetPropertyData(this.camera, (uint)property.PropertyName, 0, converter.Size, edsValue);
                    SE.Throw(err);
                }
            }
            catch (MarsSlrException ex)
            {
                if (ex.SlrError == SlrError.CommDisconnected)
                    CameraCommunicationError();
                else
                    property.OnChanged();
            }
        }
    }
}
