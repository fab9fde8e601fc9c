/*
 * Constructs a user control whose markup is an empty grid, adding no handlers or state.
 */
using System.Windows.Controls;

namespace AdminConsolCS.UserControls
{
    /// <summary>
    /// Interaction logic for SensorEventButton.xaml
    /// </summary>
    public partial class SensorEventButton : UserControl
    {
        public SensorEventButton()
        {
            InitializeComponent();
        }
    }
}
