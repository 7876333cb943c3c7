/*
 * Wraps one camera property. It reads and writes through a Camera, records whether the last access
 * succeeded, and raises events that bound controls listen to. MeteringMode and AfMode take a
 * cached path: a write to Value only updates a local cache, PropPreloadValues fills the cache from
 * the camera, and SendValueToCam later pushes the cached value. Reads give null until SetCamera
 * supplies a camera, and a new camera clears the caches.
 */
using System;
using System.Collections.Generic;
using Mars.Common;
using Mars.Common.Logging;
using Mars.quariVia.SLR.Converters;

namespace Mars.quariVia.SLR
{
    public class CameraProperty
    {
        private Camera camera;
        /// <summary>
        /// Set by each read of Value or Values; IsValid combines it with having a camera.
        /// </summary>
        private bool isValid;
        /// <summary>
        /// True only for MeteringMode: once a value or value list is cached, reads return the cache
        /// instead of asking the camera.
        /// </summary>
        private bool isOneTimeLoad;
        private bool isAfMode;
        private List<Enum> propPrevValues;
        private object propPrevValue;
        private bool isEnabled = true;

        internal CameraProperty(CameraPropertyName propertyName, EdsTypeConverter converter)
        {
            if (converter == null)
            {
                throw new ArgumentNullException("converter");
            }

            this.PropertyName = propertyName;
            this.Converter = converter;
            if (propertyName == CameraPropertyName.MeteringMode)
            {
                isOneTimeLoad = true;
            }
            if (propertyName == CameraPropertyName.AfMode)
            {
                isAfMode = true;
            }

        }

        public CameraPropertyName PropertyName { get; private set; }

        public EdsTypeConverter Converter { get; private set; }

        public event EventHandler Changed;

        public event EventHandler DescChanged;

        public event EventHandler IsEnabledChanged;

        public object Value
        {
            [CanBeNull]
            get
            {
                try
                {
                    if (camera == null)
                    {
                        return null;
                    }

                    if (isOneTimeLoad)
                    {
                        if (propPrevValue != null)
                            return propPrevValue;
                    }

                    var val = camera.GetPropertyData(this);
                    isValid = true;

                    // For AfMode a null cache returns the camera's reading. A cached non-Manual
                    // mode X with a non-Manual reading Y returns X. A Manual reading returns
                    // Manual and keeps X. A cached Manual is replaced by the reading, which is
                    // then returned.
                    if (isAfMode)
                    {
                        if (propPrevValue != null)
                        {
                            if ((AfMode)propPrevValue != AfMode.Manual) //被赋过值了
                            {
                                if ((AfMode)val != AfMode.Manual) //相机是自动状态，那么返回被赋过值的值就行了
                                    return propPrevValue;
                            }
                            else //仅有这种情况，认可相机的当前自动模式
                                propPrevValue = val;
                        }
                    }

                    return val;
                }
                catch (Exception e)
                {
                    // Any failure is logged, marks the property invalid and yields null instead of
                    // throwing.
                    Log.Debug(string.Format("CameraProperty get Value<{2}> exception {0}, {1}", e, e.StackTrace, PropertyName));
                    isValid = false;
                    return null;
                }
            }
            set
            {
                // For the cached kinds a write only reaches the cache, and SendValueToCam sends it
                // later. Other properties are written straight through, which needs a camera from
                // SetCamera.
                if (isOneTimeLoad || isAfMode)
                {
                    propPrevValue = value;
                    return;
                }

                camera.SetPropertyData(this, value);
            }
        }

        public List<Enum> Values
        {
            get
            {
                try
                {
                    if (isOneTimeLoad)
                    {
                        if (propPrevValues != null)
                            return propPrevValues;
                    }

                    // Values does not check for a missing camera; the exception that follows is
                    // caught, turned into null, and the property is marked invalid.
                    var val = camera.GetPropertyDesc(this);
                    isValid = true;
                    return val;
                }

                catch
                {
                    isValid = false;
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads Values before Value so both caches fill from the camera; a null or empty list, or
        /// a null value, leaves the previous cache as it was. For MeteringMode, Value returns an
        /// already cached value, so the cache refreshes only after SetCamera clears it.
        /// </summary>
        public void PropPreloadValues()
        {
            if (isOneTimeLoad || isAfMode)
            {
                var listEnum = Values;
                if (listEnum != null && listEnum.Count > 0)
                    propPrevValues = listEnum;

                var valueEnum = Value;
                if (valueEnum != null)
                    propPrevValue = valueEnum;
            }
        }

        /// <summary>
        /// Writes the cached value to the camera and does nothing while nothing is cached.
        /// </summary>
        public void SendValueToCam()
        {
            if (isOneTimeLoad || isAfMode)
            {
                if (propPrevValue != null)
                    camera.SetPropertyData(this, propPrevValue);
            }
        }

        public bool IsValid
        {
            get
            {
                return camera != null && isValid;
            }

            internal set
            {
                isValid = value;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            set
            {
                // Raises IsEnabledChanged only on a real change, so assigning the same value again
                // is silent.
                if (isEnabled == value)
                {
                    return;
                }

                isEnabled = value;
                OnIsEnabledChanged();
            }
        }

        public bool CanWrite { get; internal set; }

        /// <summary>
        /// A non-null camera resets validity and drops both caches so values from the previous
        /// camera are not reused. Passing null keeps the caches, but IsValid then reports false.
        /// </summary>
        internal void SetCamera(Camera newCamera)
        {
            camera = newCamera;
            if (camera != null)
            {
                isValid = true;
                propPrevValue = null;
                propPrevValues = null;
            }
        }

        internal void OnChanged()
        {
            // Copies the delegate first so that a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler = this.Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void OnDescChanged()
        {
            var handler = this.DescChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnIsEnabledChanged()
        {
            var handler = this.IsEnabledChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public override string ToString()
        {
            try
            {
                // A null Value throws here, and the catch turns that into an empty string.
                return this.Value.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
