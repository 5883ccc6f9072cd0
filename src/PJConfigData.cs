/*
 * Holds project settings parsed from a string dictionary; a key missing from the dictionary leaves
 * its field at the default or at a value set earlier.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PJConfigData 
{
	public int devMode;

	public string manualIP = string.Empty;

	public bool downloadBundle;

	public bool debugMode;

	public long asyncTime = 100000;

	public bool useIAPModule;

	public PJConfigData()
	{
	}

	public PJConfigData(Dictionary<string, string> dic)
	{
		SetDataForDictionary (dic);
	}

	public void SetDataForDictionary(Dictionary<string, string> dic)
	{

		if (dic.ContainsKey("DEVMODE"))
			devMode = System.Convert.ToInt32(dic ["DEVMODE"]);

		if (dic.ContainsKey("DOWNLOAD"))
			downloadBundle = System.Convert.ToBoolean(dic ["DOWNLOAD"]);

		if (dic.ContainsKey("DEBUGMODE"))
			debugMode = System.Convert.ToBoolean(dic ["DEBUGMODE"]);

		if (dic.ContainsKey("USEIAPMODULE"))
			useIAPModule = System.Convert.ToBoolean(dic ["USEIAPMODULE"]);

		// manualIP is read only when devMode, already updated from DEVMODE above, equals 7;
		// otherwise manualIP keeps its prior value.
		if (dic.ContainsKey("IP") && devMode == 7)
			manualIP = System.Convert.ToString(dic ["IP"]);
	}

}
