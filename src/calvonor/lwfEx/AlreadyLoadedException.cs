using System;

namespace calvonor.lwfEx
{
	/// <summary>
	/// Thrown by loadLWF when the object already holds a loaded LWF; the message is its lwfName.
	/// </summary>
	public class AlreadyLoadedException : Exception {
		public AlreadyLoadedException(string lwfName) : base(lwfName)
		{
		}
	}
}
