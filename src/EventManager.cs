/*
 * Named game events. Listeners of both kinds are kept per event name in the order they were added.
 * Invoke with an argument calls every listener, handing the argument to those that take one;
 * Invoke without an argument calls only the listeners that take none. Each Invoke walks a copy
 * of the list, so listeners may add or remove listeners while it runs. RemoveListener removes the
 * first listener equal to the given delegate (same target and method) and ignores unknown ones.
 * The listeners are static and stay across scene loads until removed or cleared.
 */
using System;
using System.Collections.Generic;

public static class EventManager
{
	private static Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public static void AddListener(string eventName, EventHandler handler)
	{
		Add(eventName, handler);
	}

	public static void AddListener(string eventName, EventHandlerArg handler)
	{
		Add(eventName, handler);
	}

	public static void RemoveListener(string eventName, EventHandler handler)
	{
		Remove(eventName, handler);
	}

	public static void RemoveListener(string eventName, EventHandlerArg handler)
	{
		Remove(eventName, handler);
	}

	public static void Invoke(string eventName)
	{
		Dispatch(eventName, null, false);
	}

	public static void Invoke(string eventName, object arg)
	{
		Dispatch(eventName, arg, true);
	}

	private static void Dispatch(string eventName, object arg, bool hasArg)
	{
		List<Delegate> list;
		if (eventName == null || !listeners.TryGetValue(eventName, out list))
			return;

		foreach (Delegate d in list.ToArray())
		{
			EventHandler handler = d as EventHandler;
			if (handler != null)
				handler();
			else if (hasArg)
				((EventHandlerArg)d)(arg);
		}
	}

	public static void ClearManager()
	{
		listeners.Clear();
	}

	private static void Add(string eventName, Delegate handler)
	{
		if (eventName == null || handler == null)
			return;

		List<Delegate> list;
		if (!listeners.TryGetValue(eventName, out list))
		{
			list = new List<Delegate>();
			listeners[eventName] = list;
		}
		list.Add(handler);
	}

	private static void Remove(string eventName, Delegate handler)
	{
		List<Delegate> list;
		if (eventName == null || handler == null || !listeners.TryGetValue(eventName, out list))
			return;

		list.Remove(handler);
	}
}
