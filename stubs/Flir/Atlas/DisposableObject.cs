// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;

namespace Flir.Atlas.Image.Helpers
{
    public abstract class DisposableObject : IDisposable
    {
        bool disposed;

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                DisposeManagedResources();
            }
        }

        protected virtual void DisposeManagedResources()
        {
        }
    }
}
