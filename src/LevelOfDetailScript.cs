/*
 * Whenever GameManager.Every(30) is true, measures the main camera's distance, scales it by
 * quality level, and then swaps meshes or toggles objects or renderers against the distances
 * thresholds. Lower quality levels inflate the distance so lower detail takes over sooner.
 */
using UnityEngine;

[AddComponentMenu("Rendering/Level of Detail Script")]
public class LevelOfDetailScript : MonoBehaviour
{
	public string name;
		
	public enum LODType { mesh, meshEnabled, otherEnabled, otherMeshEnabled };
	public LODType type;
	
	public Mesh[] meshLODs;
	public MeshFilter[] meshFilters;
	public GameObject[] otherEnable;

	[Range(0, 5000)]
	public float[] distances;
	
	void Start ()
	{	
	}
	
	void Update ()
	{
		if(GameManager.Every(30))
		{
			float tDist = Vector3.Distance(Camera.main.transform.position, transform.position);
			
			// At quality 0 an object 100 units away counts as 500; levels above 4 leave the
			// distance unchanged.
			if(QualitySettings.GetQualityLevel() == 0)
			{tDist *= 5;}
			if(QualitySettings.GetQualityLevel() == 1)
			{tDist *= 3;}
			if(QualitySettings.GetQualityLevel() == 2)
			{tDist *= 2;}
			if(QualitySettings.GetQualityLevel() == 3)
			{tDist *= 1;}
			if(QualitySettings.GetQualityLevel() == 4)
			{tDist *= 0.5f;}
			
			if(type == LODType.mesh)
			{
				// Picks the first threshold the distance is under, so distances should ascend and
				// line up with meshLODs; beyond every threshold the current mesh is kept.
				for (int i = 0; i < distances.GetLength(0); i++)
				{
					if (tDist < distances[i])
					{
						foreach(MeshFilter meshFilter in meshFilters)
						{
							meshFilter.mesh = meshLODs[i];
						}
						break;
					}
				}
			}
			
			if(type == LODType.otherEnabled)
			{
				// These modes read only distances[0]: farther hides, nearer shows.
				if(tDist > distances[0])
				{
					foreach(GameObject other in otherEnable)
					{
						other.SetActive(false);
					}
				}
				else
				{
					foreach(GameObject other in otherEnable)
					{
						other.SetActive(true);
					}
				}
			}
			
			if(type == LODType.meshEnabled)
			{
				if(tDist > distances[0])
				{
					GetComponent<MeshRenderer>().enabled = false;
				}
				else
				{
					GetComponent<MeshRenderer>().enabled = true;
				}
			}
			
			if(type == LODType.otherMeshEnabled)
			{
				if(tDist > distances[0])
				{
					foreach(GameObject other in otherEnable)
					{
						other.GetComponent<MeshRenderer>().enabled = false;
					}
				}
				else
				{
					foreach(GameObject other in otherEnable)
					{
						other.GetComponent<MeshRenderer>().enabled = true;
					}
				}
			}
		}
	}
	
	void OnDrawGizmosSelected()
	{
		foreach( float radius in distances ){
			// Larger radii draw brighter red, from 0.4 at zero up to 1.4 at 5000.
			float colour = (radius / 5000)+0.4f;
			Gizmos.color = new Color (colour, 0, 0);
			Gizmos.DrawWireSphere(this.transform.position, radius);
		}
	}
}
