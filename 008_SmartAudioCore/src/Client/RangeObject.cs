/*
 * Gives an audio client a numeric range with minimum, maximum, step size and current value. The
 * range defaults to 0 through 100 in steps of 1, and all four members are virtual so subclasses
 * can override them.
 */
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    public class RangeObject: AudioClient
    {
        #region Declarations
        private double _minimum = 0;
        private double _maximum = 100;
        public double _stepValue = 1;
        #endregion

        public RangeObject (string uniqudID,  CxHDAudioFactory audioFactory) : base(uniqudID, audioFactory)
        {}

        #region Properties
        public virtual double Maximum
        {
            get { return _maximum; }
            set { _maximum = value; }
        }
        public virtual double Minimum
        {
            get { return _minimum; }
            set { _minimum = value; }
        }
        /// <summary>
        /// Has no backing field of its own and starts at 0. Nothing here clamps it to Minimum or
        /// Maximum.
        /// </summary>
        public virtual double CurrentValue { get; set; }

        public virtual double StepSize
        {
            get { return _stepValue; }
            set { _stepValue = value; }
        }
        #endregion
    }
}
