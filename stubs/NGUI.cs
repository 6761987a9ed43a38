// Stand-in for NGUI's widgets (UILabel, UISlider, UISprite) and its alpha tween (TweenAlpha): they
// hold what they would draw, and the tween moves its value as it plays.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	float current;

	// Held between 0 and 1.
	public float value {
		get => current;
		set => current = Mathf.Clamp (value, 0, 1);
	}
}

public class UISprite : MonoBehaviour
{
	public Color color = new Color (1, 1, 1, 1);
}

/// <summary>While it plays, moves value from from to to over duration; PlayReverse goes back.</summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 1;
	public float to = 1;
	public float duration = 1;
	public float value;
	float factor;
	int direction = 1;

	public void PlayForward () => direction = 1;

	public void PlayReverse () => direction = -1;

	void Update ()
	{
		factor = Mathf.Clamp (factor + direction * Time.deltaTime / duration, 0, 1);
		value = Mathf.Lerp (from, to, factor);
	}
}
