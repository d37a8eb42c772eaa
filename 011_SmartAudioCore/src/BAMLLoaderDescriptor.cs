using System;
using System.Reflection;

namespace SmartAudio.Core
{
    //!The BAMLLoaderDescriptor class
    public class BAMLLoaderDescriptor
    {
        private Guid _uniqueID;
        private RegisterBAMLLoader _bamlLoader;
        private Assembly _assembly;

        //!Constructor initializes the below objects
        public BAMLLoaderDescriptor(RegisterBAMLLoader registeredLoader, Assembly assembly)
        {
            // The ID is taken once, at construction.
            _uniqueID = registeredLoader.TypeGUID;
            _bamlLoader = registeredLoader;
            _assembly = assembly;
        }

        //!UniqueID - returns the unqieID of the bamlloader        
        public Guid UniqueID
        {
            get { return _uniqueID; }
        }

        //!AssemblyName - Gets the assemblyName        
        public string AssemblyName
        {
            // Read from the assembly on every call.
            get { return _assembly.FullName; }
        }

        //!RegistrationInfo - returns the registartion information object        
        public RegisterBAMLLoader RegistrationInfo
        {
            get { return _bamlLoader; }
        }

        //!Method fo creating a new BAMLLoader        
        public IBamlLoader CreaterLoader()
        {
            // A new loader on each call. Null when the type is not found or is not an IBamlLoader.
            return _assembly.CreateInstance(_bamlLoader.TypeName) as IBamlLoader;
        }
    }
}
