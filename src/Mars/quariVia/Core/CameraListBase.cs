using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Subjects;

namespace Mars.quariVia.Core
{
    /// <summary>
    /// The cameras of one kind that are attached now; tells the program when that changes.
    /// </summary>
    public abstract class CameraListBase
    {
        protected readonly Subject<bool> cameraFound = new Subject<bool>();
        protected readonly Subject<Unit> cameraReady = new Subject<Unit>();

        public IObservable<bool> CameraFound => cameraFound;

        public IObservable<Unit> CameraReady => cameraReady;

        public abstract ReadOnlyCollection<ICameraInfo> Get();
    }
}
