namespace RallaVik.Common {
    using System;

    public class DisposableResource : IDisposable {
        private bool hasBeenDisposed;

        public DisposableResource() {
        }

        ~DisposableResource() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void ThrowIfDisposed() {
            if (hasBeenDisposed) {
                throw new ObjectDisposedException("This object has already been disposed: " + ToString());
            }
        }

        protected void DisposeOf(IDisposable disposable) {
            if (disposable != null) {
                disposable.Dispose();
            }
        }

        private void Dispose(bool freeManagedResources) {
            if (hasBeenDisposed) {
                return;
            }

            // From the finalizer, managed members may already be finalized, so only unmanaged
            // cleanup runs.
            if (freeManagedResources) {
                DisposeOfManagedResources();
            }
            DisposeOfUnmanagedResources();

            // Set only after both hooks return, so if one throws, a later Dispose call or the
            // finalizer runs the cleanup again.
            hasBeenDisposed = true;
        }

        protected virtual void DisposeOfManagedResources() {
        }

        protected virtual void DisposeOfUnmanagedResources() {
        }
    }
}
