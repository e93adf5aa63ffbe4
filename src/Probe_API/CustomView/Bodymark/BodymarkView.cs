using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Probe_API.CustomView.Bodymark
{
    /// <summary>
    /// A body-mark picture with a probe indicator: a bar for the probe face, with a dot at its
    /// marked end. The adjust view (BODYMARK_ADJUST_VIEW) lets the user drag the indicator and
    /// turn it by the round handle of its drag bar, and has a Confirm button; the small view
    /// (BODYMARK_SMALL_VIEW) sits on the image and only shows the mark. The picture and the
    /// indicator are shared by all views, as fractions of the picture, so SetBitmap("") makes a
    /// view show the mark as last adjusted.
    /// </summary>
    public class BodymarkView : UserControl
    {
        public delegate void BodymarkViewConfirmClickHandler();
        public delegate void BodymarkViewOnPaintTriggerHandler(int indicator_centerX, int indicator_centerY, double drag_bar_angle);

        public event BodymarkViewConfirmClickHandler eventBodymarkViewConfirmClickHandler;

        /// <summary>
        /// Raised by the adjust view whenever the indicator moves or turns, with its centre in
        /// the view's pixels and its angle in degrees.
        /// </summary>
        public event BodymarkViewOnPaintTriggerHandler eventBodymarkViewOnPaintTriggerHandler;

        public const int BODYMARK_ADJUST_VIEW = 0;
        public const int BODYMARK_SMALL_VIEW = 1;

        /// <summary>
        /// True once a body mark has been confirmed: it is then shown on the frozen image until
        /// Reset.
        /// </summary>
        public static bool isLoadedInFreeze;

        private static readonly PointF DefaultCenter = new PointF(0.5f, 0.75f);

        private static string sharedImagePath = "";
        private static PointF sharedCenter = DefaultCenter;
        private static double sharedAngle;

        /// <summary>
        /// Probe bar length and drag bar length, as fractions of the picture's width.
        /// </summary>
        private const float ProbeLength = 0.25f;
        private const float DragBarLength = 0.2f;

        private const int SmallViewSide = 150;

        private int viewType = BODYMARK_ADJUST_VIEW;
        private Image picture;
        private string pictureLoadedFrom = "";
        private Button button_confirm;
        private bool isMoving;
        private bool isTurning;

        public BodymarkView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "BodymarkView";
            this.DoubleBuffered = true;
            this.BackColor = Color.FromArgb(40, 40, 40);
            // The font is in pixels; MainActivity2's ResizeControl scales it with the form.
            this.Font = new Font(this.Font.FontFamily, 18f, GraphicsUnit.Pixel);
            this.Size = new Size(400, 400);

            button_confirm = new Button();
            button_confirm.Name = "BodymarkView_button_confirm";
            button_confirm.Text = "Confirm";
            button_confirm.ForeColor = Color.White;
            button_confirm.FlatStyle = FlatStyle.Flat;
            button_confirm.Dock = DockStyle.Bottom;
            button_confirm.Height = 45;
            button_confirm.Click += (s, e) => eventBodymarkViewConfirmClickHandler?.Invoke();

            this.Controls.Add(button_confirm);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Makes this the adjust view (with Confirm, at the size the caller gave) or the small
        /// view (SmallViewSide square, placed by its owner).
        /// </summary>
        public void InitialLayout(int viewType)
        {
            this.viewType = viewType;
            button_confirm.Visible = viewType == BODYMARK_ADJUST_VIEW;
            if (viewType == BODYMARK_SMALL_VIEW)
            {
                this.Size = new Size(SmallViewSide, SmallViewSide);
            }
            Invalidate();
        }

        /// <summary>
        /// Shows the body-mark picture at <paramref name="bodymarkImagePath"/> with the indicator
        /// in its starting place; an empty path shows the shared picture and indicator as they are.
        /// </summary>
        public void SetBitmap(string bodymarkImagePath)
        {
            if (bodymarkImagePath != "")
            {
                sharedImagePath = bodymarkImagePath;
                sharedCenter = DefaultCenter;
                sharedAngle = 0;
            }
            Invalidate();
        }

        /// <summary>
        /// Removes the body mark from every view, confirmed or not.
        /// </summary>
        public void Reset()
        {
            sharedImagePath = "";
            sharedCenter = DefaultCenter;
            sharedAngle = 0;
            isLoadedInFreeze = false;
            Invalidate();
        }

        /// <summary>
        /// Loads the shared picture if this view still holds another one.
        /// </summary>
        private void LoadPicture()
        {
            if (pictureLoadedFrom == sharedImagePath)
            {
                return;
            }
            if (picture != null)
            {
                picture.Dispose();
                picture = null;
            }
            pictureLoadedFrom = sharedImagePath;
            if (sharedImagePath != "")
            {
                picture = Image.FromFile(sharedImagePath);
            }
        }

        /// <summary>
        /// The square the picture is drawn in: the client area above the Confirm button.
        /// </summary>
        private RectangleF PictureArea()
        {
            int height = ClientSize.Height - (button_confirm.Visible ? button_confirm.Height : 0);
            int side = Math.Min(ClientSize.Width, height);
            return new RectangleF((ClientSize.Width - side) / 2f, (height - side) / 2f, side, side);
        }

        private PointF CenterPx(RectangleF area)
        {
            return new PointF(area.X + sharedCenter.X * area.Width, area.Y + sharedCenter.Y * area.Height);
        }

        /// <summary>
        /// End of the drag bar, which stands at right angles to the probe, above its centre.
        /// </summary>
        private PointF HandlePx(RectangleF area)
        {
            PointF center = CenterPx(area);
            double rad = (sharedAngle - 90) * Math.PI / 180;
            float length = DragBarLength * area.Width;
            return new PointF(center.X + (float)(Math.Cos(rad) * length), center.Y + (float)(Math.Sin(rad) * length));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            LoadPicture();
            RectangleF area = PictureArea();
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen frame = new Pen(Color.Gray))
            {
                g.DrawRectangle(frame, area.X, area.Y, area.Width - 1, area.Height - 1);
            }
            if (picture == null)
            {
                return;
            }
            g.DrawImage(picture, area);

            PointF center = CenterPx(area);
            double rad = sharedAngle * Math.PI / 180;
            float half = ProbeLength * area.Width / 2;
            PointF end1 = new PointF(center.X - (float)(Math.Cos(rad) * half), center.Y - (float)(Math.Sin(rad) * half));
            PointF end2 = new PointF(center.X + (float)(Math.Cos(rad) * half), center.Y + (float)(Math.Sin(rad) * half));
            float width = Math.Max(area.Width / 40, 2);
            using (Pen probe = new Pen(Color.White, width))
            using (Brush mark = new SolidBrush(Color.FromArgb(92, 172, 0)))
            {
                g.DrawLine(probe, end1, end2);
                g.FillEllipse(mark, end1.X - width, end1.Y - width, 2 * width, 2 * width);
                if (viewType == BODYMARK_ADJUST_VIEW)
                {
                    PointF handle = HandlePx(area);
                    using (Pen bar = new Pen(Color.FromArgb(92, 172, 0), 2))
                    {
                        g.DrawLine(bar, center, handle);
                    }
                    g.FillEllipse(mark, handle.X - 2 * width, handle.Y - 2 * width, 4 * width, 4 * width);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (viewType != BODYMARK_ADJUST_VIEW || sharedImagePath == "")
            {
                return;
            }
            RectangleF area = PictureArea();
            float grab = area.Width / 15;
            isTurning = Distance(e.Location, HandlePx(area)) <= grab;
            isMoving = !isTurning && Distance(e.Location, CenterPx(area)) <= ProbeLength * area.Width / 2;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!isMoving && !isTurning)
            {
                return;
            }
            RectangleF area = PictureArea();
            if (isTurning)
            {
                PointF center = CenterPx(area);
                sharedAngle = Math.Atan2(e.Y - center.Y, e.X - center.X) * 180 / Math.PI + 90;
            }
            else
            {
                sharedCenter = new PointF(
                    Math.Max(0, Math.Min(1, (e.X - area.X) / area.Width)),
                    Math.Max(0, Math.Min(1, (e.Y - area.Y) / area.Height)));
            }
            Invalidate();
            PointF moved = CenterPx(area);
            eventBodymarkViewOnPaintTriggerHandler?.Invoke((int)moved.X, (int)moved.Y, sharedAngle);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            isMoving = false;
            isTurning = false;
        }

        private static double Distance(PointF a, PointF b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }
    }
}
