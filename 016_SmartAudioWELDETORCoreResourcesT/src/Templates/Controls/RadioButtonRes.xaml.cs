/*
 * Matches the foreground of radio-button text blocks to the Windows high-contrast setting and each
 * block's enabled state. A text block is registered the first time it raises Loaded. It is then
 * coloured by SetColor and recoloured on each IsEnabledChanged. Unloaded unhooks both handlers and
 * removes it from the shared list. When the mediator sends HIGH_CONTRAST,
 * HighContrastSettingChanged walks that list and recolours every entry.
 */
using SmartAudio.Core;
using SmartAudio.Core.Mediator;
using SmartAudio.WELDETOR.Core;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SmartAudio.WELDETOR.Core.Resources.Themes.Templates.Controls
{
	public partial class RadioButtonRes : System.Windows.ResourceDictionary
	{
		/// <summary>
		/// Text blocks already recoloured and subscribed to IsEnabledChanged; entries are added
		/// on Loaded and removed on Unloaded.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.Controls.TextBlock> _listTextBlock = new System.Collections.Generic.List<System.Windows.Controls.TextBlock>();

		public RadioButtonRes()
		{
			// The delegate discards the message argument and only triggers a recolour of the
			// tracked text blocks.
			SmartAudio.Core.Mediator.AudioMediator.Instance.Register(SmartAudio.Core.Mediator.Messages.HIGH_CONTRAST, (System.Action<object>)delegate
			{
				this.HighContrastSettingChanged();
			});
		}
		public void HighContrastSettingChanged()
		{
			try
			{
				// Errors during recolouring are caught and logged as Error rather than thrown back
				// through the mediator.
				System.Collections.Generic.List<System.Windows.Controls.TextBlock>.Enumerator enumerator = this._listTextBlock.GetEnumerator();
				while (enumerator.MoveNext())
				{
					System.Windows.Controls.TextBlock current = enumerator.Current;
					this.SetColor(current);
				}
			}
			catch (System.Exception ex)
			{
				SmartAudio.Core.SmartAudioLog.Log("SmartAudio.WELDETOR.Core.Resources.Themes.Templates.Controls.HighContrastSettingChanged()", SmartAudio.Core.Severity.Error, ex.Message);
			}
		}
		private void TextBlock_Loaded(System.Object sender, System.Windows.RoutedEventArgs e)
		{
			bool flag = false;
			if (sender != null)
			{
				System.Windows.Controls.TextBlock textBlock = sender as System.Windows.Controls.TextBlock;
				if (textBlock != null)
				{
					// Compares by reference so a text block raising Loaded again while still
					// listed is not hooked or stored twice.
					System.Collections.Generic.List<System.Windows.Controls.TextBlock>.Enumerator enumerator = this._listTextBlock.GetEnumerator();
					while (enumerator.MoveNext())
					{
						System.Windows.Controls.TextBlock current = enumerator.Current;
						if (textBlock == current)
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						textBlock.IsEnabledChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.SrcTextBlock_IsEnabledChanged);
						textBlock.Unloaded += new System.Windows.RoutedEventHandler(this.TextBlock_Unloaded);
						// Colouring immediately means the block shows the right brush even if no
						// later event fires.
						this.SetColor(textBlock);
						this._listTextBlock.Add(textBlock);
					}
				}
			}
		}
		private void TextBlock_Unloaded(System.Object sender, System.Windows.RoutedEventArgs e)
		{
			System.Windows.Controls.TextBlock textBlock = sender as System.Windows.Controls.TextBlock;
			if (textBlock != null)
			{
				// Removing with a fresh delegate for the same method and instance cancels the
				// subscription made in TextBlock_Loaded.
				textBlock.IsEnabledChanged -= new System.Windows.DependencyPropertyChangedEventHandler(this.SrcTextBlock_IsEnabledChanged);
				textBlock.Unloaded -= new System.Windows.RoutedEventHandler(this.TextBlock_Unloaded);
				this._listTextBlock.Remove(textBlock);
			}
		}
		private void SrcTextBlock_IsEnabledChanged(System.Object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (sender != null)
			{
				System.Windows.Controls.TextBlock textBlock = sender as System.Windows.Controls.TextBlock;
				// Senders that are not TextBlocks are skipped here, before SetColor is reached.
				if (textBlock != null)
				{
					this.SetColor(textBlock);
				}
			}
		}
		private void SetColor(System.Windows.Controls.TextBlock tb)
		{
			if (tb != null)
			{
				// Example: high contrast on and the block disabled gives
				// SystemColors.GrayTextBrush. With high contrast off, the block gets LightGray
				// whether enabled or not.
				if (System.Windows.SystemParameters.HighContrast)
				{
					if (tb.IsEnabled)
					{
						tb.Foreground = System.Windows.SystemColors.WindowTextBrush;
						return;
					}
					tb.Foreground = System.Windows.SystemColors.GrayTextBrush;
					return;
				}
				else
				{
					tb.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
				}
			}
		}
	}
}
