using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing the diameter in mm and the validity of the pupil of an eye.
    /// </summary>
    public class PupilData : IEquatable<PupilData>
    {
        /// <summary>
        /// Constructor for creating a PupilData instance
        /// </summary>
        public PupilData(float pupilDiameter, Validity validity)
        {
            // No range check: the diameter is kept whatever the validity says.
            PupilDiameter = pupilDiameter;
            Validity = validity;
        }

        /// <summary>
        /// Gets the diameter of the pupil given in mm.
        /// </summary>
        public float PupilDiameter { get; }

        /// <summary>
        /// Gets the validity of the pupil.
        /// </summary>
        public Validity Validity { get; }

        /// <summary>
        /// 'is null' avoids re-entering this operator; null equals only null.
        /// </summary>
        static public bool operator ==(PupilData obj1, PupilData obj2)
        {
            if (obj1 is null)
            {
                if (obj2 is null)
                {
                    return true;
                }
                return false;
            }
            return obj1.Equals(obj2);
        }
    
        static public bool operator !=(PupilData obj1, PupilData obj2)
        {
            if (obj1 is null)
            {
                if (obj2 is null)
                {
                    return false;
                }
                return true;
            }
            return !obj1.Equals(obj2);
        }

        public bool Equals(PupilData other)
        {
            // Uses the overloaded ==, so a non-null other recurses once with null and returns
            // false.
            if(other == null) 
            {
                return false;
            }
            // The diameter compares as an exact float; a NaN diameter never equals anything.
            return PupilDiameter == other.PupilDiameter
                && Validity == other.Validity;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) 
            {
                return false;
            }
            return Equals(obj as PupilData);
        }

        public override int GetHashCode()
        {
            // Overflow wraps unchecked.
            return ((PupilDiameter.GetHashCode() * 17) + Validity.GetHashCode());
        }
    }
}
