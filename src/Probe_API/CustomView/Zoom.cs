using System;

namespace Probe_API.CustomView
{
    /// <summary>
    /// The zoom state of one image pane (UsImageView): how the source image is fitted into the
    /// pane at zoom 0, and the drag and slider state while the user zooms and pans.
    /// </summary>
    public class Zoom
    {
        public bool bInitial_flag;
        public bool bMouseDownScroll;
        public float fInitial_Zoom_scale;
        public int nInitial_BG_height;
        public int nInitial_scaled_src_img_width;
        public int nInitial_scaled_src_img_height;
        public int nInitial_scaled_src_img_x;
        public int nInitial_scaled_src_img_y;

        /// <summary>
        /// index is the pane's place in MainActivity2's lists, the same as its UsImageView's.
        /// </summary>
        public Zoom(int index)
        {
            ResetAll();
        }

        /// <summary>
        /// Fits a source image of srcWidth x srcHeight into a pane of width x height, keeping its
        /// proportions, and centres it. The pane height of the first fit after ResetAll is kept in
        /// nInitial_BG_height, so later fits into a cut-down pane still know the full height.
        /// </summary>
        public void InitZoomSetting(int width, int height, int srcWidth, int srcHeight)
        {
            if (srcWidth <= 0 || srcHeight <= 0)
            {
                return;
            }
            if (!bInitial_flag)
            {
                nInitial_BG_height = height;
                bInitial_flag = true;
            }
            fInitial_Zoom_scale = Math.Min((float)width / srcWidth, (float)height / srcHeight);
            nInitial_scaled_src_img_width = (int)(srcWidth * fInitial_Zoom_scale);
            nInitial_scaled_src_img_height = (int)(srcHeight * fInitial_Zoom_scale);
            nInitial_scaled_src_img_x = (width - nInitial_scaled_src_img_width) / 2;
            nInitial_scaled_src_img_y = (height - nInitial_scaled_src_img_height) / 2;
        }

        public void ResetAll()
        {
            bInitial_flag = false;
            bMouseDownScroll = false;
            fInitial_Zoom_scale = 1f;
            nInitial_BG_height = 0;
            nInitial_scaled_src_img_width = 0;
            nInitial_scaled_src_img_height = 0;
            nInitial_scaled_src_img_x = 0;
            nInitial_scaled_src_img_y = 0;
        }
    }
}
