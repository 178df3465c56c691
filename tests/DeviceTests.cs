/*
 * Exercises the tracker's other data streams, its settings and its notifications against scripted
 * gaze lines. Stream tests subscribe a receiver, take a fixed number of events in order with Next,
 * and unsubscribe before asserting. Setting tests read the current value, try an invalid one, set
 * a new one and expect the matching change event. Most setting tests restore the original value,
 * in a finally block where one is used, so later tests see the device as before. The last test
 * drives faults, warnings, a buffer overflow and a lost and restored connection from the script.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Tobii.Research;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The other data streams, the device settings and the device notifications.
    /// </summary>
    public class DeviceTests
    {
        [Fact]
        public void EyeOpennessIsValidExactlyWhenEyesAreFound()
        {
            // The first script line places both eyes and the "-" line finds none. The two events
            // taken are therefore one with eyes and one without.
            StandIn.Script("0.4 0.5", "-");
            var openness = new Received<EyeOpennessDataEventArgs>();
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                tracker.EyeOpennessDataReceived += openness.Handler;
                EyeOpennessDataEventArgs open = openness.Next(), none = openness.Next();
                tracker.EyeOpennessDataReceived -= openness.Handler;

                Assert.Equal(Validity.Valid, open.LeftEyeValidity);
                Assert.True(open.RightEyeValue > 0);
                Assert.Equal(Validity.Invalid, none.RightEyeValidity);
                // Without eyes the openness value is NaN, not 0, so the validity has to be checked
                // before the value is used.
                Assert.True(float.IsNaN(none.LeftEyeValue));
            }
        }

        [Fact]
        public void UserPositionGuideIsValidExactlyWhenEyesAreFound()
        {
            StandIn.Script("0.4 0.5", "-");
            var guide = new Received<UserPositionGuideEventArgs>();
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                tracker.UserPositionGuideReceived += guide.Handler;
                UserPositionGuideEventArgs found = guide.Next(), none = guide.Next();
                tracker.UserPositionGuideReceived -= guide.Handler;

                Assert.Equal(Validity.Valid, found.LeftEye.Validity);
                // In the guide's X the left eye sits left of the right eye, and Z is expected to
                // fall within 0 to 1.
                Assert.True(found.LeftEye.UserPosition.X < found.RightEye.UserPosition.X);
                Assert.InRange(found.RightEye.UserPosition.Z, 0f, 1f);
                Assert.Equal(Validity.Invalid, none.RightEye.Validity);
            }
        }

        [Fact]
        public void TimeSynchronizationBracketsTheDeviceTimeWithSystemTime()
        {
            StandIn.Script("-");
            var sync = new Received<TimeSynchronizationReferenceEventArgs>();
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                // This stamp is taken before subscribing, so the first reference's request time
                // cannot come before it.
                long before = EyeTrackingOperations.GetSystemTimeStamp();
                tracker.TimeSynchronizationReferenceReceived += sync.Handler;
                TimeSynchronizationReferenceEventArgs first = sync.Next(), second = sync.Next();
                tracker.TimeSynchronizationReferenceReceived -= sync.Handler;

                Assert.InRange(first.SystemRequestTimeStamp, before, first.SystemResponseTimeStamp);
                Assert.True(second.DeviceTimeStamp > first.DeviceTimeStamp);
                // Between the two references, the device and system clocks advance by the same
                // amount. For example, if the second request came 1000 µs after the first, the
                // device stamps must also differ by exactly 1000.
                Assert.Equal(second.SystemRequestTimeStamp - first.SystemRequestTimeStamp, second.DeviceTimeStamp - first.DeviceTimeStamp);
            }
        }

        [Fact]
        public void ExternalSignalGivesTheInitialValueThenEachChange()
        {
            // The third number on a line is the external signal value. The repeated 1 on the
            // second line raises no event, which is why the third event taken carries 3. The "-"
            // line brings the value back to 0.
            StandIn.Script("0.4 0.5 1", "0.4 0.5 1", "0.4 0.5 3", "-");
            var signal = new Received<ExternalSignalValueEventArgs>();
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                tracker.ExternalSignalReceived += signal.Handler;
                ExternalSignalValueEventArgs initial = signal.Next(), changed = signal.Next(), other = signal.Next(), cleared = signal.Next();
                tracker.ExternalSignalReceived -= signal.Handler;

                Assert.Equal(ExternalSignalChangeType.InitialValue, initial.ChangeType);
                // The initial event carries 0, and only after it does the scripted 1 arrive as a
                // ValueChanged event.
                Assert.Equal(0, initial.Value);
                Assert.Equal(ExternalSignalChangeType.ValueChanged, changed.ChangeType);
                Assert.Equal(1, changed.Value);
                Assert.Equal(3, other.Value);
                Assert.Equal(0, cleared.Value);
                Assert.True(other.DeviceTimeStamp > changed.DeviceTimeStamp);
            }
        }

        [Fact]
        public void EyeImagesShowThePupilWhereTheGazeIs()
        {
            // Gaze is placed a quarter of the way across and half way down, which is where the
            // pupil is looked for in the raw image.
            StandIn.Script("0.25 0.5");
            var images = new Received<EyeImageEventArgs>();
            var raws = new Received<EyeImageRawEventArgs>();
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                tracker.EyeImageReceived += images.Handler;
                tracker.EyeImageRawReceived += raws.Handler;
                EyeImageEventArgs image = images.Next();
                EyeImageRawEventArgs raw = raws.Next();
                tracker.EyeImageReceived -= images.Handler;
                tracker.EyeImageRawReceived -= raws.Handler;

                // At 8 bits per pixel each pixel is one byte, so the data length is exactly Width
                // * Height.
                Assert.Equal(8, raw.BitsPerPixel);
                Assert.Equal(raw.Width * raw.Height, raw.ImageData.Length);
                // This is the row-major index of the pixel a quarter of the way across the middle
                // row. For a 640x480 image it is 240 * 640 + 160 = 153760. The pupil there must be
                // darker than pixel 0, the top-left corner.
                int pupil = raw.Height / 2 * raw.Width + raw.Width / 4, corner = 0;
                Assert.True(raw.ImageData[pupil] < raw.ImageData[corner]);
                // The encoded ImageStream must decode to the same size and pixels, with only the
                // red channel compared against the raw byte.
                using (var decoded = new Bitmap(image.ImageStream))
                {
                    Assert.Equal(raw.Width, decoded.Width);
                    Assert.Equal(raw.ImageData[pupil], decoded.GetPixel(raw.Width / 4, raw.Height / 2).R);
                    Assert.Equal(raw.ImageData[corner], decoded.GetPixel(0, 0).R);
                }
            }
        }

        [Fact]
        public void GazeOutputFrequencyIsOneTheDeviceOffersAndSetsTheTickRate()
        {
            StandIn.Script("0.5 0.5");
            var changes = new Received<GazeOutputFrequencyEventArgs>();
            var gaze = new Received<GazeDataEventArgs>();
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                GazeOutputFrequencyCollection offered = tracker.GetAllGazeOutputFrequencies();
                float fastest = offered.Max(), slowest = offered.Min();
                // Half the slowest offered rate is not among the offered rates, so setting it is
                // refused.
                Assert.Throws<ArgumentException>(() => tracker.SetGazeOutputFrequency(slowest / 2));
                tracker.GazeOutputFrequencyChanged += changes.Handler;
                tracker.GazeDataReceived += gaze.Handler;
                try
                {
                    tracker.SetGazeOutputFrequency(fastest);
                    Assert.Equal(fastest, changes.Next().GazeOutputFrequency);
                    Assert.Equal(fastest, tracker.GetGazeOutputFrequency());
                    // Twenty samples give nineteen intervals. Once sorted, index 9 is their
                    // median, which ignores a single odd gap or burst.
                    long[] stamps = Enumerable.Range(0, 20).Select(i => gaze.Next().DeviceTimeStamp).ToArray();
                    long[] intervals = stamps.Zip(stamps.Skip(1), (earlier, later) => later - earlier).OrderBy(interval => interval).ToArray();
                    // The median interval must stay under 90% of the slowest rate's period in
                    // microseconds. If the slowest rate were 30 Hz, the bound would be 1e6 / 30 *
                    // 0.9 = 30000, so only a rate above the slowest passes.
                    Assert.InRange(intervals[intervals.Length / 2], 0, 1e6 / slowest * 0.9);
                }
                finally
                {
                    // The rate is restored in finally, so a failed assert does not leave the
                    // device at the fastest rate for later tests.
                    tracker.SetGazeOutputFrequency(slowest);
                    tracker.GazeDataReceived -= gaze.Handler;
                    tracker.GazeOutputFrequencyChanged -= changes.Handler;
                }
            }
        }

        [Fact]
        public void EyeTrackingModeIsOneTheDeviceOffers()
        {
            var changes = new Received<EyeTrackingModeChangedEventArgs>();
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                string original = tracker.GetEyeTrackingMode();
                // This picks any offered mode other than the current one. First throws if the
                // device offers only one mode.
                string other = tracker.GetAllEyeTrackingModes().First(mode => mode != original);
                Assert.Throws<ArgumentException>(() => tracker.SetEyeTrackingMode("no such mode"));
                tracker.EyeTrackingModeChanged += changes.Handler;
                tracker.SetEyeTrackingMode(other);
                changes.Next();
                Assert.Equal(other, tracker.GetEyeTrackingMode());
                // The original mode is set back for later tests.
                tracker.SetEyeTrackingMode(original);
                tracker.EyeTrackingModeChanged -= changes.Handler;
            }
        }

        [Fact]
        public void DisplayAreaChangesAndAZeroSizedOneIsRefused()
        {
            var changes = new Received<DisplayAreaEventArgs>();
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                DisplayArea original = tracker.GetDisplayArea();
                // A display area given by its top-left, bottom-left and top-right corners, 600
                // units wide.
                var wider = new DisplayArea(new Point3D(-300, 310, 20), new Point3D(-300, 10, 0), new Point3D(300, 310, 20));
                // Repeating the top-left corner as the bottom-left corner gives a side of length
                // zero, which is refused with DisplayAreaNotValidException.
                Assert.Throws<DisplayAreaNotValidException>(() => tracker.SetDisplayArea(new DisplayArea(wider.TopLeft, wider.TopLeft, wider.TopRight)));
                tracker.DisplayAreaChanged += changes.Handler;
                try
                {
                    tracker.SetDisplayArea(wider);
                    Assert.Equal(wider, changes.Next().DisplayArea);
                    Assert.Equal(wider, tracker.GetDisplayArea());
                }
                finally
                {
                    tracker.SetDisplayArea(original);
                    tracker.DisplayAreaChanged -= changes.Handler;
                }
            }
        }

        [Fact]
        public void DeviceNameFollowsOnEveryTrackerOfTheDevice()
        {
            // Two trackers for the same device. A name set through one must show on the other and
            // raise PropertyChanged there.
            using (IEyeTracker tracker = StandIn.Tracker())
            using (IEyeTracker other = StandIn.Tracker())
            {
                string original = tracker.DeviceName;
                var changed = new Received<PropertyChangedEventArgs>();
                other.PropertyChanged += changed.Handler;
                // An empty name is refused before anything changes.
                Assert.Throws<ArgumentException>(() => tracker.SetDeviceName(""));
                try
                {
                    tracker.SetDeviceName("Lab tracker");
                    Assert.Equal("DeviceName", changed.Next().PropertyName);
                    Assert.Equal("Lab tracker", tracker.DeviceName);
                    Assert.Equal("Lab tracker", other.DeviceName);
                }
                finally
                {
                    tracker.SetDeviceName(original);
                }
            }
        }

        [Fact]
        public void DeviceNotificationsFollowTheScriptAndCallsFailWhileTheConnectionIsLost()
        {
            // After the gaze line comes one notification per script line: a fault and a warning,
            // each carrying the rest of its line as text, then a buffer overflow, a lost
            // connection, a line without eyes while lost, and the restore.
            StandIn.Script("0.4 0.5", "fault Lens dirty", "warning Running warm", "overflow", "lost", "-", "restored");
            var faults = new Received<DeviceFaultsEventArgs>();
            var warnings = new Received<DeviceWarningsEventArgs>();
            var overflows = new Received<StreamBufferOverflowEventArgs>();
            var restored = new Received<ConnectionRestoredEventArgs>();
            Exception whileLost = null;
            // This runs during ConnectionLost and records what a device call throws at that moment
            // instead of letting it escape the handler. It is kept in a variable so the same
            // delegate instance can be removed later.
            EventHandler<ConnectionLostEventArgs> lost = (sender, e) => whileLost = Record.Exception(() => ((IEyeTracker)sender).GetGazeOutputFrequency());
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                tracker.DeviceFaults += faults.Handler;
                tracker.DeviceWarnings += warnings.Handler;
                tracker.StreamBufferOverflow += overflows.Handler;
                tracker.ConnectionLost += lost;
                tracker.ConnectionRestored += restored.Handler;

                Assert.Equal("Lens dirty", faults.Next().Faults);
                Assert.Equal("Running warm", warnings.Next().Warnings);
                overflows.Next();
                // ConnectionLost comes before the restore in the script, so whileLost has been set
                // by the time this event is taken.
                restored.Next();
                tracker.DeviceFaults -= faults.Handler;
                tracker.DeviceWarnings -= warnings.Handler;
                tracker.StreamBufferOverflow -= overflows.Handler;
                tracker.ConnectionLost -= lost;
                tracker.ConnectionRestored -= restored.Handler;
                Assert.IsType<ConnectionFailedException>(whileLost);
                // After the restore, calls work again and the rate reads 60.
                Assert.Equal(60f, tracker.GetGazeOutputFrequency());
            }
        }
    }
}
