namespace Probe_API.Tools
{
    /// <summary>
    /// The scan window's size, place and state, kept in the user settings across starts.
    /// </summary>
    public static class InitFormPosScaleControl
    {
        public enum EnumFormPosScale
        {
            CURR_FORM_WIDTH,
            CURR_FORM_HEIGHT,
            CURR_FORM_POS_X,
            CURR_FORM_POS_Y,
            /// <summary>(int)FormWindowState: 0 normal, 1 minimized, 2 maximized.</summary>
            CURR_FORM_STYLE
        }

        public static int GetCurrFormPosScale(EnumFormPosScale item)
        {
            Properties.Settings settings = Properties.Settings.Default;
            switch (item)
            {
                case EnumFormPosScale.CURR_FORM_WIDTH:
                    return settings.CurrFormWidth;
                case EnumFormPosScale.CURR_FORM_HEIGHT:
                    return settings.CurrFormHeight;
                case EnumFormPosScale.CURR_FORM_POS_X:
                    return settings.CurrFormPosX;
                case EnumFormPosScale.CURR_FORM_POS_Y:
                    return settings.CurrFormPosY;
                default:
                    return settings.CurrFormStyle;
            }
        }

        /// <summary>
        /// Stores the window's size, place and state (as (int)FormWindowState) and saves them.
        /// </summary>
        public static void UpdateCurrFormPosScale(int width, int height, int x, int y, int windowState)
        {
            Properties.Settings settings = Properties.Settings.Default;
            settings.CurrFormWidth = width;
            settings.CurrFormHeight = height;
            settings.CurrFormPosX = x;
            settings.CurrFormPosY = y;
            settings.CurrFormStyle = windowState;
            settings.Save();
        }
    }
}
