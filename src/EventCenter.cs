/*
 * Keeps one combined delegate per EventType in a static table. AddListener checks that a new
 * callback has the same delegate type as those already stored, then combines it. RemoveListener
 * subtracts a callback and drops the entry once it is empty. Broadcast casts the stored delegate
 * to the type matching its arguments and invokes it. Callers pair AddListener in Awake with
 * RemoveListener in OnDestroy, as the components here do.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 全局事件中心：按 EventType 登记监听，一个事件的所有监听参数类型须一致。
/// 广播时依登记顺序调用；无人监听的事件广播无效果。
/// </summary>
public static class EventCenter
{
    private static Dictionary<EventType, Delegate> m_EventTable = new Dictionary<EventType, Delegate>();

    private static void OnListenerAdding(EventType eventType, Delegate callBack)
    {
        // The null placeholder lets AddListener index the entry; casting null and adding the
        // callback leaves just the new callback.
        if (!m_EventTable.ContainsKey(eventType))
        {
            m_EventTable.Add(eventType, null);
        }
        Delegate d = m_EventTable[eventType];
        // E.g. adding a CallBack<int> to an event that already holds a CallBack throws.
        if (d != null && d.GetType() != callBack.GetType())
        {
            throw new Exception(string.Format("尝试为事件{0}添加不同类型的委托，当前事件所对应的委托是{1}，要添加的委托类型为{2}", eventType, d.GetType(), callBack.GetType()));
        }
    }

    private static void OnListenerRemoved(EventType eventType)
    {
        // Dropping the empty entry lets the event later take a different delegate type.
        if (m_EventTable.ContainsKey(eventType) && m_EventTable[eventType] == null)
        {
            m_EventTable.Remove(eventType);
        }
    }

    public static void AddListener(EventType eventType, CallBack callBack)
    {
        OnListenerAdding(eventType, callBack);
        // Adding the same callback twice makes it run twice per broadcast.
        m_EventTable[eventType] = (CallBack)m_EventTable[eventType] + callBack;
    }

    public static void AddListener<T>(EventType eventType, CallBack<T> callBack)
    {
        OnListenerAdding(eventType, callBack);
        m_EventTable[eventType] = (CallBack<T>)m_EventTable[eventType] + callBack;
    }

    public static void AddListener<T, X>(EventType eventType, CallBack<T, X> callBack)
    {
        OnListenerAdding(eventType, callBack);
        m_EventTable[eventType] = (CallBack<T, X>)m_EventTable[eventType] + callBack;
    }

    public static void AddListener<T, X, Y>(EventType eventType, CallBack<T, X, Y> callBack)
    {
        OnListenerAdding(eventType, callBack);
        m_EventTable[eventType] = (CallBack<T, X, Y>)m_EventTable[eventType] + callBack;
    }

    public static void RemoveListener(EventType eventType, CallBack callBack)
    {
        if (m_EventTable.TryGetValue(eventType, out Delegate d))
        {
            // Subtracting removes the last matching occurrence; an unregistered callback leaves
            // the list unchanged, and a missing event is ignored.
            m_EventTable[eventType] = (d as CallBack) - callBack;
            OnListenerRemoved(eventType);
        }
    }

    public static void RemoveListener<T>(EventType eventType, CallBack<T> callBack)
    {
        if (m_EventTable.TryGetValue(eventType, out Delegate d))
        {
            m_EventTable[eventType] = (d as CallBack<T>) - callBack;
            OnListenerRemoved(eventType);
        }
    }

    public static void RemoveListener<T, X>(EventType eventType, CallBack<T, X> callBack)
    {
        if (m_EventTable.TryGetValue(eventType, out Delegate d))
        {
            m_EventTable[eventType] = (d as CallBack<T, X>) - callBack;
            OnListenerRemoved(eventType);
        }
    }

    public static void RemoveListener<T, X, Y>(EventType eventType, CallBack<T, X, Y> callBack)
    {
        if (m_EventTable.TryGetValue(eventType, out Delegate d))
        {
            m_EventTable[eventType] = (d as CallBack<T, X, Y>) - callBack;
            OnListenerRemoved(eventType);
        }
    }

    public static void Broadcast(EventType eventType)
    {
        // If the stored delegate has another signature, the as-cast gives null and nothing runs,
        // with no error; e.g. a plain Broadcast on an event registered with CallBack<int>.
        if (m_EventTable.TryGetValue(eventType, out Delegate d))
        {
            (d as CallBack)?.Invoke();
        }
    }

    public static void Broadcast<T>(EventType eventType, T arg)
    {
        if (m_EventTable.TryGetValue(eventType, out Delegate d))
        {
            (d as CallBack<T>)?.Invoke(arg);
        }
    }

    public static void Broadcast<T, X>(EventType eventType, T arg1, X arg2)
    {
        if (m_EventTable.TryGetValue(eventType, out Delegate d))
        {
            (d as CallBack<T, X>)?.Invoke(arg1, arg2);
        }
    }

    public static void Broadcast<T, X, Y>(EventType eventType, T arg1, X arg2, Y arg3)
    {
        if (m_EventTable.TryGetValue(eventType, out Delegate d))
        {
            (d as CallBack<T, X, Y>)?.Invoke(arg1, arg2, arg3);
        }
    }
}
