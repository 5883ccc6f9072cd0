/*
 * Maps the Unity runtime platform to OSType: the Windows editor reports Android, the macOS editor
 * reports iOS, and unlisted platforms give NONE.
 */
namespace FENNODEX
{
	using UnityEngine;
	using QUADABEX;
	
	public static class PlatformInfoManager
	{
		public static OSType GetCurrentOSType()
		{
			OSType resultOSType = OSType.NONE;
			
			switch (Application.platform)
			{
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.Android:
				{
					resultOSType = OSType.Android;
				}
				break;

				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.IPhonePlayer:
				{
					resultOSType = OSType.IOS;
				}
				break;

				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.WindowsPlayer:
				{
					resultOSType = OSType.PC;
				}
				break;
			}

			return resultOSType;
		}
	}
}
