using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Probe_API.Tools
{
    /// <summary>
    /// Scales a form's controls with the form: SetTag records each control's bounds and font
    /// size once, SetControls sets them to the recorded values times the form's scale.
    /// The records are kept here, keyed by control, rather than in Control.Tag, which some views
    /// use for their own data.
    /// </summary>
    public class ResizeControl
    {
        private class Original
        {
            public Rectangle Bounds;
            public float FontSize;
        }

        private readonly ConditionalWeakTable<Control, Original> originals = new ConditionalWeakTable<Control, Original>();

        /// <summary>
        /// Records the bounds and font size of every control in the form that has no record yet.
        /// Controls already recorded keep their first record, so scaling never compounds.
        /// </summary>
        public void SetTag(Form form)
        {
            Record(form);
        }

        /// <summary>
        /// Sets every recorded control's bounds to the recorded ones scaled by scaleX/scaleY, and
        /// its font size to the recorded one scaled by scaleY.
        /// </summary>
        public void SetControls(float scaleX, float scaleY, Form form)
        {
            Scale(scaleX, scaleY, form);
        }

        private void Record(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                Original original;
                if (!originals.TryGetValue(c, out original))
                {
                    originals.Add(c, new Original { Bounds = c.Bounds, FontSize = c.Font.Size });
                }
                if (c.Controls.Count > 0)
                {
                    Record(c);
                }
            }
        }

        private void Scale(float scaleX, float scaleY, Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                Original original;
                if (originals.TryGetValue(c, out original))
                {
                    c.Bounds = new Rectangle((int)(original.Bounds.X * scaleX), (int)(original.Bounds.Y * scaleY),
                        (int)(original.Bounds.Width * scaleX), (int)(original.Bounds.Height * scaleY));
                    float fontSize = original.FontSize * scaleY;
                    if (fontSize > 0f)
                    {
                        c.Font = new Font(c.Font.FontFamily, fontSize, c.Font.Style, c.Font.Unit);
                    }
                }
                if (c.Controls.Count > 0)
                {
                    Scale(scaleX, scaleY, c);
                }
            }
        }
    }
}
