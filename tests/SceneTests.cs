/*
 * Builds small scenes by hand and checks, through xUnit facts, the breath and health meters, the
 * slide show's timing, the water mesh following the player, the boat's height and tilt, and a
 * ripple's band as it spreads and fades. Each AddComponent call also registers the new behaviour
 * with the static PlayerLoop, so every Frame call drives the behaviours left by earlier tests as
 * well. Time.timeSinceLevelLoad is shared too and only grows from test to test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The frame loop is global, so every test that builds a scene stays in this class.
public class SceneTests
{
	static Transform At(float x, float z)
	{
		Transform transform = new GameObject().transform;
		transform.position = new Vector3(x, 0, z);
		return transform;
	}

	/// <summary>
	/// The mesh has two vertices, (0, 0, 0) and (1, 0, 1). The four markers sit one unit in front
	/// of, behind, left of and right of the player at (3, 5), so each opposite pair is 2 apart. The
	/// wave origin at (2, 6) is one unit left of and one unit ahead of the player.
	/// </summary>
	static WaterController Water()
	{
		WaterController water = new GameObject().AddComponent<WaterController>();
		water.meshFilter = water.gameObject.AddComponent<MeshFilter>();
		water.meshFilter.mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 1) };
		water.player = At(3, 5);
		water.pitchRollTransform = At(0, 0);
		water.boatFront = At(3, 6);
		water.boatBack = At(3, 4);
		water.boatLeft = At(2, 5);
		water.boatRight = At(4, 5);
		water.waveOrigin = At(2, 6);
		return water;
	}

	static GameUI UI()
	{
		GameUI ui = new GameObject().AddComponent<GameUI>();
		ui.slider = ui.gameObject.AddComponent<Slider>();
		ui.healthSlider = ui.gameObject.AddComponent<Slider>();
		ui.anim = ui.gameObject.AddComponent<Animator>();
		// The effect starts on an inactive object, and the stub's Play does nothing until that
		// object is active, so the check of isPlaying also checks that the object was switched on.
		ui.fullEFX = new GameObject { active = false }.AddComponent<ParticleSystem>();
		return ui;
	}

	[Fact]
	public void BreathMeterFillsIgnoresNegativesAndCloses()
	{
		GameUI ui = UI();
		ui.StartBreathMeter(10);
		Assert.Equal((10f, 0f, "Enter", true), (ui.slider.maxValue, ui.slider.value, ui.anim.trigger, ui.breathIsActive));
		ui.UpdateBreathMeter(4);
		// A negative amount after 4 must leave the value at 4.
		ui.UpdateBreathMeter(-1);
		Assert.Equal((4f, false), (ui.slider.value, ui.fullEFX.isPlaying));
		ui.UpdateBreathMeter(12);
		Assert.Equal((10f, true, true), (ui.slider.value, ui.fullEFX.gameObject.active, ui.fullEFX.isPlaying));
		// Setting time to 3 lets the next check show that restarting the meter stops the effect
		// and sets its time back to 0.
		ui.fullEFX.time = 3;
		ui.StartBreathMeter(10);
		Assert.Equal((false, 0f), (ui.fullEFX.isPlaying, ui.fullEFX.time));
		ui.CloseBreathMeter();
		Assert.Equal(("Exit", false), (ui.anim.trigger, ui.breathIsActive));
	}

	[Fact]
	public void HealthMeterIgnoresNegativesAndClamps()
	{
		GameUI ui = UI();
		// The stub's Slider does not clamp, so the 100 checked below must come from
		// UpdatehealthMeter itself.
		ui.healthSlider.maxValue = 100;
		ui.UpdatehealthMeter(40);
		ui.UpdatehealthMeter(-5);
		Assert.Equal(40, ui.healthSlider.value);
		ui.UpdatehealthMeter(150);
		Assert.Equal(100, ui.healthSlider.value);
	}

	[Fact]
	public void SlidesChangeEveryFourSecondsAndTheLastStays()
	{
		Sprite first = new Sprite(), last = new Sprite();
		SlideShow show = new GameObject().AddComponent<SlideShow>();
		show.screen = show.gameObject.AddComponent<Image>();
		show.screens = new List<Sprite> { first, last };
		// A show with no screens must leave whatever sprite the image already has.
		SlideShow empty = new GameObject().AddComponent<SlideShow>();
		empty.screen = empty.gameObject.AddComponent<Image>();
		empty.screen.sprite = first;
		empty.screens = new List<Sprite>();
		PlayerLoop.Frame(1);
		// Start runs in the first frame. After that, 3.9 s keeps the first slide, and 0.2 s more,
		// 4.1 s in all, brings the second.
		PlayerLoop.Frame(3.9f);
		Assert.Same(first, show.screen.sprite);
		PlayerLoop.Frame(0.2f);
		Assert.Same(last, show.screen.sprite);
		PlayerLoop.Frame(9);
		Assert.Same(last, show.screen.sprite);
		Assert.Same(first, empty.screen.sprite);
	}

	[Fact]
	public void WaterFollowsThePlayerAndNoiseNeverPilesUp()
	{
		WaterController water = Water();
		Mesh mesh = water.meshFilter.mesh;
		Vector3[] rest = mesh.vertices;
		PlayerLoop.Frame(0.1f);
		Vector3[] first = mesh.vertices;
		// A frame of no time must give the same vertices, which checks that each frame's heights
		// are worked out afresh rather than added onto the last frame's.
		PlayerLoop.Frame(0);
		Assert.Equal(first, mesh.vertices);
		water.player.position = new Vector3(7, 0, 1);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(water.player.position, water.transform.position);
		Vector3[] moved = mesh.vertices;
		for (int i = 0; i < rest.Length; i++)
		{
			// Each vertex's height must equal the wave height at its rest point shifted by the
			// player's position, and x may drift at most one unit from rest.
			Assert.Equal(water.WaveHeight(rest[i] + water.player.position), moved[i].y);
			Assert.InRange(moved[i].x - rest[i].x, -1, 1);
		}
		// Nine zero vertices replace the mesh. Its count must stay 9, and vertex 8, resting at the
		// origin, takes the height under the player.
		mesh.vertices = new Vector3[9];
		PlayerLoop.Frame(0.1f);
		Assert.Equal(9, mesh.vertexCount);
		Assert.Equal(water.WaveHeight(water.player.position), mesh.vertices[8].y);
	}

	[Fact]
	public void BoatBobsAndTakesTheSlopesAngles()
	{
		WaterController water = Water();
		water.verticleHeight = 0;
		// The markers are 2 apart, so the height difference is divided by 2 before Atan. An angle
		// of at least 45 degrees then means a difference of at least 2 across the boat.
		float Angle(Transform high, Transform low) => MathF.Atan((water.WaveHeight(high.position) - water.WaveHeight(low.position)) / 2) * 180 / MathF.PI;
		PlayerLoop.Frame(0.3f);
		// A steep ripple under the front left corner; the frame of no time leaves it as it is.
		water.AddRipple(10);
		PlayerLoop.Frame(0);
		Transform boat = water.pitchRollTransform;
		Assert.Equal(water.WaveHeight(water.player.position), boat.localPosition.y);
		Assert.Equal(Angle(water.boatFront, water.boatBack), boat.localEulerAngles.x, 3);
		Assert.Equal(Angle(water.boatLeft, water.boatRight), boat.localEulerAngles.z, 3);
		Assert.InRange(boat.localEulerAngles.x, 45, 90);
		Assert.InRange(boat.localEulerAngles.z, 45, 90);
	}

	[Fact]
	public void RippleRaisesOnlyItsBandFadesAndIsRemoved()
	{
		WaterController water = Water();
		water.verticleHeight = 0;
		// near is (3, 0, 6), 1 along x from the origin; far is (2, 0, 10), 4 along z.
		Vector3 near = water.waveOrigin.position + new Vector3(1, 0, 0), far = water.waveOrigin.position + new Vector3(0, 0, 4);
		PlayerLoop.Frame(0.2f);
		// WaterController.instance is set after the first frame.
		Assert.Same(water, WaterController.instance);
		water.AddRipple(1);
		PlayerLoop.Frame(0.4f);
		// Leading edge 3, life 0.7: near sits at the band's peak, far is ahead of it.
		Assert.Equal(1.4f, water.WaveHeight(near), 3);
		Assert.Equal(0, water.WaveHeight(far));
		PlayerLoop.Frame(0.6f);
		// Leading edge 6, life 0.4: near is behind the band, far at its peak.
		Assert.Equal(0, water.WaveHeight(near));
		Assert.Equal(0.8f, water.WaveHeight(far), 3);
		for (int i = 0; i < 3; i++)
		{
			// At the rate shown above, life falls by 0.3 in 0.6 s, so the remaining 0.4 is used up
			// within the first of these seconds.
			PlayerLoop.Frame(1);
		}
		Assert.Equal(0, water.WaveHeight(water.waveOrigin.position + new Vector3(9, 0, 0)));
	}
}
