// Stand-in for WPF's PresentationFramework, for the tests under Mono: the types the program's signatures name.
namespace System.Windows
{
    public class Window
    {
    }

    public class Style
    {
    }

    // HP's slider skin, which its Initialize loads.
    public class ResourceDictionary
    {
        public Uri Source { get; set; }

        public object this[object key]
        {
            get { return null; }
        }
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

namespace System.Windows
{
    public delegate void ExitEventHandler(object sender, ExitEventArgs e);

    public class ExitEventArgs : EventArgs
    {
    }

    /// <summary>
    /// No application runs under the tests: Current is null.
    /// </summary>
    public class Application
    {
        public static Application Current
        {
            get { return null; }
        }

        public event ExitEventHandler Exit;
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
    }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}

namespace System.Windows.Controls
{
    // The named elements of HP's jack popup.
    public class Button
    {
    }

    public class TextBox
    {
    }
}
