/*
 * Mirrors a list of Handler objects into a GUI container, adding only items whose AudioClient
 * reports the feature as visible. AddChild creates each GUI item once and stores it at the same
 * index as its handler in two parallel lists. Whenever any client's feature availability changes,
 * the container is cleared and rebuilt from those lists in insertion order.
 */
using System.Windows.Controls;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using System.Collections.Generic;

namespace SmartAudio.Core.Handlers.Containers
{
    public class ContainmentController<T>
    {
        private IHandlerContainer<T> _handlerContainer;
        private List<T> _handlersList;
        private List<T> _activeHandlersList;
        private List<Handler> _handlerObjects;

        /**
         * \brief the key is to do nothing slow here, only cache stuff
         */
        public ContainmentController(IHandlerContainer<T> handlerContainer)
        {
            this._handlerContainer = handlerContainer;

            this._handlersList = new List<T>();
            this._handlerObjects = new List<Handler>();
            this._activeHandlersList = new List<T>();
        }

        public void AddChild(object value)
        {
            // Any value that is not a Handler is ignored, including null.
            Handler child = value as Handler;
            if (null == child) return;
            child.AudioClient.OnFeatureAvailabilityChanged += AudioClient_OnFeatureAvailabilityChanged;

            // The GUI item is created even for hidden features, so it can be shown later without
            // recreating it.
            T guiObject = _handlerContainer.CreateChildItem(child);

            _handlersList.Add(guiObject);
            // _handlersList and _handlerObjects grow together, so index i in one always pairs with
            // index i in the other.
            _handlerObjects.Add(child);

            if (child.AudioClient.IsFeatureVisible)
            {
                _handlerContainer.AddChildItem(guiObject);
                _activeHandlersList.Add(guiObject);
            }
        }

        private bool AudioClient_OnFeatureAvailabilityChanged(AudioClient audioClient)
        {
            // The container is rebuilt rather than patched. For example, with handlers A, B and C
            // where B is hidden, it shows A and C. Once B becomes visible, it shows A, B and C in
            // their original order.
            OnClearItems();
            int index = 0;
            foreach (Handler elem in _handlerObjects)
            {
                if (elem.AudioClient.IsFeatureVisible)
                {
                    OnAddItem(_handlersList[index]);
                }
                index++;
            }

            // The handler always reports true.
            return true;
        }

        public void OnClearItems()
        {
            _handlerContainer.Clear();
            _activeHandlersList.Clear();
        }

        public void OnAddItem(T guiObject)
        {
            _handlerContainer.AddChildItem(guiObject);
        }

        delegate void AddPageHandler(T page);
        delegate void ClearHandlers();
    }
}
