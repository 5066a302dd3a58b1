using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Samples the collider at a grid of voxel points and, each physics step, pushes every submerged
/// point up with a share of the Archimedes force plus a velocity damping term.
/// </summary>
public class Buoyancy : MonoBehaviour
{
	public float density = 500.0f;
	public int slicesPerAxis = 2;
	public int voxelsLimit = 16;
	public bool isConcave = false;

	private const float DAMPFER = 0.1f;
	private const float WATER_DENSITY = 1000.0f;

	private float voxelHalfHeight;
	private Vector3 localArchimedesForce;
	private List<Vector3> voxels;
	private bool isMeshCollider = false;
	private List<Vector3[]> forces; // magnitude = force/mass

	public static float waterLevel = -7.5f;
	public static float timeSpeed = 0.25f;
	public static float time = 0;
	private static int timeFrame = -1;
	
	// Use this for initialization
	void Start()
	{
		forces = new List<Vector3[]>();

		// Temporarily set the rotation of this object to identity while we slice the colliders.
		Quaternion originalRotation = transform.rotation;
		Vector3 originalPos = transform.position;

		// The bounds read below are world-axis boxes, so with identity rotation and zero position
		// they match the object's own axes and the voxel grid follows the object.
		transform.rotation = Quaternion.identity;
		transform.position = Vector3.zero;

		// Create a rough estimate of the volume for the sake of "Archimedes" force
		if (this.collider == null)
		{
			gameObject.AddComponent<MeshCollider>();
			Debug.LogWarning(string.Format("[Buoyancy.cs] Object \"{0}\" had no collider. MeshCollider has been added.", name));
		}

		isMeshCollider = null != GetComponent<MeshCollider>();

		Bounds bounds = collider.bounds;
		if (bounds.size.x < bounds.size.y)
			voxelHalfHeight = bounds.size.x;
		else
			voxelHalfHeight = bounds.size.y;
		
		if (bounds.size.z < voxelHalfHeight)
			voxelHalfHeight = bounds.size.z;

		// Half of one slice of the thinnest side. For bounds 4 x 2 x 6 with 2 slices: 2 / (2 * 2)
		// = 0.5.
		voxelHalfHeight /= (2 * slicesPerAxis);


		// Slice the object's collider into voxels with centers of mass
		if (this.rigidbody == null)
		{
			gameObject.AddComponent<Rigidbody>();
			Debug.LogWarning(string.Format("[Buoyancy.cs] Object \"{0}\" had no Rigidbody. Rigidbody has been added.", name));
		}

		rigidbody.centerOfMass = new Vector3(0, -bounds.extents.y * 0, 0) + transform.InverseTransformPoint(bounds.center);
		// Inside-tests are used only when the collider is a MeshCollider and isConcave is set;
		// otherwise every grid cell counts.
		voxels = SliceIntoVoxels(isMeshCollider && isConcave);

		// Restore the rotation
		transform.rotation = originalRotation;
		transform.position = originalPos;

		// Calculate bouyancy force for each individual voxel
		float volume = rigidbody.mass / density;

		// reduce the number of voxels if necessary
		WeldPoints(voxels, voxelsLimit);

		// The full buoyant force is the weight of displaced water. For mass 500 and density 500,
		// volume is 1 and the force is 1000 * 9.81 * 1 = 9810.
		float archimedesForceMagnitude = WATER_DENSITY * Mathf.Abs(Physics.gravity.y) * volume;
		// This divides by the count after welding, so the shares add up to the full force when all
		// points are under water. slicesPerAxis must be at least 1 or the count can be zero.
		localArchimedesForce = new Vector3(0, archimedesForceMagnitude, 0) / voxels.Count;
		Debug.Log(string.Format("[Buoyancy.cs] Name=\"{0}\" volume={1:0.0}, mass={2:0.0}, density={3:0.0}", name, volume, rigidbody.mass, density));
	}

