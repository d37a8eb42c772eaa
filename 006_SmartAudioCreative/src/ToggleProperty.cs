/*
 * Holds a single boolean behind IToggleProperty, set first by the constructor and then read or
 * changed through IsFlagSet, for example by a message box.
 */
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Creative
{
    public class ToggleProperty : IToggleProperty
    {
        private bool _flag;

        public ToggleProperty( bool initialValue )
        {
            _flag = initialValue;
        }

        public bool IsFlagSet
        {
            get
            {
                return _flag;
            }
            set
            {
                _flag = value;
            }
        }
    }
}
