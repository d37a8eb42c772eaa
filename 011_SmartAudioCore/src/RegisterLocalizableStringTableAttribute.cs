/*
 * An assembly-level attribute, allowed several times per assembly, that holds a type name and a
 * unique ID exactly as given and exposes both read-only.
 */
using System;

namespace SmartAudio.Core
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=true)]
    public class RegisterLocalizableStringTableAttribute : Attribute
    {
        public RegisterLocalizableStringTableAttribute(string typeName, string uniqueID)
        {
            this._typeName = typeName;
            this._uniqueID = uniqueID;
        }

        public string TypeName { get { return _typeName; } }
        public string UniqueID { get { return _uniqueID; } }

        private string _typeName;
        private string _uniqueID;
    }
}
