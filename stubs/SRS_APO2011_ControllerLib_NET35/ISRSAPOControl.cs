// Stand-in for SRS_APO2011_ControllerLib_NET35, the DTS (SRS) APO 2011 controller library: one named control of the APO, its value kept in memory.
namespace SRS_APO2011_ControllerLib_NET35
{
    /// <summary>
    /// One named control of the DTS APO, such as an equalizer band gain.
    /// </summary>
    public interface ISRSAPOControl
    {
        /// <summary>
        /// The control's current value.
        /// </summary>
        int Value { get; set; }

        /// <summary>
        /// The lowest value the control takes.
        /// </summary>
        int MinValue { get; }

        /// <summary>
        /// The highest value the control takes.
        /// </summary>
        int MaxValue { get; }
    }

    /// <summary>
    /// A control of the simulated APO: the value is what was last set, 0 at first.
    /// </summary>
    public class SRSAPOControl : ISRSAPOControl
    {
        private int _value;
        private readonly int _minValue;
        private readonly int _maxValue;

        public SRSAPOControl(int minValue, int maxValue)
        {
            _minValue = minValue;
            _maxValue = maxValue;
        }

        public int Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public int MinValue
        {
            get { return _minValue; }
        }

        public int MaxValue
        {
            get { return _maxValue; }
        }
    }
}
