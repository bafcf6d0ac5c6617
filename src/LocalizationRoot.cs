using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Localization root class. Needs to be present in every scene that uses localization.
/// </summary>

public class LocalizationRoot : MonoBehaviour
{
	/// <summary>
	/// Roots add themselves on Awake and remove themselves on OnDestroy, so the list tracks live
	/// instances.
	/// </summary>
	static List<LocalizationRoot> mRoots = new List<LocalizationRoot>();

	public static List<LocalizationRoot> list { get { return mRoots; } }
	
	/// <summary>
	/// Add this localization root when awakened.
	/// </summary>

	void Awake () { mRoots.Add(this); }

	/// <summary>
	/// Remove this localization root when destroyed.
	/// </summary>

	void OnDestroy () { mRoots.Remove(this); }

	/// <summary>
	/// Broadcast the specified message to all localization root listeners.
	/// </summary>

	public static void Broadcast (string funcName)
	{
		// The null check also skips entries whose Unity object has been destroyed but is still
		// listed.
		for (int i = 0, imax = mRoots.Count; i < imax; ++i)
		{
			LocalizationRoot root = mRoots[i];
			// DontRequireReceiver lets objects without a method named funcName ignore the message
			// instead of raising an error.
			if (root != null) root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Broadcast the specified message to all localization root listeners.
	/// </summary>

	public static void Broadcast (string funcName, object param)
	{
		// BroadcastMessage doesn't handle nulls properly, leading to an argument count mismatch
		if (param == null)
		{
			// In this case nothing is sent to any root.
			Debug.LogError("SendMessage is bugged when you try to pass 'null' in the parameter field. It behaves as if no parameter was specified.");
		}
		else
		{
			for (int i = 0, imax = mRoots.Count; i < imax; ++i)
			{
				LocalizationRoot root = mRoots[i];
				if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
