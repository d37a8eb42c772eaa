// Stand-in for SRS_APO2011_ControllerLib_NET35, the DTS (SRS) APO 2011 controller library: the APO's controls by name, kept in memory.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SRS_APO2011_ControllerLib_NET35
{
    /// <summary>
    /// The controls of the DTS APO, found by name.
    /// </summary>
    public interface ISRSAPOControlEnum2
    {
        /// <summary>
        /// The control of that name.
        /// </summary>
        ISRSAPOControl GetControlFromName(string name);
    }

    /// <summary>
    /// The controls of the simulated APO, which is installed on the simulated machine (creating the
    /// class fails as an unregistered COM class would once a test takes it away). There is one
    /// APO: a control comes into being the first time its name is asked for, at value 0 and with
    /// the -150 to 150 range of the DTS gain controls, and keeps its value from then on.
    /// </summary>
    public class SRSAPOControlEnum2Class : ISRSAPOControlEnum2
    {
        private const int GainMinValue = -150;
        private const int GainMaxValue = 150;

        private static readonly Dictionary<string, ISRSAPOControl> _controls = new Dictionary<string, ISRSAPOControl>();

        /// <summary>
        /// Whether the DTS APO is installed on the machine.
        /// </summary>
        public static bool IsInstalled = true;

        public SRSAPOControlEnum2Class()
        {
            if (!IsInstalled)
            {
                throw new COMException("Class not registered", unchecked((int)0x80040154));
            }
        }

        public ISRSAPOControl GetControlFromName(string name)
        {
            lock (_controls)
            {
                ISRSAPOControl control;
                if (!_controls.TryGetValue(name, out control))
                {
                    control = new SRSAPOControl(GainMinValue, GainMaxValue);
                    _controls.Add(name, control);
                }
                return control;
            }
        }
    }
}
