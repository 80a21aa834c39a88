// Stand-in helper shared by the SDK stand-ins (not an SDK type): native SDKs answer on a later
// frame, so every callback is queued here and run by a hidden persistent MonoBehaviour in the
// first Update of a frame after the one it was queued in.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SdkDispatcher : MonoBehaviour
{
	static SdkDispatcher dispatcher;
	static List<KeyValuePair<int, Action>> queue;

	internal static void Post(Action action)
	{
		if (dispatcher == null) {
			// Made lazily, and made again after the engine destroyed every object (EngineHost.Reset):
			// callbacks queued for the destroyed world are dropped with it.
			queue = new List<KeyValuePair<int, Action>>();
			GameObject go = new GameObject("SdkDispatcher");
			DontDestroyOnLoad(go);
			dispatcher = go.AddComponent<SdkDispatcher>();
		}
		queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	// The SDKs' RetainGameObject: the first listener object is kept across scene loads; any later
	// duplicate is destroyed.
	internal static void Retain(ref bool instanceFound, GameObject listener)
	{
		if (instanceFound) {
			Destroy(listener);
			return;
		}
		instanceFound = true;
		DontDestroyOnLoad(listener);
	}

	void Update()
	{
		// Only actions queued before this frame run; those they queue wait for the next frame.
		while (this == dispatcher && queue.Count > 0 && queue[0].Key < Time.frameCount) {
			Action action = queue[0].Value;
			queue.RemoveAt(0);
			action();
		}
	}
}
