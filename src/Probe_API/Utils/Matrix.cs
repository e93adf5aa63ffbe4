namespace Probe_API.Utils
{
    /// <summary>
    /// Indexes into the float[9] of a 3x3 image matrix, laid out row by row as on Android:
    /// scale x, skew x, translate x / skew y, scale y, translate y / perspective.
    /// </summary>
    public static class Matrix
    {
        public const int MSCALE_X = 0;
        public const int MTRANS_X = 2;
        public const int MSCALE_Y = 4;
        public const int MTRANS_Y = 5;

        /// <summary>
        /// Value i of the identity matrix: 1 on the diagonal (0, 4, 8), 0 elsewhere.
        /// </summary>
        public static float getValues(int i)
        {
            return i % 4 == 0 ? 1f : 0f;
        }
    }
}
