/*
 * Holds an enum value of type T with an associated numeric value of type T2 and an optional XML
 * element name. The static DescriptionsList and AddFieldsToList reflect over T's public fields to
 * produce one display string per enum constant. Each string is the constant's UIDescription text
 * when present, else its name. FromString goes the other way only by constant name, through
 * Enum.Parse, so T must be an enum type.
 */
namespace SmartAudio.Core.Utilities
{
    #region Using directives.
        using System;
        using System.Collections;
        using System.Collections.Generic;
        using System.Reflection;
    #endregion

    /// <summary>
    /// Enum + Type to Value
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="T2"></typeparam>
    [Serializable]
    public class EnumTypeValue<T, T2>
    {
        /// <summary>
        /// Leaves the XML element name null; only the name-taking constructor sets it.
        /// </summary>
        public EnumTypeValue() { }

        /// <summary>
        /// Ctor with the xml element name
        /// </summary>
        /// <param name="name"></param>
        public EnumTypeValue(string name)
        {
            _xmlelementName = name;
        }

        /// <summary>
        /// Get the xml elment name
        /// </summary>
        public string XMLElement
        {
            get
            {
                return _xmlelementName;
            }
        }

        /// <summary>
        /// Fills a caller-supplied list with the same strings as DescriptionsList, in the same
        /// order, as boxed objects.
        /// </summary>
        public static void AddFieldsToList(IList list, byte fieldType)
        {
            MemberInfo[] members = typeof(T).GetMembers();

            for (int index = 0; index < members.GetLength(0); index++)
            {
                // GetMembers also returns methods and properties, so only fields are kept, and an
                // enum's value__ instance field holds the underlying number rather than a
                // constant. For an enum with constants A and B, where B carries a UIDescription
                // whose FieldDescription is "Left", the result is "A", "Left".
                if (members[index].MemberType == MemberTypes.Field && members[index].Name != "value__")
                {
                    // Only the first UIDescription on a field is used; inherited attributes are
                    // not searched.
                    UIDescription[] desc = (UIDescription[])members[index].GetCustomAttributes(typeof(UIDescription), false);
                    if (desc != null && desc.GetLength(0) > 0)
                    {
                        list.Add((object)desc[0].FieldDescription);
                    }
                    else
                    {
                        list.Add((object)members[index].Name);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new list on every read; EnumItemSelector reads it to fill its items.
        /// </summary>
        public static List<string> DescriptionsList
        {
            get
            {
                List<string> list = new List<string>();

                MemberInfo[] members = typeof(T).GetMembers();

                for (int index = 0; index < members.GetLength(0); index++)
                {
                    if (members[index].MemberType == MemberTypes.Field && members[index].Name != "value__")
                    {
                        UIDescription[] desc = (UIDescription[])members[index].GetCustomAttributes(typeof(UIDescription), false);
                        if (desc != null && desc.GetLength(0) > 0)
                        {
                            list.Add(desc[0].FieldDescription);
                        }
                        else
                        {
                            list.Add(members[index].Name);
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Get / Set Value
        /// </summary>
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
                    Console.WriteLine("EnumTypeValue<T,T2>::Value thrown exception " + e.Message);
                }
            }
            get
            {
                return _value;
            }
        }
        /// <summary>
        /// Get / Set Number value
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

        public T FromString(string value)
        {
            // Matches constant names or numeric text, not UI descriptions; an unknown name throws
            // ArgumentException and leaves _value unchanged.
            T tValue = (T)Enum.Parse(typeof(T), value);

            _value = tValue;

            return _value;
        }
        #region private Members.
            private T _value;
            private T2 _numericValue;
            private string _xmlelementName;
        #endregion
    }
}
