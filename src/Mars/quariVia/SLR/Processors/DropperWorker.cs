/*
 * Only a left-button release is reported, as its location through MouseUp, and presses and moves
 * do nothing. Start raises SetCursor with the cursor stored by Init, which is null if Init never
 * ran. Stop raises it with the default cursor.
 */
using System;
using System.Windows.Forms;
using Mars.Common.Interfaces;

namespace Mars.quariVia.SLR.Processors
{
    public class DropperWorker : IInteractiveProcessor
    {
        public event Action<System.Drawing.Point> MouseUp;

        public void OnMouseDown(MouseEventArgs e)
        {

        }

        public void OnMouseMove(MouseEventArgs e)
        {

        }

        public void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) {
                return;
            }

            var mu = MouseUp;
            if (mu != null) {
                mu(e.Location);
            }
        }

        private Cursor cursor;

        public event Action<Cursor> SetCursor;

        public void Init(Cursor dropperCursor)
        {
            cursor = dropperCursor;
        }

        public void Start()
        {
            OnSetCursor(cursor);
        }

        public void Stop()
        {
            OnSetCursor(Cursors.Default);
        }

        private void OnSetCursor(Cursor c)
        {
            // The handler is read into a local once, so the null check and the call use the same
            // delegate.
            var sc = SetCursor;
            if (sc != null) {
                sc(c);
            }
        }
    }
}
