// Stand-in for WPF's PresentationCore, for the tests under Mono: a list of doubles, as the output slider's ticks.
using System.Collections.ObjectModel;

namespace System.Windows.Media
{
    public class DoubleCollection : Collection<double>
    {
    }
}
