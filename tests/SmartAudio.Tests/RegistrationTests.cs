/*
 * Checks that every type name the program assembly registers, through its five kinds of
 * Register...Attribute, names a class the assembly declares. Declares counts a class as found when
 * only one of its dependencies fails to load. A control check with an invented name confirms that
 * Declares can still answer false.
 */
using System;
using System.Linq;
using System.Reflection;
using SmartAudio.Core;
using Xunit;

namespace SmartAudio.Tests
{
    public class RegistrationTests
    {
        /// <summary>
        /// The name the program finds a registered class by must be a class of the program; a
        /// class that needs WPF to load still counts as found.
        /// </summary>
        private static bool Declares(Assembly assembly, string typeName)
        {
            try
            {
                // With throwOnError set to true, a missing type throws instead of returning null,
                // so the catches below decide the answer.
                return assembly.GetType(typeName, true) != null;
            }
            catch (TypeLoadException ex)
            {
                // A TypeLoadException that names a different type means the class itself was found
                // but something it refers to failed to load. One that names the class itself means
                // the class is absent.
                return ex.TypeName != typeName;
            }
            catch (System.IO.FileNotFoundException)
            {
                // A missing dependency file, such as an assembly the class needs in order to load,
                // still counts as found.
                return true;
            }
        }

        [Fact]
        public void EveryRegisteredClassStandsInTheProgram()
        {
            Assembly program = typeof(ClientManager).Assembly;
            string[] names = program.GetCustomAttributes(typeof(RegisterHandlerAttribute), false).Cast<RegisterHandlerAttribute>().Select(a => a.TypeName)
                .Concat(program.GetCustomAttributes(typeof(RegisterClientModuleAttribute), false).Cast<RegisterClientModuleAttribute>().Select(a => a.TypeName))
                .Concat(program.GetCustomAttributes(typeof(RegisterLocalizableStringTableAttribute), false).Cast<RegisterLocalizableStringTableAttribute>().Select(a => a.TypeName))
                .Concat(program.GetCustomAttributes(typeof(RegisterApplicationClientAttribute), false).Cast<RegisterApplicationClientAttribute>().Select(a => a.TypeName))
                .Concat(program.GetCustomAttributes(typeof(RegisterFeatureFactoryAttribute), false).Cast<RegisterFeatureFactoryAttribute>().Select(a => a.TypeName))
                .ToArray();

            Assert.NotEmpty(names);
            // Guards against Declares answering true for every name, which would let the check
            // below pass without testing anything.
            Assert.False(Declares(program, "SmartAudio.Core.NoSuchHandler"));
            // Collecting every failing name, rather than asserting each one in turn, lets a
            // failure show all the missing names at once.
            Assert.Empty(names.Where(name => !Declares(program, name)));
        }
    }
}
