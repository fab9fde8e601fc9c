/*
 * Hosts a canvas with a named rotation for a spinner. The static constructor runs once before the
 * first WaitBar and lowers the default animation frame rate to 30.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AdminConsolCS.UserControls
{
    /// <summary>
    /// Interaction logic for WaitBar.xaml
    /// </summary>
    public partial class WaitBar : UserControl
    {
        public WaitBar()
        {
            InitializeComponent();
        }

        static WaitBar()
        {
            // Overriding on Timeline itself changes the default for every animation in the
            // application, not just this control's.
            Timeline.DesiredFrameRateProperty.OverrideMetadata(
                typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 30 });
        }
    }
}
