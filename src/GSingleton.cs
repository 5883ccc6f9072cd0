using UnityEngine;

/// <summary>
/// PJ용 싱글톤.
/// </summary>
/// <typeparam name="T">싱글톤 할 타입.</typeparam>
public class GSingleton<T> where T : class, new()
{
	public static T instance
	{
		get;
		private set;
	}

	/// <summary>
	/// The static constructor runs once per T, on first access, so each T gets a single instance.
	/// </summary>
	static GSingleton()
	{
		if(instance == null)
		{
			instance = new T();
		}
	}

	~GSingleton()
	{
		instance = null;
	}
}
