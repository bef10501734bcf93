/*
 * A string-id event channel: DispatchImmediate calls the current subscribers at once, and with
 * none it does nothing.
 */
using System;

namespace Assets._GetOverIt.Content._Programmers.Scripts.Utils
{
	public static class GEvents
	{
		public static class MainMenu
		{
			public static readonly Event ButtonPressed = new Event();
		}

		public class Event
		{
			public event Action<string> dispatched;

			public void DispatchImmediate(string id) => dispatched?.Invoke(id);
		}
	}
}