	private List<Vector3> SliceIntoVoxels(bool concave)
	{
		// Capacity is the full grid, for example 2 slices gives 8 points.
		List<Vector3> points = new List<Vector3>(slicesPerAxis * slicesPerAxis * slicesPerAxis);

		// For concave objects, check if each voxel's center is actually inside collider
		if (concave)
		{
			MeshCollider mc = GetComponent<MeshCollider>();

			bool originalConvexState = mc.convex;
			// The rays test against the real mesh rather than its convex hull, so points inside
			// hollows are rejected. The original setting is restored below.
			mc.convex = false;

			Bounds bounds = collider.bounds;

			for (int x = 0; x < slicesPerAxis; x++)
			{
				for (int y = 0; y < slicesPerAxis; y++)
				{
					for (int z = 0; z < slicesPerAxis; z++)
					{
						// World position
						float axisX = bounds.min.x + bounds.size.x / slicesPerAxis * (0.5f + x);
						// This is a cell centre: min + size / n * (0.5 + i). For size 4 and 2
						// slices the offsets are 1 and 3.
						float axisY = bounds.min.y + bounds.size.y / slicesPerAxis * (0.5f + y);
						float axisZ = bounds.min.z + bounds.size.z / slicesPerAxis * (0.5f + z);

						// Local position
						Vector3 localPos = transform.InverseTransformPoint(new Vector3(axisX, axisY, axisZ));

						if (PointIsInsideMeshCollider(mc, localPos))
							points.Add(localPos);
					}
				}
			}

			// If there are no inner points found, add the collider's center
			if (points.Count == 0)
				points.Add(transform.InverseTransformPoint(bounds.center));

			// Restore original state of collider
			mc.convex = originalConvexState;
		}
		else // Take collider's bounding box
		{
			Bounds bounds = GetComponent<Collider>().bounds;
		
			for (int x = 0; x < slicesPerAxis; x++)
			{
				for (int y = 0; y < slicesPerAxis; y++)
				{
					for (int z = 0; z < slicesPerAxis; z++)
					{
						// World position
						float axisX = bounds.min.x + bounds.size.x / slicesPerAxis * (0.5f + x);
						float axisY = bounds.min.y + bounds.size.y / slicesPerAxis * (0.5f + y);
						float axisZ = bounds.min.z + bounds.size.z / slicesPerAxis * (0.5f + z);
	
						// Local position
						Vector3 localPos = transform.InverseTransformPoint(new Vector3(axisX, axisY, axisZ));
	
						points.Add(localPos);
					}
				}
			}
		}

		return points;
	}

	/// <summary>
	/// A point counts as inside only if rays cast toward it from 1000 units away along all six axes
	/// hit the collider. The 1000 comes from WATER_DENSITY, reused as a distance.
	/// </summary>
	private static bool PointIsInsideMeshCollider(Collider c, Vector3 p)
	{
		Vector3[] directions = new Vector3[] { Vector3.up, Vector3.down, Vector3.left, Vector3.right, Vector3.forward, Vector3.back };
		RaycastHit hitInfo;
		foreach (Vector3 direction in directions)
			if (!c.Raycast(new Ray(p - direction * WATER_DENSITY, direction), out hitInfo, WATER_DENSITY))
				return false;

		return true;
	}

	/// <summary>
	/// All pairs are compared, which is O(n^2). Indices default to 0 and 1, and secondIndex is
	/// always greater than firstIndex.
	/// </summary>
	private static void FindClosestPoints(IList<Vector3> list, out int firstIndex, out int secondIndex)
	{
		float minDistance = float.MaxValue;
		float maxDistance = float.MinValue;

		firstIndex = 0;
		secondIndex = 1;
		for (int i = 0; i < list.Count - 1; i++)
		{
			for (int j = i + 1; j < list.Count; j++)
			{
				float d = Vector3.Distance(list[i], list[j]);
				if (d < minDistance)
				{
					minDistance = d;
					firstIndex = i;
					secondIndex = j;
				}

				if (d > maxDistance)
					maxDistance = d;
			}
		}
	}

