/*
 * Debug log call that is compiled away unless RENVITRA_DEBUG is defined.
 */
using System.Diagnostics;
using UnityEngine;

namespace Cute
{
	public class RemoteLogger
	{
		[Conditional("RENVITRA_DEBUG")]
		public static void Info(string msg)
		{
		}
	}
}
