using System.Windows.Controls;

namespace Core.UI.Common
{
    /// <summary>
    /// Base of the project's templated input controls; their look comes from Themes/Generic.xaml.
    /// </summary>
    public class ComponentBase : Control
    {
    }
}
