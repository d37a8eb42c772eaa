/*
 * Shows a heading: Connect casts the connected object to a HeaderClient and copies its HeaderText
 * into _headerText once. If the object is not a HeaderClient, reading the text throws, the error
 * is logged, and Connect still returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Torritix.Client;

namespace SmartAudio.Torritix.Handlers
{
    /// <summary>
    /// Interaction logic for HeadingHandler.xaml
    /// </summary>
    public partial class HeadingHandler : Handler
    {
        HeaderClient _headerClient;
        public HeadingHandler()
            : base("Header Handler")
        {
            InitializeComponent();
        }

        #region Public Methods

        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);
                _headerClient = objectToConnect as HeaderClient;
                _headerText.Text = _headerClient.HeaderText;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("HeadingHandler::Connect()", Severity.Error, "Initialization failed", ex);
            }

            return true;
        }

        #endregion Public Methods

    }
}
