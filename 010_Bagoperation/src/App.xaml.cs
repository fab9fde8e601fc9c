using System.Windows;

namespace Bagoperation
{
    public partial class App : Application
    {
    }
}
