/*
 * Animates a half-turn about the X axis when flip is called. Each frame it also lifts the object
 * in Y in proportion to how far its X angle is from zero, reaching jumpOffset at 180°.
 */
using UnityEngine;

public class RotateNFlip : MonoBehaviour
{
	private bool doingFlip;
	private Vector3 eulerAngles;
	private Vector3 position;
	private float initialFlipRot;
	private float targetFlipRot;
	private float CurrentAngle;
	float jumpOffset = 3.38f;

	private void Start()
    {
        eulerAngles = this.transform.eulerAngles;
		position = this.transform.position;
    }

    private void Update()
    {
		if (doingFlip)
		{
			// The step of 180/1.3, about 138.5° per second, makes a half-turn take about 1.3 s,
			// and MoveTowardsAngle lands exactly on the target, which ends the flip.
			eulerAngles.x = Mathf.MoveTowardsAngle(eulerAngles.x, targetFlipRot, Time.deltaTime * (180/1.3f));
			this.transform.localRotation = Quaternion.Euler(eulerAngles);

			if (eulerAngles.x == targetFlipRot)
			{
				doingFlip = false;
			}
		}


		CurrentAngle = Mathf.Abs(eulerAngles.x);
		CurrentAngle = ModAngle(CurrentAngle);

		while (CurrentAngle>180)
		{
			CurrentAngle = CurrentAngle - 180;
		}

		// For example, x = 90 gives 90 / (180 / 3.38) = 1.69.
		position.y = CurrentAngle / (180 / jumpOffset);
		this.transform.position = position;
	}

	private float ModAngle(float angle)
	{
		angle %= 360;
		if (angle > 180)
		{
			return Mathf.Abs(angle - 360);
		}
		return Mathf.Abs(angle);
	}



	public void SetRotation(float angle)
    {
		eulerAngles.x = angle;
		this.transform.eulerAngles = eulerAngles;
    }

	public void flip()
    {
		initialFlipRot = eulerAngles.x;

		// For example, 0 goes to 180, 180 goes to 0 and -90 goes to 90.
		if (initialFlipRot > 0)
		{
			targetFlipRot = initialFlipRot - 180;
		}
		else
		{
			targetFlipRot = initialFlipRot + 180;
		}

		doingFlip = true;
	}
}
