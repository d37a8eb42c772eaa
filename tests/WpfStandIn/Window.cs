// Stand-in for WPF's PresentationFramework, for the tests under Mono: the types the program's signatures name.
namespace System.Windows
{
    public class Window
    {
    }

    public class Style
    {
    }
}

namespace System.Windows.Controls
{
    public class UserControl
    {
    }
}
