/*
 * Event data types and the interface of an open camera: Start and Stop control the stream, Pause
 * takes a flag, and each preview frame comes as a Bitmap in NewFrame.
 */
using System;
using System.Drawing;

namespace Mars.quariVia.Core
{
    public class NewFrameEventArgs : EventArgs
    {
        public Bitmap Frame { get; set; }
    }

    public class PlayingStartedEventArgs : EventArgs
    {
    }

    public class PlayingFinishedEventArgs : EventArgs
    {
        public Exception Error { get; set; }
    }

    /// <summary>
    /// An open camera that streams preview frames.
    /// </summary>
    public interface ICamera
    {
        string ID { get; }

        string DisplayName { get; }

        bool IsRunning { get; }

        event EventHandler<NewFrameEventArgs> NewFrame;

        event EventHandler<PlayingStartedEventArgs> PlayingStarted;

        event EventHandler<PlayingFinishedEventArgs> PlayingFinished;

        void Start();

        void Stop();

        void Pause(bool pause);
    }
}
