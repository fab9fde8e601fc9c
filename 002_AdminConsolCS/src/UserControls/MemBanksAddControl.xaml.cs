/*
 * Builds a user control from markup that contains just an empty grid; nothing else runs here.
 */
using System.Windows.Controls;

namespace AdminConsolCS.UserControls
{
    /// <summary>
    /// Interaction logic for MemBanksAddControl.xaml
    /// </summary>
    public partial class MemBanksAddControl : UserControl
    {
        public MemBanksAddControl()
        {
            InitializeComponent();
        }
    }
}
