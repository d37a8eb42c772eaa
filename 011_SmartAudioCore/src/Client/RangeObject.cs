using System;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Describes a numeric range with a step size. The defaults are 0 to 100 with a step of 1, so
    /// the default range allows 101 distinct steps.
    /// </summary>
    public class RangeObject : AudioClient
    {
        /// <summary>
        /// Minimum value of the Range
        /// </summary>
        private double _minimum = 0.0f;
         
        /// <summary>
        /// Maximum value of the Range
        /// </summary>
        private double _maximum = 100.0f;

        /// <summary>
        /// The value by
        /// which the current value is jumped while pressing increment/decrement
        /// </summary>
        public double _stepValue = 1.0f; 

        /// <summary>
        /// Constructor for RangeObject
        /// </summary>
        public RangeObject(string uniqudID, CxHDAudioAPILib.CxHDAudioFactory audioFactory):base(uniqudID, audioFactory)
        {
           
        }

        /// <summary>
        /// The maximum is not checked against the minimum, so a caller can set a range that is
        /// inverted.
        /// </summary>
        public virtual double Maximum
        {
            get 
            { 
                return _maximum;
            }
            set
            {
                this._maximum = value;
            }
        }
        public virtual double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                this._minimum = value;
            }
        }
        /// <summary>
        /// The current value is not clamped to Minimum or Maximum.
        /// </summary>
        public virtual double CurrentValue
        {
            get; set;
        }
        public virtual double StepSize
        {
            get { return this._stepValue; }
            set { this._stepValue = value; }
        }
        
    }
}
