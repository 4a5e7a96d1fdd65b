// Stand-in for Syncfusion Windows Forms Tools: ProgressBarAdv (a Windows Forms progress bar; the
// colour and gradient settings are looks only).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum ProgressBarStyles { Constant, Gradient, Tube, MultipleColors, WaitingGradient, Segment }

    public class ProgressBarAdv : ProgressBar, ISupportInitialize
    {
        public ProgressBarStyles ProgressStyle { get; set; }
        public Color BackGradientEndColor { get; set; }
        public Color BackGradientStartColor { get; set; }
        public Color[] BackMultipleColors { get; set; }
        public bool BackSegments { get; set; }
        public Color BackTubeEndColor { get; set; }
        public Color BackTubeStartColor { get; set; }
        public Color BorderColor { get; set; }
        public bool CustomWaitingRender { get; set; }
        public Color FontColor { get; set; }
        public Image ForegroundImage { get; set; }
        public Color GradientEndColor { get; set; }
        public Color GradientStartColor { get; set; }
        public Color[] MultipleColors { get; set; }
        public int SegmentWidth { get; set; }
        public bool ThemesEnabled { get; set; }
        public Color TubeEndColor { get; set; }
        public Color TubeStartColor { get; set; }
        public int WaitingGradientWidth { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
