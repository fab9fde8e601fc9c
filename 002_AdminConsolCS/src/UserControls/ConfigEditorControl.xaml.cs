/*
 * Loads a user control whose markup holds only an empty grid, so construction is its only
 * behavior.
 */
using System.Windows.Controls;

namespace AdminConsolCS.UserControls
{
    /// <summary>
    /// Interaction logic for ConfigEditorControl.xaml
    /// </summary>
    public partial class ConfigEditorControl : UserControl
    {
        public ConfigEditorControl()
        {
            InitializeComponent();
        }
    }
}
