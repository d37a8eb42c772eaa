/*
 * Declares the callback signatures the factory uses to queue handling of registry changes onto the
 * dispatcher.
 */
using System;

namespace SmartAudio.Creative
{
    internal delegate void ExclusiveKeyChange( EventArgs e );

    internal delegate void TechnologyKeyChange( int newValue, int oldValue );
}
