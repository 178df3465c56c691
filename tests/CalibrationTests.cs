/*
 * Checks screen-based calibration against scripted gaze. Each test sets the script with
 * StandIn.Script, opens a tracker and a calibration on it, and enters calibration mode. It then
 * collects or discards data at normalized display points and inspects the CalibrationResult that
 * ComputeAndApply returns. The tests cover the async calls with their mode events, the mode and
 * range checks, per-eye monocular calibration, and the calibration blob passing through
 * RetrieveCalibrationData and back through ApplyCalibrationData.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Tobii.Research;
using Xunit;

namespace Tests
{
    public class CalibrationTests
    {
        /// <summary>
        /// Three normalized display points, given as x then y, each from 0 to 1 across the display
        /// area. The first test collects TopLeft twice, so one point gathers two samples.
        /// </summary>
        static readonly NormalizedPoint2D TopLeft = new NormalizedPoint2D(0.1f, 0.2f), Centre = new NormalizedPoint2D(0.5f, 0.5f), BottomRight = new NormalizedPoint2D(0.9f, 0.9f);

        [Fact]
        public async Task CalibrationResultHoldsThePointsAndSamplesCollected()
        {
            StandIn.Script("0.3 0.4");
            // There is one receiver per calibration event. Next is called right after the call
            // that should raise each event, so every mode change is paired with its own event.
            var entered = new Received<CalibrationModeEnteredEventArgs>();
            var changed = new Received<CalibrationChangedEventArgs>();
            var left = new Received<CalibrationModeLeftEventArgs>();
            using (IEyeTracker tracker = StandIn.Tracker())
            using (var calibration = new ScreenBasedCalibration(tracker))
            {
                tracker.CalibrationModeEntered += entered.Handler;
                tracker.CalibrationChanged += changed.Handler;
                tracker.CalibrationModeLeft += left.Handler;

                await calibration.EnterCalibrationModeAsync();
                entered.Next();
                // TopLeft is collected twice, Centre once and BottomRight once. BottomRight is
                // then discarded, so the result should hold TopLeft with 2 samples and Centre with
                // 1, in the order they were first collected.
                foreach (NormalizedPoint2D point in new[] { TopLeft, TopLeft, Centre, BottomRight })
                {
                    Assert.Equal(CalibrationStatus.Success, await calibration.CollectDataAsync(point));
                }
                calibration.DiscardData(BottomRight);
                CalibrationResult result = await calibration.ComputeAndApplyAsync();
                changed.Next();
                await calibration.LeaveCalibrationModeAsync();
                left.Next();
                // Handlers are detached before the asserts, so a failing assert does not leave
                // them attached while the calibration and tracker are disposed.
                tracker.CalibrationModeEntered -= entered.Handler;
                tracker.CalibrationChanged -= changed.Handler;
                tracker.CalibrationModeLeft -= left.Handler;

                Assert.Equal(CalibrationStatus.Success, result.Status);
                Assert.Equal(new[] { TopLeft, Centre }, result.CalibrationPoints.Select(point => point.PositionOnDisplayArea));
                Assert.Equal(new[] { 2, 1 }, result.CalibrationPoints.Select(point => point.CalibrationSamples.Count));
                // Index 1 is Centre. Its single sample should carry the scripted gaze 0.3 0.4 as
                // the left eye's position.
                CalibrationSample sample = result.CalibrationPoints[1].CalibrationSamples.Single();
                Assert.Equal(new NormalizedPoint2D(0.3f, 0.4f), sample.LeftEye.PositionOnDisplayArea);
                Assert.Equal(CalibrationEyeValidity.ValidAndUsed, sample.RightEye.Validity);
            }
        }

        [Fact]
        public void CalibrationCallsNeedCalibrationModeAndPointsOnTheDisplay()
        {
            // With the "-" line no eye is found. Collecting still completes as a call, but it
            // reports Failure and the computed result has no points.
            StandIn.Script("-");
            using (IEyeTracker tracker = StandIn.Tracker())
            using (var calibration = new ScreenBasedCalibration(tracker))
            {
                // Every call except Enter is refused until calibration mode has been entered.
                Assert.Throws<NotInCalibrationModeException>(() => calibration.CollectData(Centre));
                Assert.Throws<NotInCalibrationModeException>(() => calibration.DiscardData(Centre));
                Assert.Throws<NotInCalibrationModeException>(() => calibration.ComputeAndApply());
                Assert.Throws<NotInCalibrationModeException>(() => calibration.LeaveCalibrationMode());

                calibration.EnterCalibrationMode();
                Assert.Throws<AlreadyInCalibrationModeException>(() => calibration.EnterCalibrationMode());
                // 1.5 lies outside the 0 to 1 range of a normalized coordinate. It is refused by
                // exception rather than reported as a Failure status.
                Assert.Throws<ArgumentOutOfRangeException>(() => calibration.CollectData(new NormalizedPoint2D(1.5f, 0.5f)));
                Assert.Equal(CalibrationStatus.Failure, calibration.CollectData(Centre));
                CalibrationResult result = calibration.ComputeAndApply();
                Assert.Equal(CalibrationStatus.Failure, result.Status);
                Assert.Empty(result.CalibrationPoints);
            }
        }

        [Fact]
        public void MonocularCalibrationUsesOnlyTheEyesCalibrated()
        {
            StandIn.Script("0.3 0.4");
            using (IEyeTracker tracker = StandIn.Tracker())
            using (var calibration = new ScreenBasedMonocularCalibration(tracker))
            {
                calibration.EnterCalibrationMode();
                calibration.CollectData(TopLeft, SelectedEye.LeftEye);
                calibration.CollectData(Centre, SelectedEye.RightEye);
                // Discarding the right eye at Centre leaves only the left-eye sample at TopLeft.
                // The first result is therefore SuccessLeftEye, with one point whose right eye is
                // InvalidAndNotUsed.
                calibration.DiscardData(Centre, SelectedEye.RightEye);
                CalibrationResult leftOnly = calibration.ComputeAndApply();
                // The left-eye data at TopLeft stays collected after ComputeAndApply. Adding the
                // right eye at Centre then gives Success over two points.
                calibration.CollectData(Centre, SelectedEye.RightEye);
                CalibrationResult both = calibration.ComputeAndApply();

                Assert.Equal(CalibrationStatus.SuccessLeftEye, leftOnly.Status);
                CalibrationSample sample = leftOnly.CalibrationPoints.Single().CalibrationSamples.Single();
                Assert.Equal(CalibrationEyeValidity.ValidAndUsed, sample.LeftEye.Validity);
                Assert.Equal(CalibrationEyeValidity.InvalidAndNotUsed, sample.RightEye.Validity);
                Assert.Equal(CalibrationStatus.Success, both.Status);
                Assert.Equal(2, both.CalibrationPoints.Count);
            }
        }

        [Fact]
        public void RetrievedCalibrationAppliesBackAndOtherDataIsRefused()
        {
            StandIn.Script("0.3 0.4");
            using (IEyeTracker tracker = StandIn.Tracker())
            using (var calibration = new ScreenBasedCalibration(tracker))
            {
                calibration.EnterCalibrationMode();
                calibration.CollectData(Centre);
                calibration.ComputeAndApply();
                // This is the blob after calibrating at Centre alone. Calibrating again with
                // TopLeft added must change it, and applying this first blob back must restore it.
                CalibrationData one = tracker.RetrieveCalibrationData();
                calibration.CollectData(TopLeft);
                calibration.ComputeAndApply();
                Assert.NotEqual(one, tracker.RetrieveCalibrationData());

                tracker.ApplyCalibrationData(one);
                Assert.Equal(one, tracker.RetrieveCalibrationData());
                // Both a three-byte blob and the first blob missing its last byte are refused with
                // ArgumentException.
                Assert.Throws<ArgumentException>(() => tracker.ApplyCalibrationData(new CalibrationData(new byte[] { 1, 2, 3 })));
                Assert.Throws<ArgumentException>(() => tracker.ApplyCalibrationData(new CalibrationData(one.Data.Take(one.Data.Length - 1).ToArray())));
            }
        }
    }
}
