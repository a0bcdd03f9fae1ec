// Stand-in for the FirstFloor.ModernUI library, which no package registry reachable here serves:
// ModernWindow is a plain Window, under the XAML namespace the program's MainWindow uses.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Windows.Controls")]

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernWindow : Window
    {
    }
}
