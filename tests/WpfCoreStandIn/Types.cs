// Stand-in for WPF's PresentationCore, for the tests under Mono: the types of the fields of the
// classes that HP's Initialize names (its slider skin and its jack popup).
namespace System.Windows.Media
{
    public class ImageBrush
    {
    }
}

namespace System.Windows.Input
{
    public class RoutedUICommand
    {
    }

    public class InputGestureCollection
    {
    }
}
