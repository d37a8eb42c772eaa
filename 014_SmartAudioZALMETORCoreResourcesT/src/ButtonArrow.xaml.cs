/*
 * Sets a loaded label's font size to the value FontSizeHelper returns for its text, font settings
 * and an ancestor control's size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SmartAudio.Core.Handlers;

namespace SmartAudio.ZALMETOR.Core.Resources.Themes.Templates.Controls
{
	public partial class ButtonArrowRes : ResourceDictionary
	{
		private TextBlock _tb;

		private void TextBlock_Loaded(object sender, RoutedEventArgs e)
		{
			_tb = sender as TextBlock;
			// Empty text keeps its template font size.
			if ((_tb != null) && (_tb.Text != string.Empty))
			{
				// Climbs four visual-tree levels from the event source to the control whose size
				// bounds the text.
				DependencyObject parent = VisualTreeHelper.GetParent((DependencyObject)e.OriginalSource);
				parent = VisualTreeHelper.GetParent(parent);
				parent = VisualTreeHelper.GetParent(parent);
				parent = VisualTreeHelper.GetParent(parent);

				// Two pixels come off each side, so a 100x30 control gives w=98, h=28; with no
				// ancestor both are 0.
				int w = (parent != null) ? (int)(parent as Control).ActualWidth - 2 : 0;
				int h = (parent != null) ? (int)(parent as Control).ActualHeight - 2 : 0;
				FontSizeHelper fh = new FontSizeHelper(_tb.Text, Convert.ToInt32(_tb.FontSize), h, w, _tb.FontFamily, _tb.FontStyle, _tb.FontWeight, _tb.FontStretch);
				_tb.FontSize = (double)fh._return;
			}
		}
	}
}
