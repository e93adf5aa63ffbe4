namespace Probe_API.Constant
{
    /// <summary>
    /// Constants shared by the views: the touch phases they handle and the kinds of measurement.
    /// </summary>
    public class AppConstant
    {
        /// <summary>
        /// The phase of a touch (a mouse press, drag or release) handed to OnTouchEvent.
        /// </summary>
        public enum MotionEvent
        {
            Down,
            Move,
            Up
        }

        /// <summary>
        /// The measurement menu that is open: on the B image, on the M strip or on the PW spectrum.
        /// </summary>
        public enum MeasureType
        {
            MEASURE,
            MMEASURE,
            PWMEASURE
        }
    }
}
