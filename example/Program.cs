// The start: plays the engine's part and no more. It builds the scene in code as the editor would,
// runs 13 s of frames and prints what each job did.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

Transform At(float x, float z)
{
	Transform transform = new GameObject().transform;
	transform.position = new Vector3(x, 0, z);
	return transform;
}

WaterController water = new GameObject().AddComponent<WaterController>();
water.meshFilter = water.gameObject.AddComponent<MeshFilter>();
Vector3[] grid = new Vector3[25];
for (int i = 0; i < grid.Length; i++)
{
	// i % 5 - 2 and i / 5 - 2 place the 25 points on a 5 by 5 grid from -2 to 2 in x and z. i = 12
	// gives (0, 0, 0), the centre, which is the vertex printed each second.
	grid[i] = new Vector3(i % 5 - 2, 0, i / 5 - 2);
}
water.meshFilter.mesh.vertices = grid;
water.player = At(0, 0);
water.pitchRollTransform = At(0, 0);
// Each opposite pair of markers is 2 units apart, around the player at the origin.
water.boatFront = At(0, 1);
water.boatBack = At(0, -1);
water.boatLeft = At(-1, 0);
water.boatRight = At(1, 0);
water.waveOrigin = At(3, 0);
// A fixed point 1.5 along z from the wave origin; its height is printed each second.
Vector3 crossed = new Vector3(3, 0, 1.5f);

GameUI ui = new GameObject().AddComponent<GameUI>();
ui.slider = ui.gameObject.AddComponent<Slider>();
ui.healthSlider = ui.gameObject.AddComponent<Slider>();
ui.healthSlider.maxValue = 100;
ui.anim = ui.gameObject.AddComponent<Animator>();
// The effect starts on an inactive object, and the stub's Play does nothing while its object is
// inactive.
ui.fullEFX = new GameObject { active = false }.AddComponent<ParticleSystem>();

SlideShow show = new GameObject().AddComponent<SlideShow>();
show.screen = show.gameObject.AddComponent<Image>();
show.screens = new List<Sprite> { new Sprite { name = "Title" }, new Sprite { name = "Story" }, new Sprite { name = "Controls" } };

void Meter(Action call, [CallerArgumentExpression("call")] string text = null)
{
	call();
	// text holds the lambda's source, such as "() => ui.StartBreathMeter(10)", and [6..] drops the
	// leading "() => ".
	Console.WriteLine($"{text[6..]}: breath {ui.slider.value}/{ui.slider.maxValue}, trigger {ui.anim.trigger}, active {ui.breathIsActive}, effect playing {ui.fullEFX.isPlaying}; health {ui.healthSlider.value}");
}

Meter(() => ui.StartBreathMeter(10));
Meter(() => ui.UpdateBreathMeter(4));
Meter(() => ui.UpdateBreathMeter(-1));
Meter(() => ui.UpdateBreathMeter(12));
Meter(() => ui.CloseBreathMeter());
Meter(() => ui.UpdatehealthMeter(60));
Meter(() => ui.UpdatehealthMeter(-5));
Meter(() => ui.UpdatehealthMeter(150));

// 130 frames of 0.1 s make 13 s. frame % 10 prints once per simulated second, labelled frame / 10.
for (int frame = 1; frame <= 130; frame++)
{
	// The ripple comes at 1.5 s, between the prints for 1 s and 2 s.
	if (frame == 15)
	{
		water.AddRipple(1);
	}
	// The player and the markers move together by 0.05 in x and 0.02 in z each frame, 6.5 and 2.6
	// over the run. pitchRollTransform and waveOrigin stay put.
	foreach (Transform moving in new[] { water.player, water.boatFront, water.boatBack, water.boatLeft, water.boatRight })
	{
		moving.position = moving.position + new Vector3(0.05f, 0, 0.02f);
	}
	PlayerLoop.Frame(0.1f);
	if (frame % 10 == 0)
	{
		Transform boat = water.pitchRollTransform;
		Console.WriteLine($"{frame / 10,2} s: slide {show.screen.sprite.name}, water at {water.transform.position}, vertex {water.meshFilter.mesh.vertices[12]}, boat pitch {boat.localEulerAngles.x:F1} roll {boat.localEulerAngles.z:F1} height {boat.localPosition.y:F2}, wave at {crossed} {water.WaveHeight(crossed):F2}");
	}
}
