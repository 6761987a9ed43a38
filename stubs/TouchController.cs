// Stand-in for the on-screen stick and fire button (Control Freak's TouchController): it answers
// what the host has set, as a finger on the phone's screen would.
using System.Collections.Generic;
using UnityEngine;

public class TouchController : MonoBehaviour
{
	static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
	static readonly Dictionary<string, int> downFrames = new Dictionary<string, int> ();
	static readonly Dictionary<string, int> upFrames = new Dictionary<string, int> ();

	// The host holds an axis at a value; 0 lets go.
	public static void SetAxis (string name, float value) => axes [name] = value;

	// A press or a release counts for the next frame.
	public static void PressButton (string name) => downFrames [name] = Time.frameCount + 1;

	public static void ReleaseButton (string name) => upFrames [name] = Time.frameCount + 1;

	public float GetAxis (string name) => axes.TryGetValue (name, out float value) ? value : 0;

	public bool GetButtonDown (string name) => downFrames.TryGetValue (name, out int frame) && frame == Time.frameCount;

	public bool GetButtonUp (string name) => upFrames.TryGetValue (name, out int frame) && frame == Time.frameCount;
}
