// Stand-in for WPF's PresentationCore, for the tests under Mono: the types the program's fields name.
namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}
