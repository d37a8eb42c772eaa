/*
 * Shows a placeholder page: once connected to a BlankClient, it displays that client's header text
 * followed by an under-construction notice.
 */
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Torritix.Client;
namespace SmartAudio.Torritix.Handlers
{
    /// <summary>
    /// Dummy Handler
    /// </summary>
    public partial class BlankHandler : Handler
    {
        private BlankClient _replaceMeWithYourBusinessClassObject;

        public BlankHandler() : base("Dummy Handler")
        {
            InitializeComponent();
        }

        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);
            _replaceMeWithYourBusinessClassObject = objectToConnect as BlankClient;
            // base.Connect always runs first; any object that is not a BlankClient makes Connect
            // return false and leaves the text unchanged.
            if (_replaceMeWithYourBusinessClassObject == null) return false;

            _text.Text = _replaceMeWithYourBusinessClassObject.HeaderText + " page is under construction";
            return true;
        }
    }
}
