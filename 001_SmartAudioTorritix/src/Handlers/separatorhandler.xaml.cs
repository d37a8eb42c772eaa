/*
 * Shows a separator whose appearance comes from data binding: Connect makes the connected object
 * this control's DataContext. An error from base.Connect is logged and leaves DataContext unset,
 * and Connect returns true either way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Torritix.Handlers
{
    /// <summary>
    /// Interaction logic for SeparatorHandler.xaml
    /// </summary>
    public partial class SeparatorHandler : Handler
    {
        public SeparatorHandler()
            : base("Separator")
        {
            InitializeComponent();
        }

        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);
                DataContext = objectToConnect;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SeparatorHandler::Connect()", Severity.Error, "Initialization failed", ex);
            }
            return true;
        }



    }

}
