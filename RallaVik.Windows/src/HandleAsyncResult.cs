/*
 * Delegate type for callbacks taking an async result and exception.
 */
using System;
using RallaVik.Common;

namespace RallaVik.Windows
{
	public delegate void HandleAsyncResult(IAsyncResult result, Exception ex);
}
