/*
 * Declares the iOS push backend, adding nothing beyond LocalPushBase.
 */
using UnityEngine;

namespace QUADABEX
{
	public class LocalPushForiOS : LocalPushBase
	{
		public LocalPushForiOS()
		{
		}
	}
}
