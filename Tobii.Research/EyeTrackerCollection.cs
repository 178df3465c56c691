#if NETSTANDARD
using System.Collections;
using System.Collections.Generic;
#endif

namespace Tobii.Research
{
    /// <summary>
    /// Class representing a collection of eye tracker objects.
    /// </summary>
    public class EyeTrackerCollection : System.Collections.ObjectModel.ReadOnlyCollection<IEyeTracker>
    {
        internal EyeTrackerCollection(System.Collections.Generic.IList<IEyeTracker> eyeTrackers) : base(eyeTrackers)
        {
        }
    }
}
