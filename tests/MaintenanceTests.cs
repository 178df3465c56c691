/*
 * Checks licence handling, firmware updates and diagnostics through IEyeTrackerMaintenance, to
 * which the tracker from StandIn.Tracker is cast. Firmware packages are UTF-8 text whose first
 * line names a model and a version. The tests compare such packages with the device, update from a
 * byte array and from streams, and restore the original firmware in a finally block. Diagnostics
 * are read as text, and their "Eye image" lines are counted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Tobii.Research;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Licences, firmware and diagnostics.
    /// </summary>
    public class MaintenanceTests
    {
        [Fact]
        public void NoLicenceKeyIsAcceptedOrKept()
        {
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                var maintenance = (IEyeTrackerMaintenance)tracker;
                // Two keys, one from the list and one added from bytes. Every key is expected to
                // fail.
                var keys = new LicenseCollection(new List<LicenseKey> { new LicenseKey(Encoding.ASCII.GetBytes("key one")) });
                keys.Add(Encoding.ASCII.GetBytes("key two"));

                Assert.False(tracker.TryApplyLicenses(keys, out FailedLicenseCollection failed));
                // The failures name the keys in the order they were given.
                Assert.Equal(keys, failed.Select(failure => failure.LicenseKey));
                Assert.All(failed, failure => Assert.NotEqual(LicenseValidationResult.Ok, failure.ValidationResult));
                Assert.False(maintenance.TrySaveLicenseOnDevice(keys[0], out LicenseValidationResult saved));
                Assert.NotEqual(LicenseValidationResult.Ok, saved);
                Assert.False(maintenance.TryReadLicenseFromDevice(out LicenseKey read));
                Assert.Null(read);
                tracker.ClearAppliedLicenses();
                maintenance.ClearSavedLicenseFromDevice();
                // Clearing the applied and the saved licences leaves the level at Professional.
                Assert.Equal(LicenseLevel.Professional, maintenance.GetLicenseLevel());
            }
        }

        [Fact]
        public async Task FirmwarePackageIsComparedWithTheDeviceAndUpdatesIt()
        {
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                var maintenance = (IEyeTrackerMaintenance)tracker;
                string model = tracker.Model, original = tracker.FirmwareVersion;
                var changed = new Received<PropertyChangedEventArgs>();
                tracker.PropertyChanged += changed.Handler;

                FirmwarePackageCompatibility newer = maintenance.CheckFirmwarePackageCompatibility(Package(model + " 9.1.0"));
                Assert.True(newer.MatchModel);
                Assert.Equal(VersionComparison.Upgrade, newer.VersionComparison);
                Assert.Equal(new Version(9, 1, 0), newer.FirmwareVersionInPackage);
                // new Version throws unless the device's firmware version string has two to four
                // numeric parts.
                Assert.Equal(new Version(original), newer.FirmwareVersionOnDevice);
                // Versions compare as numbers, so 0.1 is a downgrade and the device's own version
                // compares as Same.
                Assert.Equal(VersionComparison.Downgrade, maintenance.CheckFirmwarePackageCompatibility(Package(model + " 0.1")).VersionComparison);
                Assert.Equal(VersionComparison.Same, maintenance.CheckFirmwarePackageCompatibility(Package(model + " " + original)).VersionComparison);
                Assert.False(maintenance.CheckFirmwarePackageCompatibility(Package("OTHER 9.1.0")).MatchModel);
                Assert.Throws<ArgumentException>(() => maintenance.CheckFirmwarePackageCompatibility(Package("no version here")));

                Assert.Throws<IncompatibleFirmwarePackageException>(() => maintenance.UpdateFirmware(Package("OTHER 9.1.0")));
                // A single byte has no model and version line.
                Assert.Throws<ArgumentException>(() => maintenance.UpdateFirmware(new byte[] { 0xff }));
                try
                {
                    await maintenance.UpdateFirmwareAsync(new MemoryStream(Package(model + " 9.1.0")));
                    Assert.Equal("FirmwareVersion", changed.Next().PropertyName);
                    Assert.Equal("9.1.0", tracker.FirmwareVersion);

                    // The stream hands out one byte per Read, so UpdateFirmware has to keep
                    // reading until the stream ends. The package here has only its first line.
                    maintenance.UpdateFirmware(new OneByteAtATimeStream(Encoding.UTF8.GetBytes(model + " 9.2.0")));
                    Assert.Equal("9.2.0", tracker.FirmwareVersion);
                }
                finally
                {
                    // The firmware version read at the start is put back, whatever the asserts
                    // did.
                    maintenance.UpdateFirmware(Package(model + " " + original));
                }
            }
        }

        [Fact]
        public async Task DiagnosticsReportTheDeviceWithTheImagesAskedFor()
        {
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                var maintenance = (IEyeTrackerMaintenance)tracker;
                string withImages = Encoding.UTF8.GetString(await maintenance.GetDiagnosticsPackageAsync(3, 30, true));
                string[] plain = Encoding.UTF8.GetString(maintenance.GetDiagnosticsPackage(3, 30, false)).Split('\n');

                Assert.Contains("Serial number: " + tracker.SerialNumber, withImages);
                // A first argument of 3 gives three "Eye image" lines when images are asked for.
                // Passing false gives none.
                Assert.Equal(3, withImages.Split('\n').Count(line => line.StartsWith("Eye image")));
                Assert.DoesNotContain(plain, line => line.StartsWith("Eye image"));
                Assert.Throws<ArgumentException>(() => maintenance.GetDiagnosticsPackage(-1, 30, true));
                // A negative first argument is refused, and so is a zero second argument.
                Assert.Throws<ArgumentException>(() => maintenance.GetDiagnosticsPackage(1, 0, true));
            }
        }

        /// <summary>
        /// A package made of the given first line followed by a body line.
        /// </summary>
        static byte[] Package(string firstLine) => Encoding.UTF8.GetBytes(firstLine + "\nfirmware image\n");

        /// <summary>
        /// A stream whose every read gives at most one byte, as a network or pipe stream may.
        /// </summary>
        sealed class OneByteAtATimeStream : MemoryStream
        {
            public OneByteAtATimeStream(byte[] data) : base(data) { }

            /// <summary>
            /// Caps every read at one byte, so callers only ever see short reads.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 1));
        }
    }
}
