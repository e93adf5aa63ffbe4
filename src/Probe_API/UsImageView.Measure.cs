using System;
using System.Drawing;
using System.Windows.Forms;

namespace Probe_API
{
    /// <summary>
    /// The measurement tools of the image pane.
    /// </summary>
    public partial class UsImageView
    {
        public int GetDistanceIndex() { return -1; }
        public void SetDistanceIndex(int distanceIndex) { }
        public void StartDistance() { }
        public void StopDistance() { }
        public void StartImportDistance(int type, int canvasWidth, int canvasHeight, int p1x, int p1y, int p2x, int p2y) { }
        public int GetEllipseIndex() { return -1; }
        public void SetEllipseIndex(int ellipseIndex) { }
        public void StartEllipse() { }
        public void StopEllipse() { }
        public int GetMarkIndex() { return -1; }
        public void SetMarkIndex(int markIndex) { }
        public void StartMark() { }
        public void StopMark() { }
        public int GetArrowIndex() { return -1; }
        public void SetArrowIndex(int arrowIndex) { }
        public void StartArrow() { }
        public void StopArrow() { }
        public int GetAngleIndex() { return -1; }
        public void SetAngleIndex(int angleIndex) { }
        public void StartAngle() { }
        public void StopAngle() { }
        public int GetPolygonIndex() { return -1; }
        public void SetPolygonIndex(int polygonIndex) { }
        public void StartPolygon() { }
        public void StopPolygon() { }
        public int GetVolumeLeftIndex() { return -1; }
        public void SetVolumeLeftIndex(int volumeLeftIndex) { }
        public void StartVolumeLeft() { }
        public void StopVolumeLeft() { }
        public void StartImportVolumeLeft(int index, int p1x, int p1y, int p2x, int p2y, object points, int color, bool isAI) { }
        public int GetVolumeRightIndex() { return -1; }
        public void SetVolumeRightIndex(int volumeRightIndex) { }
        public void StartVolumeRight() { }
        public void StopVolumeRight() { }
        public void StartImportVolumeRight(int index, int p1x, int p1y, int p2x, int p2y, object points, int color, bool isAI) { }
        public void SetBladderVol(string text) { }
        public void ToggleBladderVolume(bool show) { }
        public int GetAnnotateIndex() { return -1; }
        public void SetAnnotateIndex(int annotateIndex) { }
        public void StartAnnotate() { }
        public void StopAnnotate() { }
        public void StartPWMeasure() { }
        public void StartPWMeasureRPE() { }
        public void StartPWMeasurePI() { }
        public void StartPWMeasureVTI() { }
        public void StartPWMeasureEARatio() { }
        public void StartPWScaleValue() { }
        public void StopPWMeasure() { }
        public void StopPWScaleValue() { }
        public void SetPwScaleValueIndex(int pwScaleValueIndex) { }
        public void ClearPWMeasure() { }
        public void OnPWSlideStarted() { }
        public void OnPWSlideClosed() { }
        public void StartDistancePWDiam() { }
        public void StopDistancePWDiam() { }
        public void StartDistancePWManualDiam() { }
        public void StopDistancePWManualDiam() { }
        public float GetDiameter() { return 0f; }
        public void SetDiameter(float diameter) { }
        public float GetAutoPWMeasureDiameter() { return 0f; }

        /// <summary>
        /// Paints the tools over the image.
        /// </summary>
        private void DrawMeasures(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Hands a touch to the tool in use; true when it took it.
        /// </summary>
        private bool MeasureTouch(MouseEventArgs e, Constant.AppConstant.MotionEvent motion)
        {
            return false;
        }
    }
}
