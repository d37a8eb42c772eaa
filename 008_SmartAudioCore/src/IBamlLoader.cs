using System.IO;

namespace SmartAudio.Core
{
    /// <summary>
    /// Interface to load BAML files
    /// </summary>
    public interface IBamlLoader
    {
        /// <summary>
        /// Loads BAML file and returns the loaded root object
        /// </summary>
        /// <typeparam name="TRoot"></typeparam>
        /// <param name="stream">BAML stream</param>
        /// <returns></returns>
        TRoot LoadBaml<TRoot>(Stream stream);
    }
}
