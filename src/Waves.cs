/*
 * Animates a water mesh. Start groups vertices that share a position, orders the groups by x,
 * jitters each group sideways and precomputes a sine map and a Perlin noise map per group. Each
 * frame, Update sets every group's height from blended noise plus a ping-pong wave, writes the
 * vertices back and recalculates normals.
 */
using System.Collections.Generic;
using UnityEngine;

public struct Wave
{
	public float waveHeight;
	public float noise;

	public Wave(float wave, float n)
	{
		waveHeight = wave;
		noise = n;
	}
}

public class Waves : MonoBehaviour
{
	[SerializeField] float vertexPostitionRandomization;
	[SerializeField] float noiseSpeed;
	[SerializeField] float noiseMapStrenght;
	[SerializeField] float noiseMapScale;
	[SerializeField] float waveSpeed;
	[SerializeField] float waveFrequency;
	[SerializeField] float waveAmplitude;

	Mesh mesh;

	List<List<int>> flatVertices;

	Vector3[] vertices;
	float[] waveMap;
	float[] noiseMap;
	int size;

	int waveOffset;
	int noiseOffset;

	float wavePercent;
	float noisePercent;

	void Start()
	{
		flatVertices = new List<List<int>>();
		mesh = GetComponent<MeshFilter>().mesh;
		vertices = mesh.vertices;

		for (int i = 0; i < vertices.Length; i++)
		{
			// Indices already in a group are skipped, so each position forms exactly one group
			// whose copies move together and keep shared edges joined.
			if (IndexUnused(i))
			{
				var current = new List<int>();
				flatVertices.Add(current);

				current.Add(i);

				for (int j = i + 1; j < vertices.Length; j++)
				{
					if (vertices[i] == vertices[j])
					{
						current.Add(j);
					}
				}
			}
		}

		int count = 0;
		for (int i = 0; i < flatVertices.Count; i++)
		{
			if (Mathf.Approximately(vertices[flatVertices[i][0]].z, vertices[flatVertices[0][0]].z)) count++; //First height
		}

		//This is necessary to make waves follow in direction of wave
		for (int i = 0; i < flatVertices.Count; i++)
		{
			// Selection sort: each pass moves the group with the smallest x to position i,
			// breaking near-ties in favour of the larger z.
			int lowestIndex = -1;
			float lowestX = float.MaxValue;
			float lowestZ = float.MinValue;
			for (int j = i; j < flatVertices.Count; j++)
			{
				float x = vertices[flatVertices[j][0]].x;
				float z = vertices[flatVertices[j][0]].z;
				if (x < lowestX || (Mathf.Approximately(x, lowestX) && z > lowestZ))
				{
					lowestIndex = j;
					lowestX = x;
					lowestZ = z;
				}
			}

			if (lowestIndex != -1)
			{
				var temp = flatVertices[lowestIndex];
				flatVertices[lowestIndex] = flatVertices[i];
				flatVertices[i] = temp;
			}

			// One random horizontal offset per group, applied to all its copies so duplicate
			// vertices stay together.
			var randVector = new Vector3(Random.Range(-vertexPostitionRandomization, vertexPostitionRandomization), 0, Random.Range(-vertexPostitionRandomization, vertexPostitionRandomization));
			for (int j = 0; j < flatVertices[i].Count; j++)
			{
				vertices[flatVertices[i][j]] += randVector;
			}
		}

		GenerateWaves();
	}

	void GenerateWaves()
	{
		waveMap = new float[flatVertices.Count];
		noiseMap = new float[flatVertices.Count];

		for (int i = 0; i < flatVertices.Count; i++)
		{
			var vertex = vertices[flatVertices[i][0]];
			// The sine of x+z runs crests diagonally, and the noise is remapped from about 0..1 to
			// about -1..1.
			waveMap[i] = Mathf.Sin((vertex.x + vertex.z) * waveFrequency);
			noiseMap[i] = (Mathf.PerlinNoise(vertex.x * noiseMapScale, vertex.z * noiseMapScale) - 0.5f) * 2f;
		}
	}

	bool IndexUnused(int index)
	{
		for (int i = 0; i < flatVertices.Count; i++)
		{
			for (int j = 0; j < flatVertices[i].Count; j++)
			{
				if (flatVertices[i][j] == index)
				{
					return false;
				}
			}
		}

		return true;
	}

	void Update()
	{
		wavePercent += waveSpeed * Time.deltaTime;

		if (wavePercent >= 1f)
		{
			// The offset steps through 17 values, and each step shifts the map lookups by 17
			// groups.
			waveOffset = (waveOffset + 1) % 17;
			wavePercent = 0f;
		}

		noisePercent += noiseSpeed * Time.deltaTime;
		if (noisePercent >= 1f)
		{
			noiseOffset = (noiseOffset + 1) % 17;
			noisePercent = 0f;
		}

		for (int i = 0; i < flatVertices.Count; i++)
		{
			// Lookups wrap at the map length and blend between the current and the next offset by
			// the elapsed fraction.
			var waveHeight = Mathf.Lerp(waveMap[(i + 17 * waveOffset) % waveMap.Length], waveMap[(i + 17 * (waveOffset + 1)) % waveMap.Length], wavePercent) * waveAmplitude;
			var noise = Mathf.Lerp(noiseMap[(i + 17 * noiseOffset) % noiseMap.Length], noiseMap[(i + 17 * (noiseOffset + 1)) % noiseMap.Length], noisePercent) * noiseMapStrenght;
			// PingPong moves between 0 and waveFrequency, and centring and doubling turn that into
			// a height within ±waveFrequency×waveAmplitude. Example: frequency 2 and amplitude 0.1
			// give ±0.2.
			var pingPongVelocity = (Mathf.PingPong(vertices[flatVertices[i][0]].x + vertices[flatVertices[i][0]].z + Time.time * waveSpeed, waveFrequency) - waveFrequency / 2) * 2 * waveAmplitude;
			
			var targetY = noise + pingPongVelocity;
			for (int j = 0; j < flatVertices[i].Count; j++)
			{
				// Every copy of a position gets the same height.
				vertices[flatVertices[i][j]].y = targetY;
			}
		}

		mesh.vertices = vertices;
		// Normals are recomputed every frame so lighting follows the moving surface.
		mesh.RecalculateNormals();
	}
}
