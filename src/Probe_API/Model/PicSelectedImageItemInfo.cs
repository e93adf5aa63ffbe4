/*
 * Holds the display state of one selectable image entry through public fields that callers set
 * directly: the title and file name from the constructor, the isHasDICOM, isChecked and
 * isCheckedStatusChange flags starting false, nImageType starting at 0, and imgUltrasound starting
 * null.
 */
using System;
using System.Drawing;

namespace Probe_API.Model
{
    public class PicSelectedImageItemInfo
    {
        public String Name_title = "";
        public String Name_image_file = "";
        public Boolean isHasDICOM = false;
        public int nImageType = 0;
        public Boolean isChecked = false;
        public Boolean isCheckedStatusChange = false;
        public Bitmap imgUltrasound = null;

        public PicSelectedImageItemInfo(String Name_title, String Name_image_file)
        {
            this.Name_title = Name_title;
            this.Name_image_file = Name_image_file;
        }
    }
}
