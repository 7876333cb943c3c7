using System;
using System.Windows.Forms;

namespace Mars.Common.Interfaces
{
    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down
    }

    /// <summary>
    /// How far a key press moves; the processors so far use one step whatever the distance.
    /// </summary>
    public enum MoveDistance
    {
        Small,
        Large
    }

    /// <summary>
    /// A preview tool that takes the mouse of the preview window.
    /// </summary>
    public interface IInteractiveProcessor
    {
        event Action<Cursor> SetCursor;

        void OnMouseDown(MouseEventArgs e);

        void OnMouseMove(MouseEventArgs e);

        void OnMouseUp(MouseEventArgs e);
    }
}
