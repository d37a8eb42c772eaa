namespace SmartAudio.Core
{
    /// <summary>
    /// A named configuration value of one of the SettingsTypes; IntSetting, StringSetting and
    /// BoolSetting hold the typed value.
    /// </summary>
    public abstract class Setting
    {
        public string name;
        public SettingsTypes type;

        protected Setting(string name, SettingsTypes type)
        {
            this.name = name;
            this.type = type;
        }

        public abstract object Value
        {
            get;
            set;
        }

        /// <summary>
        /// The value as text, for the log.
        /// </summary>
        public string AsString()
        {
            object value = Value;
            return value == null ? string.Empty : value.ToString();
        }
    }
}
