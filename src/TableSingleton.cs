/*
 * Lazily builds one shared T per type and hands TableSingletonManager a callback that nulls it, so
 * the next access after that callback runs builds a fresh T.
 */
using System;

public class TableSingleton<T> where T : class, new()
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if ((T)((object)TableSingleton<T>._instance) == null)
			{
				TableSingleton<T>._instance = Activator.CreateInstance<T>();
				// A new callback is added on each creation, including every recreation after a
				// clear.
				TableSingletonManager.AddTableSingletonClearActionList(new Action(TableSingleton<T>.ClearTableSingleton));
			}
			return TableSingleton<T>._instance;
		}
	}

	private static void ClearTableSingleton()
	{
		TableSingleton<T>._instance = (T)((object)null);
	}
}
