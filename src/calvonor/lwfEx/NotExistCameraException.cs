using System;

namespace calvonor.lwfEx
{
	/// <summary>
	/// Thrown by loadLWF when no camera was given and none was assigned beforehand.
	/// </summary>
	public class NotExistCameraException : Exception {
		public NotExistCameraException()
		{
		}
	}
}
