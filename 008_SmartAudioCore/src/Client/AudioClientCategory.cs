using System.Linq;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// This class acts as a virtual parent, responsible for
    /// collecting all the client objects under its command
    /// </summary>
    public class AudioClientCategory : ClientModule
    {

        #region Constructor

        /// <summary>
        /// Passes the ID and factory through unchanged. The ID becomes the dictionary key when this
        /// category is registered with AudioFeatureCategoryEnumerator.
        /// </summary>
        public AudioClientCategory(string uniqueID, CxHDAudioFactory audioFactory)
            : base(uniqueID, audioFactory)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Subcategory for Toplevel Category
        /// e.g. Main is top level for mic, speakers etc
        /// </summary>
        public AudioClientCategory SubCategory { get; set; }

        /// <summary>
        /// indication that this is the root item (first item when the tree is created)
        /// </summary>
        public bool IsRootItem { get; set; }

        /// <summary>
        /// Stores the Tab depth of the Clients from root
        /// </summary>
        public int Level { get; set; }

        #endregion

    }
}
