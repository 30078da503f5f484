using System;

namespace IxteVio.BLL
{
	/// <summary>
	/// How Utility.LogMessage reports a message; ErrorWithNotify also shows it to the user.
	/// </summary>
	public enum LogMessageSeverity
	{
		Debug,
		Info,
		ErrorLogOnly,
		ErrorWithNotify
	}
}
