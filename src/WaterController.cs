/*
 * Keeps a water mesh centred on the player every LateUpdate and displaces its vertices with Perlin
 * noise sampled at world position and time, so the surface scrolls as the player moves. Vertical
 * displacement comes from WaveHeight, which also adds expanding ring ripples from the shared
 * ripples list. AddRipple starts a DoRipple coroutine that grows and fades one ripple, then
 * removes it. The boat's pitch and roll come from comparing WaveHeight at its front/back and
 * left/right marker points. Start must run before LateUpdate, since it sets the static instance
 * and caches the base vertices.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WaterController : MonoBehaviour
{
	public static WaterController instance;

	public MeshFilter meshFilter;

	public int seed;

	[Header("Player")]
	public Transform player;			// Reference to your player
	public Transform pitchRollTransform;
	public Transform boatBack;
	public Transform boatFront;
	public Transform boatLeft;
	public Transform boatRight;
	public float pitchRollMultiplier = 1;

	[Header("Ripples")]
	public Transform waveOrigin;

	[Header("verticle Movment")]
	public float verticleScale = 4.56f;
	public float verticleSpeed = 1f;
	public float verticleHeight = 2f;

	[Header("plane Movment")]
	public float planeScale = 4.56f;
	public float planeSpeed = 1f;
	public float planeHeight = 2f;

	public float ripplLifespan = 2f;
	public float rippleMagnitude = 2f;
	public float rippleWidth = 4f;
	public float rippleSpeed = 5f;

	private List<WaterRipple> ripples = new List<WaterRipple>();

	private Vector3[] verticies;
	private Vector3[] newVertices;

	private void Start()
	{
		instance = this;
		verticies = meshFilter.mesh.vertices;
		newVertices = meshFilter.mesh.vertices;
	}

	private void LateUpdate()
	{
		MoveMesh();
		DistortMesh();
		BoatWaterBob();
	}

	private void MoveMesh()
	{
		this.transform.position = player.position;
	}

	private void DistortMesh()
	{
		if (meshFilter != null)
		{
			// Re-caches the undistorted vertices when the vertex count changes; otherwise offsets
			// are applied to the original positions each frame rather than accumulating.
			if (verticies.Length != meshFilter.mesh.vertexCount)
			{
				verticies = meshFilter.mesh.vertices;
				newVertices = meshFilter.mesh.vertices;
			}
			for (int i = 0; i < verticies.Length; i++)
			{
				// The x and z offsets sample the same noise, with the z sample shifted by 100 in
				// both inputs so the two axes don't move together; subtracting 0.5 centres each
				// offset around zero before scaling by planeHeight.
				Vector3 offset = new Vector3(
				(Mathf.PerlinNoise(((verticies[i].x + player.position.x) * planeScale) + (Time.timeSinceLevelLoad * planeSpeed) + seed, ((verticies[i].z + player.position.z) * planeScale) + (Time.timeSinceLevelLoad * planeSpeed) + seed) - 0.5f) * planeHeight,
				WaveHeight(verticies[i] + player.position),
				(Mathf.PerlinNoise(((verticies[i].x + player.position.x) * planeScale) + (Time.timeSinceLevelLoad * planeSpeed) + seed + 100, ((verticies[i].z + player.position.z) * planeScale) + (Time.timeSinceLevelLoad * planeSpeed) + seed + 100) - 0.5f) * planeHeight);

				newVertices[i] = verticies[i] + offset;
			}
			meshFilter.mesh.vertices = newVertices;
			meshFilter.mesh.RecalculateNormals();
		}
	}

	private void BoatWaterBob()
	{
		if(pitchRollTransform != null && boatBack != null && boatFront != null && boatRight != null && boatLeft != null)
		{
			// Pitch uses the front/back pair and roll uses the left/right pair, each scaled by
			// pitchRollMultiplier.
			pitchRollTransform.localEulerAngles = new Vector3(
				BoatPitchAngle(boatFront.position, boatBack.position),
				0,
				BoatPitchAngle(boatLeft.position, boatRight.position)) * pitchRollMultiplier;
			pitchRollTransform.localPosition = new Vector3(0, WaveHeight(player.position), 0);
		}
	}

	private float BoatPitchAngle(Vector3 _side1, Vector3 _side2)
	{
		// The slope's angle: the arctangent of the height difference over the horizontal x/z
		// distance between the two points.
		return (Mathf.Atan((WaveHeight(_side1) - WaveHeight(_side2)) /
			new Vector2(_side1.x - _side2.x, _side1.z - _side2.z).magnitude)) * Mathf.Rad2Deg;
	}

	public float WaveHeight(Vector3 _position)
	{
		// Layer 1: the broad ocean wave pattern
		float waveHeight = (Mathf.PerlinNoise((_position.x * verticleScale) + (Time.timeSinceLevelLoad * verticleSpeed) + seed, (_position.z * verticleScale) + (Time.timeSinceLevelLoad * verticleSpeed) + seed) - 0.5f) * verticleHeight;

		// Layer 2: the active ripples
		float level;

		for (int i = 0; i < ripples.Count; i++)
		{
			if ((_position - ripples[i].origin).magnitude < ripples[i].leadingEdge)
			{
				level = ripples[i].leadingEdge - (_position - ripples[i].origin).magnitude;
				// Only the band within width behind the leading edge is raised; e.g. width 4 and
				// level 2 give sin(π/2)/2+0.5 = 1, so the full magnitude times lifeRemaining is
				// added.
				if ( level <= ripples[i].width)
				{
					waveHeight += ((Mathf.Sin(1 / ripples[i].width * level * Mathf.PI)) / 2 + 0.5f) * ripples[i].magnitude * ripples[i].lifeRemaining;
				}
			}
		}

		return waveHeight;
	}

	public void AddRipple(float _power)
	{
		StartCoroutine(DoRipple(waveOrigin.position, ripplLifespan, rippleMagnitude * _power, rippleWidth, rippleSpeed));
	}

	IEnumerator rippleTest(float _power)
	{
		while (this.gameObject)
		{
			AddRipple(1);
			yield return new WaitForSeconds(3);
		}
	}

	public IEnumerator DoRipple(Vector3 _origin, float _lifespan, float _magnitude, float _width, float _speed)
	{
		WaterRipple thisRipple = new WaterRipple
		{
			origin = _origin,
			magnitude = _magnitude,
			width = _width,
			leadingEdge = 0,
			lifeRemaining = 1,
		};
		ripples.Add(thisRipple);

		while (thisRipple.lifeRemaining > 0)
		{
			// lifeRemaining falls from 1 to 0 over _lifespan seconds while the edge moves outward
			// at _speed; e.g. lifespan 2 at 60 fps loses about 1/120 per frame.
			thisRipple.lifeRemaining -= 1 / _lifespan * Time.deltaTime;
			thisRipple.leadingEdge += Time.deltaTime * _speed;

			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();

		ripples.Remove(thisRipple);
	}
}

/// <summary>
/// DoRipple changes its ripple's fields in place while WaveHeight reads the same object from the
/// list each frame, which works because WaterRipple is a class shared by reference.
/// </summary>
[Serializable]
public class WaterRipple
{
	public Vector3 origin;
	public float magnitude;
	public float leadingEdge;
	public float width;
	public float lifeRemaining;
}
