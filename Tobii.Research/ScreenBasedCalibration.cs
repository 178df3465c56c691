using Tobii.Research.Exceptions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Tobii.Research
{
    /// <summary>
    /// Class used to run a calibration procedure.
    /// </summary>
    public class ScreenBasedCalibration : System.IDisposable
    {
        bool isInCalibrationMode = false;
        bool disposed = false;

        /// <summary>
        /// Class used to run a screen based calibration procedure.
        /// </summary>
        /// <param name="eyeTracker">Eye tracker for which to perform calibration.</param>
        public ScreenBasedCalibration(IEyeTracker eyeTracker)
        {
            // The argument must be an EyeTracker instance. Anything else, or null, becomes null
            // here, and the next line then throws.
            var deviceEyeTracker = eyeTracker as EyeTracker;

            // Any device whose capabilities include screen-based calibration is accepted;
            // otherwise construction fails.
            if ((deviceEyeTracker.DeviceCapabilities & Capabilities.CanDoScreenBasedCalibration) == 0)
            {
                throw new System.ArgumentException(Resource.CalibrationModeNotSupported);
            }

            // Only the native handle and the address are kept; no reference to the EyeTracker
            // object is held.
            NativeEyeTracker = deviceEyeTracker.NativeEyeTracker;
            EyeTrackerAddress = eyeTracker.Address;
        }

        /// <summary>
        /// Used to release unmanaged resources.
        /// </summary>
        ~ScreenBasedCalibration()
        {
            // The finalizer passes false but still leaves calibration mode if it was entered;
            // errors there are swallowed.
            Dispose(false);
        }

        /// <summary>
        /// Gets an eye tracker URI.
        /// </summary>
        System.Uri EyeTrackerAddress {get;}
        IntPtr NativeEyeTracker { get; }

        /// <summary>
        /// Performs blocking collection of data for one calibration point.
        /// </summary>
        /// <param name="positionOnDisplayArea">The position to be calibrated.</param>
        /// <returns>The status of the collected data when performed CalibrationCollectData.</returns>
        public CalibrationStatus CollectData(NormalizedPoint2D positionOnDisplayArea)
        {
            ThrowExceptionIfDisposed();

            // Blocks until the device returns a status for this point; the coordinates are passed
            // on without a range check.
            return EyeTrackingOperations.Interop.CollectCalibrationData(NativeEyeTracker, positionOnDisplayArea.X, positionOnDisplayArea.Y);
        }

        /// <summary>
        /// Performs asynchronous collection of data for one calibration point.
        /// </summary>
        /// <param name="positionOnDisplayArea">The position to be calibrated.</param>
        /// <returns>A task with CalibrationStatus result.</returns>
        public Task<CalibrationStatus> CollectDataAsync(NormalizedPoint2D positionOnDisplayArea)
        {
            // Runs the blocking call on the thread pool, so a disposed object shows up as a
            // faulted task rather than a synchronous throw.
            return Task.Run(() => CollectData(positionOnDisplayArea));
        }

        /// <summary>
        /// Performs blocking computation and application of the calibration model.
        /// </summary>
        /// <returns>The result of the computed calibration.</returns>
        public CalibrationResult ComputeAndApply()
        {
            ThrowExceptionIfDisposed();

            var status = EyeTrackingOperations.Interop.ComputeAndApplyCalibration(NativeEyeTracker);

            // Only Success fetches the computed points; any other status returns an empty point
            // collection with that status.
            if (status == CalibrationStatus.Success)
            {
                return new CalibrationResult(new CalibrationPointCollection(EyeTrackingOperations.Interop.GetCalibrationResult(NativeEyeTracker)), status);
            }
            else
            {
                return new CalibrationResult(new CalibrationPointCollection(new List<CalibrationPoint>()), status);
            }
        }

        /// <summary>
        /// Performs asynchronous computation and application of the calibration model.
        /// </summary>
        /// <returns>A task with CalibrationResult result.</returns>
        public Task<CalibrationResult> ComputeAndApplyAsync()
        {
            return Task.Run(() => ComputeAndApply());
        }

        /// <summary>
        /// Performs blocking discarding of all data collected for a calibration point.
        /// </summary>
        /// <param name="positionOnDisplayArea">The position.</param>
        public void DiscardData(NormalizedPoint2D positionOnDisplayArea)
        {
            ThrowExceptionIfDisposed();

            EyeTrackingOperations.Interop.DiscardCalibrationData(NativeEyeTracker, positionOnDisplayArea.X, positionOnDisplayArea.Y);
        }

        /// <summary>
        /// Performs blocking enter the calibration mode.
        /// </summary>
        public void EnterCalibrationMode()
        {
            ThrowExceptionIfDisposed();

            EyeTrackingOperations.Interop.EnterCalibrationMode(NativeEyeTracker);
            // Set only after the native call returns, so an enter that throws leaves the flag
            // false and Dispose will not try to leave.
            isInCalibrationMode = true;
        }

        /// <summary>
        /// Performs asynchronous enter the calibration mode.
        /// </summary>
        /// <returns>A task.</returns>
        public async Task EnterCalibrationModeAsync()
        {
            await Task.Run(() => EnterCalibrationMode());
        }

        /// <summary>
        /// Performs blocking leave the calibration mode.
        /// </summary>
        public void LeaveCalibrationMode()
        {
            ThrowExceptionIfDisposed();
            LeaveCalibrationModeInternal();
        }

        /// <summary>
        /// Performs asynchronous leave the calibration mode.
        /// </summary>
        /// <returns>A task.</returns>
        public async Task LeaveCalibrationModeAsync()
        {
            await Task.Run(() => LeaveCalibrationMode());
        }

        /// <summary>
        /// Releases all resources allocated by the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all referenced resources allocated by the object and implements <seealso cref="IDisposable" />.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Runs at most once. Both disposing values take the same path, leaving calibration
            // mode if it is still active.
            if (!disposed)
            {
                try
                {
                    if(isInCalibrationMode)
                    {
                        LeaveCalibrationModeInternal();
                    }
                }
                catch
                {
                    // Unable to Dispose properly...
                }

                // Set even when leaving failed, so later calls throw ObjectDisposedException
                // instead of retrying.
                disposed = true;
            }
        }

        private void ThrowExceptionIfDisposed()
        {
            if (disposed == true)
            {
                throw new System.ObjectDisposedException(EyeTrackerAddress.OriginalString);
            }
        }

        private void LeaveCalibrationModeInternal()
        {
            EyeTrackingOperations.Interop.LeaveCalibrationMode(NativeEyeTracker);
            // Cleared only after the native call succeeds, so a failed leave keeps the flag and
            // Dispose will try again.
            isInCalibrationMode = false;
        }
    }
}
