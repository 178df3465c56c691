/*
 * Covers finding and opening trackers, the gaze stream, how subscriber errors and logs are
 * reported, and the library's global operations. The gaze tests script eye positions and compare
 * each GazeDataEventArgs with the display area. The threading test races one tracker's unsubscribe
 * against another's subscribe, then checks that the shared gaze stream was last logged as started.
 * The last test stops the library with Terminate and then disposes the tracker.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Tobii.Research;
using Xunit;

namespace Tests
{
    public class DiscoveryAndGazeTests
    {
        [Fact]
        public async Task DiscoveryListsTheDeviceAndGetFindsItOnlyAtItsAddress()
        {
            // Discovery must report exactly one device, since Single throws otherwise.
            EyeTrackerCollection found = await EyeTrackingOperations.FindAllEyeTrackersAsync();
            using (IEyeTracker listed = found.Single())
            using (IEyeTracker tracker = EyeTrackingOperations.GetEyeTracker("tobii-prp://localhost/"))
            {
                Assert.Equal(new Uri("tobii-prp://localhost/"), listed.Address);
                Assert.Equal(listed.SerialNumber, tracker.SerialNumber);
                Assert.Equal(listed.Model, tracker.Model);
                Assert.False(string.IsNullOrEmpty(tracker.FirmwareVersion));
                // HasFlag with both flags combined passes only when both are set.
                Assert.True(tracker.DeviceCapabilities.HasFlag(Capabilities.HasGazeData | Capabilities.CanDoScreenBasedCalibration));
            }

            // An address with no device gives null rather than an exception.
            Assert.Null(EyeTrackingOperations.GetEyeTracker("tobii-prp://nobody.invalid/"));
        }

        [Fact]
        public void GazeFollowsTheScriptOnTheDisplayArea()
        {
            // The comment line is skipped, so the first sample is the scripted gaze. The second
            // sample, from "-", has no eyes.
            StandIn.Script("# comment", "0.40 0.55", "-");
            var gaze = new Received<GazeDataEventArgs>();
            using (IEyeTracker tracker = StandIn.Tracker())
            {
                DisplayArea area = tracker.GetDisplayArea();
                tracker.GazeDataReceived += gaze.Handler;
                GazeDataEventArgs seen = gaze.Next(), none = gaze.Next();
                tracker.GazeDataReceived -= gaze.Handler;

                Assert.Equal(Validity.Valid, seen.LeftEye.GazePoint.Validity);
                Assert.Equal(0.40f, seen.RightEye.GazePoint.PositionOnDisplayArea.X);
                Assert.Equal(0.55f, seen.LeftEye.GazePoint.PositionOnDisplayArea.Y);
                Point3D user = seen.LeftEye.GazePoint.PositionInUserCoordinates;
                // Positions in user coordinates are interpolated along the display area's edges.
                // With TopLeft.X at -300 and TopRight.X at 300, x = 0.40 gives -300 + 0.40 * 600 =
                // -60. Values are compared to three decimal places.
                Assert.Equal(area.TopLeft.X + 0.40f * (area.TopRight.X - area.TopLeft.X), user.X, 3);
                Assert.Equal(area.TopLeft.Y + 0.55f * (area.BottomLeft.Y - area.TopLeft.Y), user.Y, 3);
                Assert.True(seen.LeftEye.GazeOrigin.PositionInUserCoordinates.X < seen.RightEye.GazeOrigin.PositionInUserCoordinates.X);
                Assert.True(none.DeviceTimeStamp > seen.DeviceTimeStamp);

                Assert.Equal(Validity.Invalid, none.LeftEye.GazePoint.Validity);
                Assert.Equal(Validity.Invalid, none.RightEye.Pupil.Validity);
                Assert.Equal(Validity.Invalid, none.RightEye.GazeOrigin.Validity);
            }
        }

        [Fact]
        public void SubscriberExceptionComesBackAsEventErrorAndOthersStillGetTheSample()
        {
            StandIn.Script("0.5 0.5");
            var errors = new Received<EventErrorEventArgs>();
            var gaze = new Received<GazeDataEventArgs>();
            // This subscriber throws on every sample.
            EventHandler<GazeDataEventArgs> throwing = (sender, e) => throw new InvalidOperationException("subscriber failed");
            using (IEyeTracker first = StandIn.Tracker())
            using (IEyeTracker second = StandIn.Tracker())
            {
                first.EventErrorOccurred += errors.Handler;
                first.GazeDataReceived += throwing;
                second.GazeDataReceived += gaze.Handler;

                // The exception surfaces on the same tracker as EventErrorOccurred, while the
                // second tracker still receives the sample.
                EventErrorEventArgs error = errors.Next();
                Assert.Equal(0.5f, gaze.Next().LeftEye.GazePoint.PositionOnDisplayArea.X);
                first.GazeDataReceived -= throwing;
                second.GazeDataReceived -= gaze.Handler;
                first.EventErrorOccurred -= errors.Handler;

                Assert.Equal(EventErrorType.UserError, error.ErrorType);
                Assert.Contains("GazeData", error.Message);
                Assert.Contains("subscriber failed", error.Message);
            }
        }

        [Fact]
        public void GazeStreamStaysOnWhileATrackerSubscribesAsAnotherLeavesOnAnotherThread()
        {
            string stream = null;
            // Keeps the latest log message about the gaze stream and ignores every other message.
            EventHandler<LogEventArgs> streamLog = (sender, e) => stream = e.Message.StartsWith("GazeData stream") ? e.Message : stream;
            EventHandler<GazeDataEventArgs> nothing = (sender, e) => { };
            EyeTrackingOperations.LogReceived += streamLog;
            using (IEyeTracker leaving = StandIn.Tracker())
            using (IEyeTracker joining = StandIn.Tracker())
            using (var barrier = new Barrier(2))
            {
                // Many rounds make it likely that the subscribe and the unsubscribe land at the
                // same moment at least once.
                const int rounds = 2000;
                var other = new Thread(() =>
                {
                    for (int i = 0; i < rounds; i++)
                    {
                        barrier.SignalAndWait();
                        joining.GazeDataReceived += nothing;
                        barrier.SignalAndWait();
                    }
                }) { IsBackground = true };
                other.Start();
                for (int i = 0; i < rounds; i++)
                {
                    // In each round this thread subscribes leaving, then after the first barrier
                    // removes it while the other thread adds joining. After the second barrier the
                    // stream must last have been logged as started, because joining is still
                    // subscribed. Removing joining afterwards lets the next round start from no
                    // subscribers.
                    leaving.GazeDataReceived += nothing;
                    barrier.SignalAndWait();
                    leaving.GazeDataReceived -= nothing;
                    barrier.SignalAndWait();
                    Assert.Equal("GazeData stream started.", stream);
                    joining.GazeDataReceived -= nothing;
                }
                other.Join();
            }
            EyeTrackingOperations.LogReceived -= streamLog;
        }

        [Fact]
        public void LogsReachSubscribersUntilTheyUnsubscribe()
        {
            var logs = new Received<LogEventArgs>();
            EyeTrackingOperations.LogReceived += logs.Handler;
            EyeTrackingOperations.FindAllEyeTrackers();
            // FindAllEyeTrackers is expected to log its result at Information level from
            // StreamEngine.
            LogEventArgs log = logs.Next();
            EyeTrackingOperations.LogReceived -= logs.Handler;

            Assert.Equal(LogSource.StreamEngine, log.Source);
            Assert.Equal(LogLevel.Information, log.Level);
            Assert.Contains("Found 1 eye tracker", log.Message);
            EyeTrackingOperations.FindAllEyeTrackers();
            // After unsubscribing, a second discovery must bring no log within Arrives(300).
            Assert.False(logs.Arrives(300));
        }

        [Fact]
        public void SystemTimeStampAndSdkVersionComeFromTheRuntime()
        {
            long before = EyeTrackingOperations.GetSystemTimeStamp();
            Thread.Sleep(50);
            // Stamps are in microseconds, so a 50 ms sleep gives about 50000. The range accepts
            // 40000 up to one second to allow for scheduling.
            long elapsed = EyeTrackingOperations.GetSystemTimeStamp() - before;

            Assert.InRange(elapsed, 40000, 1000000);
            // SdkVersion must equal the version of the assembly that declares IEyeTracker.
            Assert.Equal(typeof(IEyeTracker).Assembly.GetName().Version, EyeTrackingOperations.SdkVersion);
        }

        [Fact]
        public void TerminateStopsTheStreamsAndDisposeEndsTheTracker()
        {
            StandIn.Script("0.5 0.5");
            var gaze = new Received<GazeDataEventArgs>();
            IEyeTracker tracker = StandIn.Tracker();
            tracker.GazeDataReceived += gaze.Handler;
            gaze.Next();
            // Terminate is global. The sleep gives the streams time to wind down before a new
            // subscriber checks that nothing arrives.
            EyeTrackingOperations.Terminate();
            Thread.Sleep(100);
            var after = new Received<GazeDataEventArgs>();
            tracker.GazeDataReceived += after.Handler;
            Assert.False(after.Arrives(300));
            tracker.GazeDataReceived -= after.Handler;
            tracker.GazeDataReceived -= gaze.Handler;

            tracker.Dispose();
            // Dispose ends the tracker, and device calls after it throw ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => tracker.GetGazeOutputFrequency());
        }
    }
}
