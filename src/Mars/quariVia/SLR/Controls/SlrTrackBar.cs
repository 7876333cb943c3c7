/*
 * Slider that shows one camera property as an integer position. SetCamera swaps subscriptions the
 * same way as the text box: it detaches the old property and camera, looks up CameraPropertyName,
 * applies the current value through PropertyOnChanged and then subscribes. A value that cannot be
 * shown, whether invalid, null, failing conversion or outside Minimum to Maximum, falls back to
 * DefaultValue. Save writes the current position back to the property.
 */
using System;
using System.Windows.Forms;

namespace Mars.quariVia.SLR.Controls
{
    /// <summary>
    /// Элемент управления, отображающий значение свойства камеры
    /// с помощью ползунка
    /// </summary>
    public class SlrTrackBar : TrackBar, ISlrControl
    {
        private Camera camera;
        private CameraProperty property;

        /// <summary>
        /// Значение по умолчанию, которое будет отображаться, если
        /// свойство не задано
        /// </summary>
        public int DefaultValue { get; set; }

        /// <summary>
        /// Текст, отображаемый при отсутствии информации о свойстве
        /// </summary>
        public string NoInfoText { get; set; }

        /// <summary>
        /// Свойство, отображаемое элементом
        /// </summary>
        public CameraPropertyName CameraPropertyName { get; set; }

        /// <summary>
        /// Отображаемое свойство камеры
        /// </summary>
        public CameraProperty Property
        {
            get { return property; }
        }

        /// <summary>
        /// Привязывает камеру к элементу
        /// </summary>
        /// <param name="newCamera">Объект камеры</param>
        public void SetCamera(Camera newCamera)
        {
            // DefaultValue must lie between Minimum and Maximum, because the TrackBar Value setter
            // throws for anything outside that range; it is assigned here, in PropertyOnChanged
            // and in CameraOnStateChanged.
            Value = DefaultValue;

            if (property != null)
            {
                property.Changed -= PropertyOnChanged;
                property.IsEnabledChanged -= PropertyOnIsEnabledChanged;
            }
            property = null;

            if (camera != null)
            {
                camera.StateChanged -= CameraOnStateChanged;
            }
            camera = newCamera;

            if (camera == null)
            {
                Text = String.Empty;
                return;
            }

            camera.StateChanged += CameraOnStateChanged;

            // When the property is missing, the slider keeps DefaultValue and gets no property
            // events.
            if (!camera.TryGetProperty(CameraPropertyName, out property))
            {
                return;
            }

            PropertyOnChanged(null, EventArgs.Empty);
            PropertyOnIsEnabledChanged(null, EventArgs.Empty);

            property.Changed += PropertyOnChanged;
            property.IsEnabledChanged += PropertyOnIsEnabledChanged;
        }

        /// <summary>
        /// Сохраняет выбранное значение в свойство камеры
        /// </summary>
        public void Save()
        {
            if (property == null)
            {
                return;
            }

            // There is no modification check, so every call writes the current position, boxed as
            // an int.
            property.Value = Value;
        }

        private void CameraOnStateChanged(StateEvent stateEvent, uint parameter)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new StateChangedEventHandler(CameraOnStateChanged), new object[] { stateEvent, parameter });
                return;
            }

            // Shutdown and InternalError reset the position to DefaultValue and disable the
            // slider; other events change nothing.
            switch (stateEvent)
            {
                case StateEvent.Shutdown:
                case StateEvent.InternalError:
                    Value = DefaultValue;
                    Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Public, and unlike the text box handler it raises no event of its own after updating.
        /// </summary>
        public void PropertyOnChanged(object sender, EventArgs eventArgs)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(PropertyOnChanged), new[] { sender, eventArgs });
                return;
            }

            try
            {
                var value = property.Value;

                if (property.IsValid && value != null)
                {
                    // The property's converter turns the camera value into an int; for example,
                    // with Minimum 0 and Maximum 10, a result of 7 becomes the position, while 15
                    // falls back to DefaultValue.
                    var intValue = (int)property.Converter.ConvertTo(value, typeof(int));
                    // Checking the range first keeps the Value setter from throwing.
                    if (intValue >= Minimum && intValue <= Maximum)
                    {
                        Value = intValue;
                    }
                    else
                    {
                        Value = DefaultValue;
                    }
                }
                else
                {
                    Value = DefaultValue;
                }
            }
            catch
            {
                // Any exception from reading or converting the value resets the position and
                // disables the slider.
                Value = DefaultValue;
                Enabled = false;
            }
        }

        private void PropertyOnIsEnabledChanged(object sender, EventArgs eventArgs)
        {
        }
    }
}
