using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The physics stand-in under the scripts that drive, right and mark cars, on objects built here.
public class PhysicsTests
{
	static void Ground()
	{
		GameObject ground = new GameObject("Terrain");
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(500, 1, 500);
	}

	static WheelCollider[] Vehicle(out GameObject car, Vector3 position, Quaternion rotation)
	{
		car = new GameObject("Coche");
		car.SetActive(false);
		car.transform.position = position;
		car.transform.rotation = rotation;
		return Scene.Vehicle(car);
	}

	static AICar Traffic(params Vector3[] points)
	{
		GameObject container = new GameObject("Waypoints");
		foreach (Vector3 p in points) {
			new GameObject("Waypoint").transform.parent = container.transform;
			// The object just parented is the container's last child, so this places the new
			// waypoint.
			container.transform.GetChild(container.transform.childCount - 1).position = p;
		}
		return Scene.Traffic(new Vector3(0, 0.05f, 0), 0, container);
	}

	[Fact]
	public void AnAICarDrivesToItsWaypointsInTurnShiftingGear()
	{
		Game.Fresh();
		Ground();
		AICar ai = Traffic(new Vector3(0, 0, 30), new Vector3(25, 0, 30), new Vector3(25, 0, 0));
		List<int> reached = new List<int>();
		int gear = 0;
		for (int i = 0; i < 60 * 40; i++) {
			Player.Frame();
			// An index is added only when it differs from the last one recorded, so the list gives
			// the order of visits.
			if (reached.Count == 0 || reached[reached.Count - 1] != ai.currentWaypoint) reached.Add(ai.currentWaypoint);
			gear = System.Math.Max(gear, ai.CurrentGear);
		}
		// After the third waypoint the car goes back to the first: 0, 1, 2, 0, 1.
		Assert.Equal(new[] { 0, 1, 2, 0, 1 }, reached.GetRange(0, 5));
		Assert.True(gear > 0);
	}

	[Fact]
	public void AnAICarStuckAgainstAWallForFiveSecondsBacksOffOnceAndDrivesOn()
	{
		Game.Fresh();
		Ground();
		GameObject wall = new GameObject("Muro");
		// The wall's near face lies at z 10, across the straight path to the first waypoint at z
		// 40.
		wall.transform.position = new Vector3(0, 1.5f, 10.5f);
		wall.AddComponent<BoxCollider>().size = new Vector3(10, 3, 1);
		AICar ai = Traffic(new Vector3(0, 0, 40), new Vector3(0, 0, 80));

		Game.Frames(60 * 3);
		float front = ai.transform.position.z;
		// After three seconds the car is pinned against the wall, with its position between z 8.5
		// and 9.5.
		Assert.InRange(front, 8.5f, 9.5f);
		Game.Frames(60 * 4);
		Assert.True(ai.isAutomatic);
		Assert.Equal(front, ai.transform.position.z);
		int waiting = 0;
		// Within the next second, about five seconds after it got stuck, the car leaves automatic
		// driving to back off.
		while (ai.isAutomatic && waiting < 120) { Player.Frame(); waiting++; }
		Assert.InRange(waiting, 1, 60);
		Game.Frames(20);
		Assert.True(ai.velocidad < 0);
		// Counting starts at 20 for the frames already run; the reverse must last 85 to 95 frames,
		// about a second and a half, and end more than a metre back from the wall.
		int reversing = 20;
		while (!ai.isAutomatic) { Player.Frame(); reversing++; }
		Assert.InRange(reversing, 85, 95);
		Assert.True(ai.transform.position.z < front - 1);
		Game.Frames(30);
		Assert.True(ai.isAutomatic);
		Assert.True(ai.velocidad > 0);
	}

	[Fact]
	public void AnUpsideDownCarIsSetUprightOnTheGroundAndAnUprightOneIsLeftAlone()
	{
		Game.Fresh();
		Ground();
		GameObject flipped, upright;
		// One car starts 2 m up and rolled onto its roof, the other stands on the ground, turned
		// 30 degrees.
		Vehicle(out flipped, new Vector3(0, 2, 0), Quaternion.Euler(0, 0, 180));
		Vehicle(out upright, new Vector3(10, 0.05f, 0), Quaternion.Euler(0, 30, 0));
		flipped.AddComponent<CheckUpsideDown>();
		upright.AddComponent<CheckUpsideDown>();
		flipped.SetActive(true);
		upright.SetActive(true);

		Game.Frames(60 * 4);
		// The car is still upside down after 4 s; by 10 s it is upright, resting on the ground
		// with no vertical speed.
		Assert.True(flipped.transform.up.y < -0.99f);
		Game.Frames(60 * 6);
		Assert.True(flipped.transform.up.y > 0.99f);
		Assert.InRange(flipped.transform.position.y, 0, 0.1f);
		Assert.Equal(0, flipped.GetComponent<Rigidbody>().velocity.y);
		// The upright car must be left untouched, with the same rotation and the same x.
		Assert.True(upright.transform.rotation == Quaternion.Euler(0, 30, 0));
		Assert.Equal(10, upright.transform.position.x);
	}

	[Fact]
	public void AHardTurnAtSpeedLaysSkidMarksAndAStraightRunDoesNot()
	{
		Game.Fresh();
		Ground();
		GameObject car;
		WheelCollider[] w = Vehicle(out car, new Vector3(0, 0.05f, 0), Quaternion.identity);
		car.SetActive(true);
		GameObject mark = car.transform.Find("RuedaRL").Find("Derrape").gameObject;
		// At 15 m/s straight ahead the rear-left wheel lays no mark; once the front wheels turn 16
		// degrees at that speed, it does.
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 15);

		Game.Frames(10);
		Assert.False(mark.activeSelf);
		w[0].steerAngle = w[1].steerAngle = 16;
		Game.Frames(10);
		Assert.True(mark.activeSelf);
	}

	[Fact]
	public void TheAntiRollBarPushesUpAtTheGroundedWheelWhenTheOtherHangsFree()
	{
		Game.Fresh();
		GameObject ledge = new GameObject("Terrain");
		ledge.transform.position = new Vector3(-50, -0.5f, 0);
		// The slab covers x from -100 to 0, so the car at the origin has its left wheel on ground
		// and its right wheel over nothing.
		ledge.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		GameObject car;
		WheelCollider[] w = Vehicle(out car, Vector3.zero, Quaternion.identity);
		AntiRollBar bar = car.AddComponent<AntiRollBar>();
		bar.WheelL = w[0];
		bar.WheelR = w[1];
		car.SetActive(true);
		Game.Frames(4);
		// An upward speed after four frames shows the bar pushing up at the grounded wheel.
		Assert.True(car.GetComponent<Rigidbody>().velocity.y > 0);
	}
}
