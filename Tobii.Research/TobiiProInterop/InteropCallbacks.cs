/*
 * Fans native eye tracker stream callbacks out to managed EyeTracker objects. A two-level map
 * keyed by stream type and native tracker handle lists the subscribed trackers. SubscribeTo makes
 * the native subscribe call only when the first tracker joins a handle's list for a type, and
 * UnsubscribeFrom and RemoveEyeTracker make the native unsubscribe call only when that list
 * becomes empty. Each static callback receives the handle back, takes a snapshot of the current
 * subscribers under subscribersLock, marshals the native struct once and hands the same event args
 * to every subscriber. Exceptions from subscribers are caught and reported with ReportEventError
 * rather than propagated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Globalization;
using System.IO;
using Tobii.Research.TobiiProInterop;

namespace Tobii.Research.TobiiProInterop
{
    /// <summary>
    /// Utility class for handling interop callbacks. The problem with callbacks is that all subscribers need to register separately. Also there is no feedback when a subscriber unsubscribes. This class handles all subscribers and handles subscribe and unsubscribe. When you unsubscribe from the last remaining subscriber this class will do the interop unsubscribe call.
    /// </summary>
    internal static class InteropCallbacks
    {
        // If you want to add new subscriber type: add it to the enum.
        internal enum SubscriberType
        {
            GazeData,
            UserPositionGuide,
            TimeSynchronization,
            ExternalSignal,
            EventError,
            EyeImage,
            EyeImageRaw,
            Notification,
            EyeOpenness,
        }

        /// <summary>
        /// Guards every read and write of the subscribers map, including the snapshot
        /// GetSubscribers takes for callbacks. It is held only briefly and never across a native
        /// call.
        /// </summary>
        private static object subscribersLock = new object();
        /// <summary>
        /// Held by SubscribeTo, UnsubscribeFrom and RemoveEyeTracker from the change of the map to
        /// the end of their native call, so native subscribe and unsubscribe calls run in the order
        /// of the map changes. Callbacks never take it.
        /// </summary>
        private static object subscriptionLock = new object();
        /// <summary>
        /// Maps stream type, then native tracker handle, to the managed trackers subscribed on that
        /// handle. A list can hold the same tracker more than once if it subscribed repeatedly.
        /// Empty lists and empty per-type maps are removed, so a present key always means at least
        /// one subscriber.
        /// </summary>
        private static Dictionary<SubscriberType, Dictionary<IntPtr, IList<EyeTracker>>> subscribers = new Dictionary<SubscriberType, Dictionary<IntPtr, IList<EyeTracker>>>();

        /// <summary>
        /// Compares trackers by identity only, so Distinct in GetSubscribers collapses repeated
        /// entries of the same object whatever Equals or GetHashCode EyeTracker may define.
        /// </summary>
        class EyeTrackerReferenceEqualityComparer : IEqualityComparer<EyeTracker>
        {
            public bool Equals(EyeTracker obj1, EyeTracker obj2)
            {
                return object.ReferenceEquals(obj1, obj2);
            }

            public int GetHashCode(EyeTracker obj)
            {
                // RuntimeHelpers.GetHashCode returns the identity hash, which agrees with the
                // ReferenceEquals test in Equals.
                return RuntimeHelpers.GetHashCode(obj);
            }
        }

        /// <summary>
        /// Drops every occurrence of eyeTracker from each stream type's list for nativeEyeTracker.
        /// It then makes a native unsubscribe call for each type whose list became empty. Lists on
        /// other handles are left untouched.
        /// </summary>
        internal static void RemoveEyeTracker(IntPtr nativeEyeTracker, EyeTracker eyeTracker)
        {
            lock (subscriptionLock)
            {
                // Filled inside subscribersLock and acted on only after that lock is released, so
                // the native unsubscribe calls run while holding subscriptionLock alone.
                List<SubscriberType> subscribersToUnsubscribeFrom = new List<SubscriberType>();
                lock (subscribersLock)
                {
                    List<SubscriberType> subscribersToRemove = new List<SubscriberType>();
                    foreach (KeyValuePair<SubscriberType, Dictionary<IntPtr, IList<EyeTracker>>> subscriberKeyValue in subscribers)
                    {
                        if (subscriberKeyValue.Value.ContainsKey(nativeEyeTracker))
                        {
                            // Remove drops one occurrence per call, so the loop repeats until none
                            // remain. With [A, A, B] and A, two removals leave [B] and the third
                            // Remove returns false. With [A, A], the second removal empties the
                            // list, so the handle key is dropped and the loop breaks, because the
                            // next indexer lookup would throw for the missing key.
                            while (subscriberKeyValue.Value[nativeEyeTracker].Remove(eyeTracker))
                            {
                                if (subscriberKeyValue.Value[nativeEyeTracker].Count == 0)
                                {
                                    subscriberKeyValue.Value.Remove(nativeEyeTracker);
                                    subscribersToUnsubscribeFrom.Add(subscriberKeyValue.Key);
                                    break;
                                }
                            }

                            if (subscriberKeyValue.Value.Count == 0)
                            {
                                subscribersToRemove.Add(subscriberKeyValue.Key);
                            }
                        }
                    }

                    // Empty type maps are removed after the loop, because the subscribers
                    // dictionary cannot be changed while it is being enumerated.
                    foreach (SubscriberType subscriber in subscribersToRemove)
                    {
                        subscribers.Remove(subscriber);
                    }
                }

                // Runs after subscribersLock is released, so a callback arriving on another thread
                // can still take its snapshot while the native unsubscribe is in progress.
                foreach (SubscriberType subscriber in subscribersToUnsubscribeFrom)
                {
                    Unsubscribe(nativeEyeTracker, subscriber);
                }
            }
        }

        /// <summary>
        /// Records the tracker and, when it is the first entry on this handle for this type, makes
        /// the native subscribe call. For example, if A subscribes to GazeData on handle H, the
        /// list becomes [A] and Subscribe runs. If B then subscribes, the list becomes [A, B] with
        /// no native call. If A subscribes again, the list becomes [A, B, A].
        /// </summary>
        internal static void SubscribeTo(EyeTracker eyeTracker, IntPtr nativeEyeTracker, SubscriberType subscriberType)
        {
            lock (subscriptionLock)
            {
                bool subscribeToEyeTrackerCallbacks = false;
                lock (subscribersLock)
                {
                    if (!subscribers.ContainsKey(subscriberType))
                    {
                        subscribers[subscriberType] = new Dictionary<IntPtr, IList<EyeTracker>>();
                    }

                    // A missing handle key means no tracker is listening on this handle for this
                    // type, so this branch alone decides that the native subscribe is needed.
                    if (!subscribers[subscriberType].ContainsKey(nativeEyeTracker))
                    {
                        subscribers[subscriberType][nativeEyeTracker] = new List<EyeTracker>();
                        subscribers[subscriberType][nativeEyeTracker].Add(eyeTracker);
                        subscribeToEyeTrackerCallbacks = true;
                    }
                    else
                    {
                        subscribers[subscriberType][nativeEyeTracker].Add(eyeTracker);
                    }
                }

                // Called outside subscribersLock. The map already shows the subscriber, so a
                // callback that arrives right after the native subscribe finds it.
                if (subscribeToEyeTrackerCallbacks)
                {
                    Subscribe(nativeEyeTracker, subscriberType);
                }
            }
        }

        /// <summary>
        /// Removes one occurrence of the tracker and makes the native unsubscribe call only when
        /// the list empties. With [A, B], unsubscribing A leaves [B] and nothing native happens.
        /// Unsubscribing B then drops the handle key, drops the type if it has no handles left, and
        /// calls Unsubscribe. A tracker not in the list changes nothing.
        /// </summary>
        internal static void UnsubscribeFrom(EyeTracker eyeTracker, IntPtr nativeEyeTracker, SubscriberType subscriberType)
        {
            lock (subscriptionLock)
            {
                bool unsubscribeToEyeTrackerCallbacks = false;
                lock (subscribersLock)
                {
                    // The && order matters: each indexer is reached only after ContainsKey
                    // confirmed the key, and Count is checked only when Remove actually removed an
                    // entry. A tracker that was never subscribed therefore stops the chain at
                    // Remove.
                    if (subscribers.ContainsKey(subscriberType) &&
                        subscribers[subscriberType].ContainsKey(nativeEyeTracker) &&
                        subscribers[subscriberType][nativeEyeTracker].Remove(eyeTracker) &&
                        subscribers[subscriberType][nativeEyeTracker].Count == 0)
                    {
                        subscribers[subscriberType].Remove(nativeEyeTracker);
                        unsubscribeToEyeTrackerCallbacks = true;
                        if (subscribers[subscriberType].Count == 0)
                        {
                            subscribers.Remove(subscriberType);
                        }
                    }
                }

                if (unsubscribeToEyeTrackerCallbacks)
                {
                    Unsubscribe(nativeEyeTracker, subscriberType);
                }
            }
        }

        /// <summary>
        /// Passes the handle as the user-data argument. The static callbacks receive it as their
        /// second parameter and use it as the key into the subscribers map.
        /// </summary>
        private static void Subscribe(IntPtr nativeEyeTracker, SubscriberType subscriberType)
        {
            switch (subscriberType)
            {
                case SubscriberType.GazeData:
                    EyeTrackingOperations.Interop.SubscribeToGazeData(nativeEyeTracker, gazeDataCallback, nativeEyeTracker);
                    break;
                case SubscriberType.EyeOpenness:
                    EyeTrackingOperations.Interop.SubscribeToEyeOpennessData(nativeEyeTracker, eyeOpennessDataCallback, nativeEyeTracker);
                    break;
                case SubscriberType.UserPositionGuide:
                    EyeTrackingOperations.Interop.SubscribeToUserPositionGuide(nativeEyeTracker, userPositionGuideCallback, nativeEyeTracker);
                    break;
                case SubscriberType.TimeSynchronization:
                    EyeTrackingOperations.Interop.SubscribeToTimeSynchronizationEvent(nativeEyeTracker, timeSyncDataCallback, nativeEyeTracker);
                    break;
                case SubscriberType.ExternalSignal:
                    EyeTrackingOperations.Interop.SubscribeToExternalSignalReceivedEvent(nativeEyeTracker, externalSignalReceivedCallback, nativeEyeTracker);
                    break;
                case SubscriberType.EventError:
                    EyeTrackingOperations.Interop.SubscribeToEventErrorOccurredEvent(nativeEyeTracker, eventErrorCallback, nativeEyeTracker);
                    break;
                case SubscriberType.EyeImage:
                    EyeTrackingOperations.Interop.SubscribeToEyeImageReceivedEvent(nativeEyeTracker, eyeImageCallback, nativeEyeTracker);
                    break;
                case SubscriberType.EyeImageRaw:
                    EyeTrackingOperations.Interop.SubscribeToEyeImageRawReceivedEvent(nativeEyeTracker, eyeImageRawCallback, nativeEyeTracker);
                    break;
                case SubscriberType.Notification:
                    EyeTrackingOperations.Interop.SubscribeToNotifications(nativeEyeTracker, notificationCallback, nativeEyeTracker);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Passes the same static delegate instance that Subscribe registered for this stream type,
        /// so the native side is handed the exact callback it holds.
        /// </summary>
        private static void Unsubscribe(IntPtr nativeEyeTracker, SubscriberType subscriberType)
        {
            switch (subscriberType)
            {
                case SubscriberType.GazeData:
                    EyeTrackingOperations.Interop.UnsubscribeFromGazeData(nativeEyeTracker, gazeDataCallback);
                    break;
                case SubscriberType.EyeOpenness:
                    EyeTrackingOperations.Interop.UnsubscribeFromEyeOpennessData(nativeEyeTracker, eyeOpennessDataCallback);
                    break;
                case SubscriberType.UserPositionGuide:
                    EyeTrackingOperations.Interop.UnsubscribeFromUserPositionGuide(nativeEyeTracker, userPositionGuideCallback);
                    break;
                case SubscriberType.TimeSynchronization:
                    EyeTrackingOperations.Interop.UnsubscribeFromTimeSynchronizationEvent(nativeEyeTracker, timeSyncDataCallback);
                    break;
                case SubscriberType.ExternalSignal:
                    EyeTrackingOperations.Interop.UnsubscribeFromExternalSignalReceivedEvent(nativeEyeTracker, externalSignalReceivedCallback);
                    break;
                case SubscriberType.EventError:
                    EyeTrackingOperations.Interop.UnsubscribeFromEventErrorOccurredEvent(nativeEyeTracker, eventErrorCallback);
                    break;
                case SubscriberType.EyeImage:
                    EyeTrackingOperations.Interop.UnsubscribeFromEyeImageReceivedEvent(nativeEyeTracker, eyeImageCallback);
                    break;
                case SubscriberType.EyeImageRaw:
                    EyeTrackingOperations.Interop.UnsubscribeFromEyeImageRawReceivedEvent(nativeEyeTracker, eyeImageRawCallback);
                    break;
                case SubscriberType.Notification:
                    EyeTrackingOperations.Interop.UnsubscribeFromNotifications(nativeEyeTracker, notificationCallback);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns a new list rather than the live one, so the caller can invoke subscribers after
        /// the lock is released while SubscribeTo or UnsubscribeFrom change the map. It returns
        /// null when there is no entry. Duplicates are collapsed, so a tracker subscribed twice
        /// receives each sample once.
        /// </summary>
        private static IList<EyeTracker> GetSubscribers(SubscriberType subscriberType, IntPtr nativeEyeTracker)
        {
            IList<EyeTracker> subscribersToFind = null;
            lock (subscribersLock)
            {
                if (subscribers.ContainsKey(subscriberType) && subscribers[subscriberType].ContainsKey(nativeEyeTracker))
                {
                    subscribersToFind = new List<EyeTracker>(subscribers[subscriberType][nativeEyeTracker].Distinct(new EyeTrackerReferenceEqualityComparer()));
                }
            }

            return subscribersToFind;
        }

        /// <summary>
        /// Shared path for every native stream callback. It snapshots the subscribers, marshals the
        /// struct at dataRaw into TInteropData, builds the event args and invokes callback for each
        /// subscriber. When nobody is subscribed it returns before touching dataRaw, so a callback
        /// arriving after the last unsubscribe does no marshalling.
        /// </summary>
        private static void CallCallbacks<TEventArgs, TInteropData>(SubscriberType subscriberType, IntPtr dataRaw, IntPtr nativeEyeTracker, Func<TInteropData, TEventArgs> createEventArgs, Action<EyeTracker, TEventArgs> callback, string callbackName)
        {
            IList<EyeTracker> subscriberEventTrackers = GetSubscribers(subscriberType, nativeEyeTracker);
            if (subscriberEventTrackers == null)
            {
                return;
            }

            // Marshal.PtrToStructure copies the native struct into a managed value. dataRaw is
            // read only here, before any subscriber runs.
            TInteropData interopData = (TInteropData)Marshal.PtrToStructure(dataRaw, typeof(TInteropData));

            // A single event args object is built per native sample and shared by all subscribers
            // of that sample.
            TEventArgs eventArgs = createEventArgs(interopData);

            for (int i = 0; i < subscriberEventTrackers.Count; ++i)
            {
                // Each subscriber is isolated. An exception from one is reported through
                // ReportEventError with the callback name, exception type and message, and the
                // loop continues with the next subscriber.
                try
                {
                    callback(subscriberEventTrackers[i], eventArgs);
                }
                catch (Exception ex)
                {
                    InteropNativeMethods.ReportEventError(nativeEyeTracker, string.Format(CultureInfo.InvariantCulture, "Exception thrown in {0} callback. Type: {1} Message: {2}", callbackName, ex.GetType().Name, ex.Message));
                }
            }
        }


        /// <summary>
        /// Copies the native image bytes into a managed array wrapped in a MemoryStream, so the
        /// stream holds no reference to ImageData. When ImageSize converts to zero or a negative
        /// int, an empty stream is used and ImageData is not read.
        /// </summary>
        private static EyeImageEventArgs CreateEyeImageFromInteropData(InteropEyeImage interopData)
        {
            Stream image;
            int imageSize = (int)interopData.ImageSize;

            if (imageSize > 0)
            {
                byte[] imageBytes = new byte[imageSize];
                Marshal.Copy(interopData.ImageData, imageBytes, 0, imageSize);
                image = new MemoryStream(imageBytes);
            }
            else
            {
                image = new MemoryStream();
            }

            return new EyeImageEventArgs(
                interopData.ImageType, interopData.RegionId, interopData.Top, interopData.Left, interopData.CameraId, image, interopData.DeviceTimeStamp, interopData.SystemTimeStamp);
        }

        /// <summary>
        /// Copies the raw pixel buffer from Data into a new managed array. When DataSize converts
        /// to zero or a negative int, an empty array is passed and Data is not read.
        /// </summary>
        private static EyeImageRawEventArgs CreateEyeImageRawFromInteropData(InteropEyeImageRaw interopData)
        {
            byte[] rawImage;
            int imageSize = (int)interopData.DataSize;

            if (imageSize > 0)
            {
                rawImage = new byte[imageSize];
                Marshal.Copy(interopData.Data, rawImage, 0, imageSize);
            }
            else
            {
                rawImage = new byte[0];
            }

            return new EyeImageRawEventArgs(
                interopData.BitsPerPixel, interopData.PaddingBitsPerPixel, interopData.Width, interopData.Height, interopData.ImageType, interopData.CameraId, interopData.RegionId, interopData.Top, interopData.Left, rawImage, interopData.DeviceTimeStamp, interopData.SystemTimeStamp);
        }

        /// <summary>
        /// Kept in a static field for the life of the class. The same delegate instance is passed
        /// to both subscribe and unsubscribe, and the field keeps it reachable while native code
        /// may call it. The same holds for each callback field below.
        /// </summary>
        private static TobiiProGazeDataCallback gazeDataCallback = new TobiiProGazeDataCallback(GazeDataCallback);

        /// <summary>
        /// The callbacks that follow differ only in stream type, event args construction and the
        /// EyeTracker method that receives the data. The final string names the stream in error
        /// reports.
        /// </summary>
        private static void GazeDataCallback(IntPtr gazeDataRaw, IntPtr nativeEyeTracker)
        {
            CallCallbacks<GazeDataEventArgs, InteropGazeData>(
                SubscriberType.GazeData,
                gazeDataRaw,
                nativeEyeTracker,
                (interopData) => { return new GazeDataEventArgs(interopData); },
                (eyeTracker, data) => { eyeTracker.GazeDataSubscribeCallback(data); },
                "GazeData");
        }

        private static TobiiProEyeOpennessDataCallback eyeOpennessDataCallback = new TobiiProEyeOpennessDataCallback(EyeOpennessDataCallback);

        private static void EyeOpennessDataCallback(IntPtr eyeOpennessData, IntPtr nativeEyeTracker)
        {
            CallCallbacks<EyeOpennessDataEventArgs, InteropEyeOpennessData>(
                SubscriberType.EyeOpenness,
                eyeOpennessData,
                nativeEyeTracker,
                (interopData) => { return new EyeOpennessDataEventArgs(interopData); },
                (eyeTracker, data) => { eyeTracker.EyeOpennessDataSubscribeCallback(data); },
                "EyeOpennessData");
        }

        private static TobiiProUserPositionGuideCallback userPositionGuideCallback = new TobiiProUserPositionGuideCallback(UserPositionGuideCallback);

        private static void UserPositionGuideCallback(IntPtr userPositionGuideRaw, IntPtr nativeEyeTracker)
        {
            CallCallbacks<UserPositionGuideEventArgs, InteropUserPositionGuide>(
                SubscriberType.UserPositionGuide,
                userPositionGuideRaw,
                nativeEyeTracker,
                (interopData) => { return new UserPositionGuideEventArgs(interopData); },
                (eyeTracker, data) => { eyeTracker.UserPositionGuideSubscribeCallback(data); },
                "UserPositionGuide");
        }

        private static TobiiProTimeSyncDataCallback timeSyncDataCallback = new TobiiProTimeSyncDataCallback(TimeSyncDataCallback);

        private static void TimeSyncDataCallback(IntPtr timeSyncDataRaw, IntPtr nativeEyeTracker)
        {
            CallCallbacks<TimeSynchronizationReferenceEventArgs, InteropTimeSyncData>(
                SubscriberType.TimeSynchronization,
                timeSyncDataRaw,
                nativeEyeTracker,
                (interopData) => { return new TimeSynchronizationReferenceEventArgs(interopData); },
                (eyeTracker, data) => { eyeTracker.TimeSynchronizationCallback(data); },
                "TimeSynchronization");
        }

        private static TobiiProExternalSignalReceivedCallback externalSignalReceivedCallback = new TobiiProExternalSignalReceivedCallback(ExternalSignalReceivedCallback);

        private static void ExternalSignalReceivedCallback(IntPtr externalSignalDataRaw, IntPtr nativeEyeTracker)
        {
            CallCallbacks<ExternalSignalValueEventArgs, InteropExternalSignalData>(
                SubscriberType.ExternalSignal,
                externalSignalDataRaw,
                nativeEyeTracker,
                (interopData) => { return new ExternalSignalValueEventArgs(interopData); },
                (eyeTracker, data) => { eyeTracker.ExternalSignalReceivedCallback(data); },
                "ExternalSignalValue");
        }

        private static TobiiProEyeImageCallback eyeImageCallback = new TobiiProEyeImageCallback(EyeImageCallback);

        private static void EyeImageCallback(IntPtr eyeImageDataRaw, IntPtr nativeEyeTracker)
        {
            // Event args are built through CreateEyeImageFromInteropData because the pixel bytes
            // sit behind the ImageData pointer and are copied out before any subscriber runs.
            CallCallbacks<EyeImageEventArgs, InteropEyeImage>(
                SubscriberType.EyeImage,
                eyeImageDataRaw,
                nativeEyeTracker,
                (interopData) => { return CreateEyeImageFromInteropData(interopData); },
                (eyeTracker, data) => { eyeTracker.EyeImageReceivedCallback(data); },
                "EyeImage");
        }

        private static TobiiProEyeImageRawCallback eyeImageRawCallback = new TobiiProEyeImageRawCallback(EyeImageRawCallback);

        private static void EyeImageRawCallback(IntPtr eyeImageRawDataRaw, IntPtr nativeEyeTracker)
        {
            // Builds raw image args through CreateEyeImageRawFromInteropData, which copies the
            // Data buffer, so subscribers see a managed byte array.
            CallCallbacks<EyeImageRawEventArgs, InteropEyeImageRaw>(
                SubscriberType.EyeImageRaw,
                eyeImageRawDataRaw,
                nativeEyeTracker,
                (interopData) => { return CreateEyeImageRawFromInteropData(interopData); },
                (eyeTracker, data) => { eyeTracker.EyeImageRawReceivedCallback(data); },
                "EyeImageRaw");
        }

        private static TobiiProNotificationCallback notificationCallback = new TobiiProNotificationCallback(NotificationCallback);

        private static void NotificationCallback(IntPtr notificationRaw, IntPtr nativeEyeTracker)
        {
            // The marshalled InteropNotification struct itself is handed to subscribers. No
            // separate event args type is built, so the identity lambda is the conversion step.
            CallCallbacks<InteropNotification, InteropNotification>(
                SubscriberType.Notification,
                notificationRaw,
                nativeEyeTracker,
                (interopData) => { return interopData; },
                (eyeTracker, data) => { eyeTracker.NotificationReceivedCallback(data); },
                "Notification");

        }

        private static TobiiProEventErrorCallback eventErrorCallback = new TobiiProEventErrorCallback(EventErrorCallback);

        private static void EventErrorCallback(IntPtr stream_error, IntPtr nativeEyeTracker)
        {
            // Stream error data becomes an EventErrorEventArgs. Any exception from a subscriber's
            // EventErrorOccurredCallback is reported under the name StreamError like any other
            // stream.
            CallCallbacks<EventErrorEventArgs, InteropStreamErrorData>(
                SubscriberType.EventError,
                stream_error,
                nativeEyeTracker,
                (interopData) => { return new EventErrorEventArgs(interopData); },
                (eyeTracker, data) => { eyeTracker.EventErrorOccurredCallback(data); },
                "StreamError");
        }
    }
}