	/// <summary>
	/// Merges the closest pair into their midpoint until no more than targetCount remain. For
	/// example 27 points with a limit of 16 take 11 merges. Lists of 2 or fewer, or a target below
	/// 2, are left unchanged.
	/// </summary>
	private static void WeldPoints(IList<Vector3> list, int targetCount)
	{
		if (list.Count <= 2 || targetCount < 2)
			return;

		while (list.Count > targetCount)
		{
			int firstIndex;
			int secondIndex;
			FindClosestPoints(list, out firstIndex, out secondIndex);

			Vector3 newPoint = (list[firstIndex] + list[secondIndex]) * 0.5f;
			// The higher index goes first so that firstIndex still points at the same element.
			list.RemoveAt(secondIndex); // This one has larger index
			list.RemoveAt(firstIndex);
			list.Add(newPoint);
		}
	}

	private float GetWaterLevel(float x, float z)
	{

		// This also overwrites the shared static waterLevel. The wave varies only along x,
		// swinging 0.25 around -7.5; z has no effect.
		waterLevel = (Mathf.Sin(x * 0.05f + time) * 0.25f) - 7.5f;
		return waterLevel;
	}

	void FixedUpdate()
	{

		forces.Clear();
		foreach (Vector3 v in voxels)
		{
			// Position in world space, where Archimedes force should be applied
			Vector3 wp = transform.TransformPoint(v);

			float waterLevel = GetWaterLevel(wp.x, wp.z);

			// Test whether low part of the voxel is underwater
			if (wp.y - voxelHalfHeight < waterLevel)
			{
				// Depth immersed is interpolated from -voxelHalfHeight...voxelHalfHeight to 0...1
				// Clamped with [0...1]
				float k = (waterLevel - wp.y) / (2 * voxelHalfHeight) + 0.5f;

				if (k > 1)
					k = 1;
				else if (k < 0)
					k = 0;

				Vector3 velocityAtPoint = rigidbody.GetPointVelocity(wp);
				// Scaling by mass makes the damping deceleration the same for any mass.
				Vector3 dampingForce = -velocityAtPoint * DAMPFER * rigidbody.mass;
				// sqrt lifts partial immersion: half immersed gives about 0.71 of the full share.
				Vector3 bouyancyForce = dampingForce + Mathf.Sqrt(k) * localArchimedesForce;

				rigidbody.AddForceAtPosition(bouyancyForce, wp);
				// These are kept only for the gizmo drawing.
				forces.Add(new Vector3[] { wp, bouyancyForce });
			}
		}



	}

	private void Update()
	{
		// The waves' time is shared, so it advances once a frame however many objects float.
		if (timeFrame != Time.frameCount)
		{
			timeFrame = Time.frameCount;
			time += Time.deltaTime * timeSpeed;
		}
	}

	void OnDrawGizmos()
	{
		if (voxels == null || forces == null)
			return;

		Gizmos.color = Color.yellow;
		foreach (Vector3 v in voxels)
			Gizmos.DrawCube(transform.TransformPoint(v), new Vector3(0.05f, 0.05f, 0.05f));


		Gizmos.color = Color.cyan;
		foreach (Vector3[] arr in forces)
		{
			Gizmos.DrawCube(arr[0], new Vector3(0.05f, 0.05f, 0.05f));
			// The drawn length is force per unit mass, matching the note on forces.
			Gizmos.DrawLine(arr[0], arr[0] + arr[1] / rigidbody.mass);
		}

		// This needs CameraScript.gameCamera to have been found.
		Ray ray = CameraScript.gameCamera.camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, WATER_DENSITY))
		{
			Gizmos.DrawSphere(new Vector3(hit.point.x, GetWaterLevel(hit.point.x, hit.point.z), hit.point.z), 0.25f);
		}
	}
}
