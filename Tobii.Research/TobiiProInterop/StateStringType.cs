/*
 * Selects which state string GetStateString returns: fault or warning.
 */
namespace Tobii.Research.TobiiProInterop {
    internal enum StateStringType
    {
        Fault,
        Warning
    }
}
