// Stand-in for SRS_APO2011_ControllerLib_NET35, the DTS (SRS) APO 2011 controller library: the DTS APO hosted on the Intel audio DSP,
// its controls kept in memory.
using System.Collections.Generic;

namespace SRS_APO2011_ControllerLib_NET35
{
    /// <summary>
    /// The DTS APO where it runs on the Intel audio DSP; its controls are set by name.
    /// </summary>
    public interface IIntelDspApo
    {
        /// <summary>
        /// Sets the named control of the DSP's APO.
        /// </summary>
        void set_Property(string name, uint index, int value);
    }

    /// <summary>
    /// The DTS APO of the simulated Intel audio DSP: the value last set for each control, by name.
    /// </summary>
    public class IntelDspApoClass : IIntelDspApo
    {
        private static readonly Dictionary<string, int> _properties = new Dictionary<string, int>();

        public void set_Property(string name, uint index, int value)
        {
            lock (_properties)
            {
                _properties[name] = value;
            }
        }
    }
}
