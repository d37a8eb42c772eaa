/*
 * Records the most recent tick count passed in for each event key, and answers lookups with that
 * tick, or -1 when the key was never added.
 */
namespace SmartAudio.Core.Client
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Windows;
    using global::System.Windows.Controls;
    using global::System.Windows.Data;
    using global::System.Windows.Documents;
    using global::System.Windows.Media;
    using global::System.Windows.Media.Imaging;
    using global::System.Windows.Navigation;

    using global::SmartAudio.Core;
    using Localization;
    using Interfaces;
    using global::SmartAudio.Core.WinSDKHelpers;
    using Microsoft.Win32;
    
	public class EventCounter<T>
	{
		Dictionary<T, Int64> _eventCounter;
		String _context;
		public EventCounter(String cntxt)
		{
			_eventCounter = new Dictionary<T, Int64>();
			_context = cntxt;
		}

		public void Add(T eventT, Int64 tickCount)
		{
			// A repeated key overwrites the stored tick, so only the latest tick per key is kept.
			if (_eventCounter.ContainsKey(eventT))
			{
				_eventCounter[eventT] = tickCount;
				return;
			}

			_eventCounter.Add(eventT, tickCount);
		}

		public Int64 GetTick(T eventT)
		{
			if (_eventCounter.ContainsKey(eventT))
				return _eventCounter[eventT];

			return -1;
		}
	}
}
