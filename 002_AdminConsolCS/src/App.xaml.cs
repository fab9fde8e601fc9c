using System.Windows;

namespace AdminConsolCS
{
    public partial class App : Application
    {
    }
}
