using System;

namespace Assets.Scripts.Shared.Statistics
{
	public static class ActionExtensions
	{
		/// <summary>
		/// Invokes the action; an action without subscribers (null) does nothing.
		/// </summary>
		public static void CallAction(this Action action)
		{
			if (action != null)
			{
				action();
			}
		}
	}
}
