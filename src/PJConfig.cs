/*
 * On Awake, initializes the shared PJConfigHandler instance held by GSingleton.
 */
using UnityEngine;
using QUADABEX;

public class PJConfig : MonoBehaviour 
{
	void Awake()
	{
		GSingleton<PJConfigHandler>.instance.Initialize();
	}
}
