using System;
using System.Collections.Generic;
using System.Drawing;

namespace Mars.Common.Interfaces
{
    public delegate void NewFrameEventHandler<TInfo, TImageInfo>(object sender, Bitmap frame, TImageInfo imageInfo);

    public delegate void PlayingStartedEventHandler<TInfo, TImageInfo>(object sender);

    public delegate void PlayingFinishedEventHandler<TInfo, TImageInfo>(object sender, Exception error);

    /// <summary>
    /// A camera found by a controller.
    /// </summary>
    public interface ICameraInfo
    {
        string DisplayName { get; }
    }

    /// <summary>
    /// Lists the cameras attached now.
    /// </summary>
    public interface ICameraController<T>
    {
        List<T> CameraList { get; }
    }

    /// <summary>
    /// A camera that streams preview frames once started.
    /// </summary>
    public interface ICamera<TInfo, TImageInfo>
    {
        event NewFrameEventHandler<TInfo, TImageInfo> NewFrame;

        event PlayingStartedEventHandler<TInfo, TImageInfo> PlayingStarted;

        event PlayingFinishedEventHandler<TInfo, TImageInfo> PlayingFinished;

        bool IsRunning { get; }

        void Init(TInfo info);

        void Start();

        void Stop();
    }
}
