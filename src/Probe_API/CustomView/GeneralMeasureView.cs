using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView
{
    /// <summary>
    /// Area of the general measure tools. MainActivity2 only adds, places, sizes and hides it;
    /// the tools themselves are offered by MeasureWindowView.
    /// </summary>
    public class GeneralMeasureView : UserControl
    {
        public GeneralMeasureView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.BackColor = Color.Black;
            this.Size = new Size(600, 120);
        }
    }
}
