/*
 * Text box that shows one camera property as text and lets the user edit it. SetCamera detaches
 * the handlers of the previous property and camera, looks up the property named by
 * CameraPropertyName, pushes its current value and enabled state into the box, and then subscribes
 * so later changes arrive through the same handlers. A handler called off the control's thread
 * re-posts itself with BeginInvoke before touching the control. Save writes edited text back to
 * the property.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mars.quariVia.SLR.Controls
{
    public class SlrTextBox : TextBox, ISlrControl
    {
        private Camera camera;
        private CameraProperty property;

        /// <summary>
        /// Backing delegate for PropertyChanged; it is raised at the end of PropertyOnChanged,
        /// after the text has been refreshed or cleared.
        /// </summary>
        private EventHandler propertyChanged;

        /// <summary>
        /// Возникает при изменении значения свойства камеры
        /// </summary>
        public event EventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        public CameraProperty Property
        {
            get { return property; }
        }

        public string NoInfoText { get; set; }

        public CameraPropertyName CameraPropertyName { get; set; }

        /// <summary>
        /// Устанавливает камеру и привязывается к ее событиям
        /// </summary>
        /// <param name="newCamera">Объект камеры</param>
        public void SetCamera(Camera newCamera)
        {
            Text = string.Empty;

            // Unsubscribing before the field is reassigned keeps a previously bound property from
            // updating this box after the camera is swapped.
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
                Text = string.Empty;
                return;
            }

            camera.StateChanged += CameraOnStateChanged;

            // If the camera has no such property, the box stays empty and gets no property events,
            // but camera state events still reach it.
            if (!camera.TryGetProperty(CameraPropertyName, out property))
            {
                return;
            }

            // Calling the handlers directly gives the initial display without waiting for the
            // first change event; subscribing comes only afterwards.
            PropertyOnChanged(null, EventArgs.Empty);
            PropertyOnIsEnabledChanged(null, EventArgs.Empty);

            property.Changed += PropertyOnChanged;
            property.IsEnabledChanged += PropertyOnIsEnabledChanged;
        }

        private void PropertyOnIsEnabledChanged(object sender, EventArgs eventArgs)
        {
            // BeginInvoke queues the call on the control's thread and returns at once, so the
            // calling thread is not blocked.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(PropertyOnIsEnabledChanged), new[] { sender, eventArgs });
                return;
            }

            // Without a property the box ends up disabled and read-only. With one, read-only
            // follows CanWrite, and the box is enabled only when the property is valid and reports
            // IsEnabled; for example CanWrite true and IsValid false give enabled false and
            // read-only false.
            var textControlEnabled = false;
            var textControlReadonly = true;
            if (property != null)
            {
                textControlReadonly = !property.CanWrite;
                if (property.IsValid)
                {
                    textControlEnabled = property.IsEnabled;
                }
            }
            Enabled = textControlEnabled;
            ReadOnly = textControlReadonly;
        }

        private void PropertyOnChanged(object sender, EventArgs eventArgs)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(PropertyOnChanged), new[] { sender, eventArgs });
                return;
            }

            try
            {
                var value = property.Value;
                // Invalid values show NoInfoText instead of going through the converter.
                Text = property.IsValid ? property.Converter.ConvertToString(value) : NoInfoText;
                // Puts the caret at the start with nothing selected.
                Select(0, 0);
            }
            catch
            {
                // Any failure reading or converting the value leaves the box disabled, read-only
                // and empty.
                Enabled = false;
                ReadOnly = true;
                Text = string.Empty;
            }

            // Subscribers are notified after both the success and the failure path.
            if (propertyChanged != null)
            {
                propertyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Сохраняет новое значение свойства в камеру
        /// </summary>
        public void Save()
        {
            // Text is written only when the box is bound and its Modified flag is set, so an
            // untouched box sends nothing to the camera.
            if (property == null || !Modified)
            {
                return;
            }

            property.Value = Text;
        }

        private void CameraOnStateChanged(StateEvent stateEvent, uint parameter)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new StateChangedEventHandler(CameraOnStateChanged), new object[] { stateEvent, parameter });
                return;
            }

            // Only Shutdown and InternalError are handled; other state events are ignored, and the
            // property subscriptions are kept in every case.
            switch (stateEvent)
            {
                case StateEvent.Shutdown:
                case StateEvent.InternalError:
                    Text = NoInfoText;
                    Enabled = false;
                    break;
            }
        }

    }
}
