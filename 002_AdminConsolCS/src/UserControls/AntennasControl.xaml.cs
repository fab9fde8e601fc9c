/*
 * Builds a horizontal row of toggle buttons, one per antenna, when the control first loads. The
 * count comes from the Size dependency property, which is read as a string and parsed as an
 * integer, and each button is wrapped in its own DockPanel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace AdminConsolCS.UserControls
{
    /// <summary>
    /// Interaction logic for AntennasControl.xaml
    /// </summary>
    public partial class AntennasControl : UserControl
    {
        public static readonly DependencyProperty SizeProperty =
            DependencyProperty.Register("Size",
            typeof(object), typeof(AntennasControl),
            new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.AffectsParentMeasure |
            FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Boxed untyped value; the first load casts it to string, so it is expected to hold text
        /// such as "4".
        /// </summary>
        public object Size
        {
            get { return this.GetValue(SizeProperty); }
            set { this.SetValue(SizeProperty, value); }
        }

        public AntennasControl()
        {
            InitializeComponent();
            Loaded += AntennasControl_Loaded;
        }

        private void AntennasControl_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= AntennasControl_Loaded;

            // Size is read only once, on first load; changing it later does not rebuild the panel. A null
            // value, a non-numeric string, zero or a negative count adds no buttons.
            int antennasCount;
            if(int.TryParse((string)Size, out antennasCount))
            {
                if (antennasCount > 0)
                {
                    for (int i = 0; i < antennasCount; i++)
                    {
                        panel.Children.Add(CreateDockPanel("antenna" + i.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// The panel is named "antenna" followed by the zero-based index: with a count of 3, the
        /// panels are named "antenna0", "antenna1" and "antenna2".
        /// </summary>
        private static DockPanel CreateDockPanel(string name)
        {
            ToggleButton toggleButton = new ToggleButton()
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Center,
                Width = 30,
                Background = null
            };

            DockPanel dockPanel = new DockPanel { Name = name };
            dockPanel.Children.Add(toggleButton);

            return dockPanel;
        }

    }
}
