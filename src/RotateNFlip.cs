using UnityEngine;

/// <summary>
/// Animates a half turn about the x axis and lifts the object in proportion to its tilt.
/// </summary>
public class RotateNFlip : MonoBehaviour
{
	private bool doingingFlip;
	private Vector3 eulerAngles;
	private Vector3 position;
	private float inititalFlipRot;
	private float targetFlipRot;
	private float CurentAngle;
	float jumpOffset = 3.38f;

	private void Start()
    {
        eulerAngles = this.transform.eulerAngles;
		position = this.transform.position;
    }

    private void Update()
    {
		if (doingingFlip)
		{
			// 180/1.3 degrees per second, so a half turn takes about 1.3 s.
			eulerAngles.x = Mathf.MoveTowardsAngle(eulerAngles.x, targetFlipRot, Time.deltaTime * (180/1.3f));
			this.transform.localRotation = Quaternion.Euler(eulerAngles);

			// MoveTowardsAngle lands exactly on the target, so the exact comparison ends the flip.
			if (eulerAngles.x == targetFlipRot)
			{
				doingingFlip = false;
			}
		}


		CurentAngle = Mathf.Abs(eulerAngles.x);
		CurentAngle = ModAngle(CurentAngle);

		// Folds the angle into 0..180 so the lift peaks at 180 degrees.
		while (CurentAngle>180)
		{
			CurentAngle = CurentAngle - 180;
		}

		// Height is 0 at 0 degrees and 3.38 at 180; for example 90 degrees gives 1.69.
		position.y = CurentAngle / (180 / jumpOffset);
		this.transform.position = position;
	}

	/// <summary>
	/// Maps any angle to a distance from 0 in the range 0..180; for example 270 gives 90.
	/// </summary>
	private float ModAngle(float angle)
	{
		angle %= 360;
		if (angle > 180)
		{
			return Mathf.Abs(angle - 360);
		}
		return Mathf.Abs(angle);
	}



	public void SetRotation(float v)
    {
		eulerAngles.x = v;
		this.transform.eulerAngles = eulerAngles;
    }

	/// <summary>
	/// The target is 180 degrees away, on the side that moves toward zero: 30 goes to -150 and -30
	/// goes to 150.
	/// </summary>
	public void flip()
    {
		inititalFlipRot = eulerAngles.x;

		if (inititalFlipRot < 0)
		{
			inititalFlipRot *= 1;
		}

		if (inititalFlipRot > 0)
		{
			targetFlipRot = inititalFlipRot - 180;
		}
		else
		{
			targetFlipRot = inititalFlipRot + 180;
		}

		doingingFlip = true;
	}
}
