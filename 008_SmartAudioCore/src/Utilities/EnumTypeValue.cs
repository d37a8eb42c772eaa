/*
 * Wraps a value of an enum type T together with a separate numeric value of type T2 and an
 * optional XML element name. It also builds display lists of T's members through reflection. Both
 * list builders walk T's public members and keep only fields other than the enum's instance
 * backing field value__. For each field they take its UIDescription text when present, or its name
 * otherwise. FromString parses a member name back into Value.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

namespace SmartAudio.Core.Utilities
{
    [Serializable]
    public class EnumTypeValue<T, T2>
    {
        private T _value;
        private T2 _numericValue;
        private string _xmlelementName;

        public EnumTypeValue() { }

        public EnumTypeValue(string name)
        {
            _xmlelementName = name;
        }

        /// <summary>
        /// Set only by the string constructor, and null when the parameterless constructor is used.
        /// </summary>
        public string XMLElement
        {
            get
            {
                return _xmlelementName;
            }
        }

        // Static method to add the fields of the Enum to the list
        public static void AddFieldsToList(IList list, byte fieldType)
        {
            // An enum type's public members include inherited methods as well as its constants,
            // which is why the field filter below is needed.
            MemberInfo[] members = typeof(T).GetMembers();

            for (int i = 0; i < members.GetLength(0); i++)
            {
                if (members[i].MemberType == MemberTypes.Field && members[i].Name != "value__")
                {
                    UIDescription[] uiConfigs = (UIDescription[])members[i].GetCustomAttributes(typeof(UIDescription), false);

                    // if the field has a UIDescription attribute then add the text of the attribute
                    // else add the name of the field
                    if (uiConfigs != null && uiConfigs.GetLength(0) > 0)
                    {
                        // Only the first UIDescription is used. For example, a member Low marked
                        // with the description "Low level" adds "Low level", while an unmarked
                        // member High adds "High".
                        list.Add(uiConfigs[0].FieldDescription);
                    }
                    else
                    {
                        list.Add(members[i].Name);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh list on each read by the same rules as AddFieldsToList, so callers can
        /// change it without affecting later reads.
        /// </summary>
        public static List<String> DescriptionsList
        {
            get
            {
                List<String> stringlist = new List<String>();
                MemberInfo[] members = typeof(T).GetMembers();

                for (int i = 0; i < members.GetLength(0); i++)
                {
                    if (members[i].MemberType == MemberTypes.Field && members[i].Name != "value__")
                    {
                        UIDescription[] uiConfigs = (UIDescription[])members[i].GetCustomAttributes(typeof(UIDescription), false);

                        // if the field has a UIDescription attribute then add the text of the attribute
                        // else add the name of the field
                        if (uiConfigs != null && uiConfigs.GetLength(0) > 0)
                        {
                            stringlist.Add(uiConfigs[0].FieldDescription);
                        }
                        else
                        {
                            stringlist.Add(members[i].Name);
                        }
                    }
                }
                return (stringlist);
            }
        }

        // Copy the value
        public T Value
        {
            set
            {
                try
                {
                    _value = value;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("EnumTypeValue<T,T2>::Value thrown exception " + e.Message);
                }

                
            }
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Stored independently of Value, so setting either one does not update the other.
        /// </summary>
        public T2 NumericValue
        {
            set
            {
                _numericValue = value;
            }
            get
            {
                return _numericValue;
            }
        }

        public T FromString(String value)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
            // not a member of T, which leaves _value unchanged. It also accepts numeric strings.
            T temp = (T)Enum.Parse(typeof(T), value);
            _value = temp;
            return _value;
        }
       
    }
}
