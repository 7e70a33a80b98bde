using System.Windows;

namespace JCam2
{
    public partial class App : Application
    {
    }
}
