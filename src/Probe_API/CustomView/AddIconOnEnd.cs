/*
 * Holds an image loaded from a resource embedded in the executing assembly, together with an
 * integer position that can change and an id that cannot. The constructor and SetBitmap both copy
 * the decoded image so that the resource stream can be closed. Position is read or changed one
 * axis at a time, either set outright or shifted by an offset.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using Probe_API.Constant;

namespace Probe_API.CustomView
{
    public class AddIconOnEnd
    {

        private static int count;

        private Bitmap bitmap;
        private Point point;
        private int id;
        
        public AddIconOnEnd(string resourceName, Point point, int id)
        {
            this.id = id;
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The resource name must be the full manifest name. A bitmap needs its stream while it
            // lives, so a copy is kept and the stream disposed.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            using (Bitmap loaded = new Bitmap(stream))
            {
                bitmap = new Bitmap(loaded);
            }
            this.point = point;
        }
        
        /// <summary>
        /// Width of the loaded image in pixels. It changes whenever SetBitmap swaps the image.
        /// </summary>
        public int GetWidthOfBall()
        {
            return bitmap.Width;
        }

        public int GetHeightOfBall()
        {
            return bitmap.Height;
        }

        /// <summary>
        /// Returns the held instance itself. SetBitmap disposes that instance, so a reference kept
        /// across that call is unusable.
        /// </summary>
        public Bitmap GetBitmap()
        {
            return bitmap;
        }

        public void SetBitmap(string resourceName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            using (Bitmap loaded = new Bitmap(stream))
            {
                // The old image is disposed only after the new resource has been decoded. If
                // loading fails, the current bitmap is kept.
                bitmap.Dispose();
                bitmap = new Bitmap(loaded);
            }
        }

        public int GetX() { return point.X; }

        public void SetX(int x) { point.X = x; }

        public int GetY() { return point.Y; }

        public void SetY(int y) { point.Y = y; }

        public int GetID() { return id; }
        
        public void AddY(int y)
        {
            point.Y += y;
        }

        public void AddX(int x)
        {
            point.X += x;
        }
    }
}
