/*
 * Moves the object named Mover by setting its MovementController fields and calling SetTarget or
 * SetDirection through host commands. It then advances frames with step and reads the transform.
 * Arrivals counts the "Mover arrived" lines a run printed, one per arrival callback. The tests
 * cover moving to a point with acceleration, axis locks, moving along a direction, following a
 * moving object, and turning about z.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MovementControllerTests : TestScene
{
	private static Transform Mover { get { return GameObject.Find("Mover").transform; } }

	private static int Arrivals(string output)
	{
		return Regex.Matches(output, "Mover arrived").Count;
	}

	[Fact]
	public void MoveToTarget_AcceleratesBrakesAndStopsWithinStopDistance_CallingBackOnce()
	{
		Start();
		string output = Run("set Mover bStop false", "set Mover bMoveToTarget true", "call Mover SetTarget 3 4 0", "step 3");
		// Speed grows by 0.2 per step from rest, so three steps cover 0.2 + 0.4 + 0.6 = 1.2 units;
		// the y share of 0.8 is 4/5, the direction of (3, 4).
		Assert.Equal(0.2f + 0.4f + 0.6f, Mover.position.magnitude, 3);
		Assert.Equal(0.8f, Mover.position.y / Mover.position.magnitude, 3);
		Assert.Equal(0, Arrivals(output));

		output = Run("step 100");

		// The target lies 5 units away; within 100 steps the mover stops inside 1 unit, calls back
		// once and clears bMoveToTarget.
		Assert.Equal(1, Arrivals(output));
		Assert.True(Vector3.Distance(new Vector3(3, 4, 0), Mover.position) <= 1f);
		Assert.False(Mover.gameObject.GetComponent<MovementController>().bMoveToTarget);
	}

	[Fact]
	public void MoveToTarget_LockedAxisKeepsItsCoordinate_AndBothLockedDoNotMove()
	{
		Start();
		Run("set Mover bStop false", "set Mover bMoveToTarget true", "set Mover bYAxis false", "call Mover SetTarget 5 9 0", "step 100");
		// With y locked only x changes, ending within a unit of the target's 5.
		Assert.Equal(0f, Mover.position.y);
		Assert.True(Mathf.Sign(Mover.position.x) > 0 && Mover.position.x >= 4f && Mover.position.x <= 6f);

		// With both axes locked the mover stays where it was, at an x of 4 or more.
		Run("set Mover bXAxis false", "call Mover SetTarget 0 0 0", "step 10");
		Assert.True(Mover.position.x >= 4f);
	}

	[Fact]
	public void MoveToDirection_TakesAPositionAsTheDirectionFromTheObject_AtFullSpeedWithoutAcceleration()
	{
		Start();
		Run("set Mover bStop false", "set Mover bMoveToDirection true", "set Mover fAccelation 0", "set Mover fMaxSpeed 1", "call Mover SetDirection 3 4 0", "step 2");
		// With no acceleration each step moves one full unit: (3, 4) normalised is (0.6, 0.8), so
		// two steps reach (1.2, 1.6).
		Assert.Equal(new Vector3(1.2f, 1.6f, 0), Mover.position);

		Run("call Mover SetDirection 1 0 0", "step 1");
		// The direction (1, 0, 0) adds one unit in x: 1.2 + 1 = 2.2.
		Assert.Equal(new Vector3(2.2f, 1.6f, 0), Mover.position);

		// A unit direction as typed to six places is a float rounding away from length 1.
		Run("call Mover SetDirection 0.707107 0.707107 0", "step 1");
		// One step of length about 0.707 along each axis gives 2.2 + 0.707 and 1.6 + 0.707.
		Assert.Equal(2.907f, Mover.position.x, 3);
		Assert.Equal(2.307f, Mover.position.y, 3);
	}

	[Fact]
	public void FollowTarget_ChasesAMovingObject_AndCallsBackOnEveryStepWhileClose()
	{
		Start();
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(0, 3, 0);
		Run("set Mover bStop false", "set Mover bMoveToTarget true", "set Mover bFollowTarget true", "set Mover fAccelation 0", "set Mover fMaxSpeed 0.5", "call Mover SetTarget Target");

		// At speed 0.5 five steps cover 2.5 of the 3 units to the target, and exactly one arrival
		// is expected.
		string output = Run("step 5");
		Assert.Equal(1, Arrivals(output));

		target.transform.position = new Vector3(4, 2, 0);
		// After the target jumps, twelve more steps must end within 1 unit of it and print at
		// least two arrivals.
		output = Run("step 12");
		Assert.True(Vector3.Distance(target.transform.position, Mover.position) <= 1f);
		Assert.True(Arrivals(output) >= 2);
	}

	[Fact]
	public void Turning_RotatesAboutZTowardTheTravelDirection_AndLookAtTargetTakesPriority()
	{
		Start();
		Run("set Mover bStop false", "set Mover bMoveToDirection true", "set Mover bRotatetoDirection true", "call Mover SetDirection 1 0 0", "step 1");
		// Travel along +x is 90 degrees from down; each step interpolates 2% of the way between the rotations.
		Assert.Equal(1.63f, Mover.rotation.eulerAngles.z, 2);
		Run("step 200");
		Assert.InRange(Mover.rotation.eulerAngles.z, 80f, 90.01f);
		// Turning does not bend the path: it still runs along world x.
		Assert.Equal(0f, Mover.position.y, 3);

		GameObject left = new GameObject("Left");
		left.transform.position = Mover.position + new Vector3(-5, 0, 0);
		Run("set Mover bMoveToDirection false", "set Mover objLookAtTarget Left", "set Mover bLookAtTarget true", "step 300");
		// With bLookAtTarget set, facing the object 5 units along -x is expected to give about 270
		// degrees.
		Assert.InRange(Mover.rotation.eulerAngles.z, 265f, 275f);

		Vector3 below = Mover.position + new Vector3(0, -6, 0);
		Mover.gameObject.GetComponent<MovementController>().SetTarget(below);
		string output = Run("set Mover fAccelation 0", "set Mover fMaxSpeed 0.5", "set Mover bMoveToTarget true", "step 20");
		// A point 6 units below is within reach in 20 steps at speed 0.5, giving one arrival
		// within 1 unit.
		Assert.Equal(1, Arrivals(output));
		Assert.True(Vector3.Distance(below, Mover.position) <= 1f);
	}
}
