/*
 * Keeps the text colour of check-box text blocks in step with the Windows high-contrast setting
 * and each block's enabled state. TextBlock_Loaded records each text block once, hooks its
 * IsEnabledChanged and Unloaded events and colours it through SetColor. TextBlock_Unloaded removes
 * those hooks and drops the block from the list. A HIGH_CONTRAST mediator message recolours every
 * listed block.
 */
using SmartAudio.Core;
using SmartAudio.Core.Mediator;
using SmartAudio.WELDETOR.Core;
using System;
using System.Collections.Generic;

namespace SmartAudio.WELDETOR.Core.Resources.Themes.Templates.Controls
{
	public partial class CheckboxRes : System.Windows.ResourceDictionary
	{
		/// <summary>
		/// Text blocks already recoloured and subscribed to IsEnabledChanged; each is added when
		/// loaded and removed again when unloaded.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.Controls.TextBlock> _listTextBlock = new System.Collections.Generic.List<System.Windows.Controls.TextBlock>();

		public CheckboxRes()
		{
			// The message payload is ignored; every HIGH_CONTRAST notification simply recolours
			// all tracked text blocks.
			SmartAudio.Core.Mediator.AudioMediator.Instance.Register(SmartAudio.Core.Mediator.Messages.HIGH_CONTRAST, (System.Action<object>)delegate
			{
				this.HighContrastSettingChanged();
			});
		}
		public void HighContrastSettingChanged()
		{
			try
			{
				// Any exception while recolouring is logged with Error severity instead of
				// reaching the mediator caller.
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
			System.Windows.Controls.TextBlock textBlock = null;
			bool flag = false;
			if (sender != null)
			{
				textBlock = (sender as System.Windows.Controls.TextBlock);
				if (textBlock != null)
				{
					// Reference-equality search, so a block already in the list is neither
					// subscribed nor added a second time.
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
						// Coloured on first load so the text is correct before any enabled change
						// or high-contrast message arrives.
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
				// A new delegate over the same method and instance matches the one added on load,
				// so this removes that subscription.
				textBlock.IsEnabledChanged -= new System.Windows.DependencyPropertyChangedEventHandler(this.SrcTextBlock_IsEnabledChanged);
				textBlock.Unloaded -= new System.Windows.RoutedEventHandler(this.TextBlock_Unloaded);
				this._listTextBlock.Remove(textBlock);
			}
		}
		private void SrcTextBlock_IsEnabledChanged(System.Object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (sender != null)
			{
				System.Windows.Controls.TextBlock tb = sender as System.Windows.Controls.TextBlock;
				// A sender that is not a TextBlock yields null, which SetColor ignores.
				this.SetColor(tb);
			}
		}
		private void SetColor(System.Windows.Controls.TextBlock tb)
		{
			if (tb != null)
			{
				// In high contrast, enabled text gets the system window-text brush and disabled
				// text the gray-text brush. Otherwise a new LightGray brush is set whatever
				// IsEnabled is.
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
