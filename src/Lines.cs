using UnityEngine;

/// <summary>
/// The trails that the spinner's arms draw for the drawing camera.
/// </summary>
public class Lines : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so it is null before the first frame.
	/// </summary>
	public static Lines instance => _instance;

	private static Lines _instance;
	public TrailRenderer[] trails;

	private void Start()
	{
		_instance = this;
	}

	private void Update()
	{
		// The trails emit again once the spinner turns, so a second spin draws again.
		if (SpinManager.instance.currentSpeed > 0.0f)
		{
			SetEmitting(true);
		}
	}

	public void Stop()
	{
		SetEmitting(false);
	}

	private void SetEmitting(bool emitting)
	{
		foreach (TrailRenderer trail in trails)
		{
			trail.emitting = emitting;
		}
	}
}
