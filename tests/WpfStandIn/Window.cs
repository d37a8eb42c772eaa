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

    // The named elements of the listening page's enhancement handler, whose type the enhancement sliders name.
    public class Grid
    {
    }

    public class StackPanel
    {
    }

    public class CheckBox
    {
    }

    public class RadioButton
    {
    }

    public class ComboBox
    {
    }

    public class TextBlock
    {
    }

    public class Image
    {
    }
}
