/*
 * Binds a drop-down list to the CameraProperty named by CameraPropertyName on the Camera passed to
 * SetCamera. SetCamera drops the old subscriptions, fetches the new property, fills the list and
 * then subscribes. From then on, property and camera events keep the items, selection and enabled
 * state current. A handler called off the UI thread re-posts itself there with BeginInvoke. Save
 * writes the current selection back to the property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Mars.quariVia.SLR.Controls
{
    public class SlrComboBox : ComboBox, ISlrControl
    {
        private Camera camera;
        private CameraProperty property;
        public SlrComboBox()
        {
            // DropDownList limits the user to the items the property supplies.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public string NoInfoText { get; set; }

        public CameraPropertyName CameraPropertyName { get; set; }

        public CameraProperty Property 
        { 
            get 
            {
                return this.property; 
            }
        }

        public void SetCamera(Camera newCamera)
        {
            this.Text = string.Empty;

            // Unsubscribes from the old property first so its events can no longer update this
            // control.
            if (this.property != null)
            {
                this.property.Changed -= this.PropertyOnChanged;
                this.property.DescChanged -= this.PropertyOnDescChanged;
                this.property.IsEnabledChanged -= this.PropertyOnIsEnabledChanged;
            }

            this.property = null;

            if (this.camera != null)
            {
                this.camera.StateChanged -= this.CameraOnStateChanged;
            }

            this.camera = newCamera;
            // With no camera the control is cleared, disabled and left with no subscriptions.
            if (this.camera == null)
            {
                this.SelectedItem = null;
                this.SelectedValue = null;
                this.Text = string.Empty;
                this.Enabled = false;
                return;
            }

            this.camera.StateChanged += this.CameraOnStateChanged;            
            // TryGetProperty writes straight into the property field, so the handlers below
            // already see the new property or null.
            if (!this.camera.TryGetProperty(this.CameraPropertyName, out this.property))
            {
                // With no property the handlers empty the list and disable the control, so the
                // previous camera's values cannot be picked.
                this.PropertyOnDescChanged(null, EventArgs.Empty);
                this.PropertyOnIsEnabledChanged(null, EventArgs.Empty);
                return;
            }

            // Fills the items and enabled state before subscribing, so the first events arrive on
            // a list that is already populated.
            this.PropertyOnDescChanged(null, EventArgs.Empty);
            this.PropertyOnIsEnabledChanged(null, EventArgs.Empty);
            this.property.Changed += this.PropertyOnChanged;
            this.property.DescChanged += this.PropertyOnDescChanged;
            this.property.IsEnabledChanged += this.PropertyOnIsEnabledChanged;
        }

        public void Save()
        {
            var property = this.property;
            if (property == null)
            {
                return;
            }

            // Only a non-null selection is written; for MeteringMode and AfMode this just updates
            // the property's cache.
            var current = this.SelectedItem;
            if (current != null)
            {
                property.Value = current;
            }      
        }

        public void PropertyOnIsEnabledChanged(object sender, EventArgs eventArgs)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(this.PropertyOnIsEnabledChanged), sender, eventArgs);
                return;
            }
            // This handler never changes the enabled state for AfMode, which it detects by
            // comparing the enum name as a string.
            if (property != null && property.PropertyName.ToString() == "AfMode")
                return;

            var isEnabled = false;
            // The control is enabled only when a property exists, is valid and reports IsEnabled;
            // any other case disables it.
            if (this.property != null && this.property.IsValid)
            {
                isEnabled = this.property.IsEnabled;
            }

            if (!object.Equals(isEnabled, this.Enabled))
            {
                this.Enabled = isEnabled;
            }
        }

        public void PropertyOnDescChanged(object sender, EventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(this.PropertyOnDescChanged), sender, eventArgs);
                return;
            }
            // BeginUpdate defers repainting while the items are rebuilt, and the finally makes
            // sure EndUpdate runs even on the early return or a swallowed exception.
            this.BeginUpdate();
            try
            {
                try
                {
                    // Clearing first means that a missing property leaves the list empty.
                    this.Items.Clear();
                    var property = this.property;
                    if (property == null)
                    {
                        return;
                    }

                    var values = property.Values;
                    // IsValid is checked after Values because reading Values updates it.
                    if (values != null && this.property.IsValid)
                    {
                        this.Items.AddRange(values.ToArray());
                    }

                    // Reselects the current value against the rebuilt items.
                    this.PropertyOnChanged(sender, eventArgs);
                }
                catch
                {
                }
            }
            finally
            {
                this.EndUpdate();
            }
        }

        private void PropertyOnChanged(object sender, EventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(this.PropertyOnChanged), sender, eventArgs);
                return;
            }

            try
            {
                if (this.property == null)
                {
                    return;
                }

                // Value is read before IsValid is checked because the read sets validity; a failed
                // read shows NoInfoText and disables the control.
                var value = this.property.Value;

                if (!this.property.IsValid)
                {
                    this.SelectedItem = null;
                    this.SelectedValue = null;
                    this.SelectedItem = null;
                    this.Text = this.NoInfoText;
                    this.Enabled = false;
                    return;
                }

                this.SelectedItem = value;
                this.Text = value != null ? value.ToString() : string.Empty;
            }
            catch
            {
                // Any exception while updating leaves the control disabled with empty text.
                this.Enabled = false;
                this.Text = string.Empty;
            }
        }

        private void CameraOnStateChanged(StateEvent stateEvent, uint parameter)
        {
            if (this.InvokeRequired)
            {
                // Both handler arguments are packed into an object array for BeginInvoke.
                this.BeginInvoke(new StateChangedEventHandler(this.CameraOnStateChanged), new object[] { stateEvent, parameter });
                return;
            }

            // Only shutdown and internal error change the control; other state events are ignored.
            // The control then stays disabled until an IsEnabledChanged event or a new SetCamera
            // sets it again.
            switch (stateEvent)
            {
                case StateEvent.Shutdown:
                case StateEvent.InternalError:
                    this.SelectedItem = null;
                    this.Text = this.NoInfoText;
                    this.Enabled = false;
                    break;
            }
        }
    }
}
