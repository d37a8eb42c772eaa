// Stand-in for CxHDAudioAPILib, the HD audio driver's COM type library: the filtered endpoint lists.
using System.Collections;
using System.Collections.Generic;

namespace CxHDAudioAPILib
{
    /// <summary>
    /// A list of endpoints (CxHDAudioEndPoint items) chosen by a filter.
    /// </summary>
    public interface ICxHDAudioEndPointEnumerator : IEnumerable
    {
        /// <summary>
        /// Number of endpoints in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Builds the list again from the current endpoints with the same filter.
        /// </summary>
        void Refresh();
    }

    /// <summary>
    /// The name the program uses for an endpoint list.
    /// </summary>
    public interface CxHDAudioEndPointEnumerator : ICxHDAudioEndPointEnumerator
    {
    }

    /// <summary>
    /// The class of an endpoint list: a snapshot of the factory's endpoints that match the filter, taken when it is
    /// created and again on Refresh.
    /// </summary>
    public class CxHDAudioEndPointEnumeratorClass : CxHDAudioEndPointEnumerator
    {
        private readonly CxHDAudioFactoryClass _factory;
        private readonly CxEnumerationFilterFlags _filterFlags;
        private readonly List<CxHDAudioEndPoint> _endPoints = new List<CxHDAudioEndPoint>();

        internal CxHDAudioEndPointEnumeratorClass(CxHDAudioFactoryClass factory, CxEnumerationFilterFlags filterFlags)
        {
            _factory = factory;
            _filterFlags = filterFlags;
            Refresh();
        }

        /// <summary>
        /// Number of endpoints in the list.
        /// </summary>
        public int Count
        {
            get { return _endPoints.Count; }
        }

        /// <summary>
        /// Builds the list again. Disabled endpoints are kept only with CX_FT_DISABLED_DEVICES, and unplugged ones are
        /// left out with cxEFF_ActiveOnly; the other flags select kinds of endpoint the simulated codec does not have.
        /// </summary>
        public void Refresh()
        {
            _endPoints.Clear();
            foreach (CxHDAudioEndPointClass endPoint in _factory.EndPoints)
            {
                if (!endPoint.IsEnabled && (_filterFlags & CxEnumerationFilterFlags.CX_FT_DISABLED_DEVICES) == 0)
                {
                    continue;
                }
                if (endPoint.IsUnplugged && (_filterFlags & CxEnumerationFilterFlags.cxEFF_ActiveOnly) != 0)
                {
                    continue;
                }
                _endPoints.Add(endPoint);
            }
        }

        /// <summary>
        /// Walks the endpoints of the list.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _endPoints.GetEnumerator();
        }
    }
}
