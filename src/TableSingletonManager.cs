/*
 * Holds the clear callbacks that table singletons register, and runs them all in registration
 * order when ClearAllTableSingleton is called.
 */
using System;
using System.Collections.Generic;

public static class TableSingletonManager
{
    private static List<Action> _tableSingletonCleraActionList = new List<Action>();

    /// <summary>
    /// 테이블 싱글톤 클리어 Action list 추가.
    /// </summary>
    public static void AddTableSingletonClearActionList(Action tableSingletonClearAction)
    {
        _tableSingletonCleraActionList.Add(tableSingletonClearAction);
    }

    /// <summary>
    /// 모든 TableSingleton<T> 클리어.
    /// </summary>
    public static void ClearAllTableSingleton()
    {
        for (int i = 0; i < _tableSingletonCleraActionList.Count; i++)
        {
            _tableSingletonCleraActionList[i]();
        }

        // The list is emptied afterwards, so each singleton must register again to be cleared the
        // next time. An action added twice runs twice.
        _tableSingletonCleraActionList.Clear();
    }
}
