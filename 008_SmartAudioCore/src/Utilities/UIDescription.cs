using System;
using System.Reflection;

namespace SmartAudio.Core.Utilities
{
    /// <summary>
    /// The text an enum value shows in the user interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class UIDescription : Attribute
    {
        public UIDescription(string fieldDescription)
        {
            FieldDescription = fieldDescription;
        }

        public string FieldDescription { get; private set; }
    }

    /// <summary>
    /// Maps the text shown for an enum value back to the value: the field whose UIDescription, or
    /// failing that whose name, is the text.
    /// </summary>
    public static class EnumToUIMapper<T>
    {
        public static T FromUIDescription(string description)
        {
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                UIDescription[] uiConfigs = (UIDescription[])field.GetCustomAttributes(typeof(UIDescription), false);
                string text = uiConfigs.Length > 0 ? uiConfigs[0].FieldDescription : field.Name;
                if (text == description)
                {
                    return (T)field.GetValue(null);
                }
            }

            throw new ArgumentException("No value of " + typeof(T).Name + " is shown as " + description);
        }
    }
}
