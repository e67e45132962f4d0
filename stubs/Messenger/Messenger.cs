// Stand-in for the event messenger: listeners by event name for the arities the game uses
// (its Callback delegates are in src/Callback.cs); Broadcast calls each listener of the event.
using System;
using System.Collections.Generic;

public static class Messenger
{
	static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	static void Add(string eventType, Delegate handler)
	{
		listeners.TryGetValue(eventType, out Delegate existing);
		listeners[eventType] = Delegate.Combine(existing, handler);
	}
	public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }

	public static void Broadcast<T>(string eventType, T arg1)
	{
		if (listeners.TryGetValue(eventType, out Delegate d)) ((Callback<T>)d)(arg1);
	}
	public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
	{
		if (listeners.TryGetValue(eventType, out Delegate d)) ((Callback<T, U>)d)(arg1, arg2);
	}

	/// <summary>Removes every listener.</summary>
	public static void Cleanup() { listeners.Clear(); }
}
