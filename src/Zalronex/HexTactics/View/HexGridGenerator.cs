/*
 * Builds a hexagonal board of tiles in cube coordinates, where each cell has x + y + z = 0 and
 * every coordinate lies within ±m_Size. A first pass spawns every cell with a sequential index and
 * records a coordinate key → index map. A second pass looks up each cell's six cube neighbours by
 * the same key and links those that exist, so off-board neighbours are skipped. With m_Size 4 the
 * board has 3·4·5 + 1 = 61 tiles.
 */
using Cubic.Core;
using Zalronex.HexTactics.Core;
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

using Zalronex.Core;

namespace Zalronex.HexTactics.View
{
	public class HexGridGenerator : BaseWorldGenerator
    {
		
		[SerializeField]
		private int m_Size = 4;


		[SerializeField]
		private float m_SpawnStep = 1.1f;


		public HexGridGenerator()
		{
		}


		/// <summary>
		/// Can be run from the component's context menu in the Unity editor.
		/// </summary>
		[ContextMenu("Generate Grid")]
		public void GenerateGrid()
		{
			Clear();

			DictionaryOnList<int, int> locationMap = new DictionaryOnList<int, int>();

			Vector3 center = Vector3.zero;
			float gridAspectRatio = Mathf.Sqrt(3f) / 2f;

			int index = 0;
			for (int x = -m_Size; x <= m_Size; x++)
			{
				for (int y = -m_Size; y <= m_Size; y++)
				{
					for (int z = -m_Size; z <= m_Size; z++)
					{
						if (x + y + z == 0)
						{
							// Simplifies to (x + y/2) * step, which shifts each row by half a
							// step. With step 1.1, cell (1, -1, 0) lands at X 0.55 and Z ≈ -0.95.
							// z follows from x and y and does not enter the position.
							float translationX = x * m_SpawnStep - (y * m_SpawnStep / 2) + (y) * m_SpawnStep;
							float translationZ = y * m_SpawnStep * gridAspectRatio;

							Vector3 offset = center + new Vector3(translationX, 0, translationZ);
							int spawnLocationIndex = index++;

							locationMap.Add(GenerateHash(new Vector3(x, y, z)), spawnLocationIndex);

							SpawnLocation(offset, Quaternion.identity, spawnLocationIndex);
						}
					}
				}
			}

			List<Vector3> neighbourCoords = new List<Vector3>(6);

			for (int x = -m_Size; x <= m_Size; x++)
			{
				for (int y = -m_Size; y <= m_Size; y++)
				{
					for (int z = -m_Size; z <= m_Size; z++)
					{
						if (x + y + z == 0)
						{
							int locationId = locationMap[GenerateHash(new Vector3(x, y, z))];

							neighbourCoords.Clear();
							neighbourCoords.Add(new Vector3(x + 1, y - 1, z));
							neighbourCoords.Add(new Vector3(x - 1, y + 1, z));
							neighbourCoords.Add(new Vector3(x + 1, y, z - 1));
							neighbourCoords.Add(new Vector3(x - 1, y, z + 1));
							neighbourCoords.Add(new Vector3(x, y + 1, z - 1));
							neighbourCoords.Add(new Vector3(x, y - 1, z + 1));

							for (int i = 0; i < neighbourCoords.Count; i++)
							{
								int neighbourLocationId = 0;
								// Each adjacent pair is visited from both of its cells, so
								// MakeNeighbour receives it once in each order.
								if (locationMap.TryGetValue(GenerateHash(neighbourCoords[i]), out neighbourLocationId))
									MakeNeighbour(locationId, neighbourLocationId);
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// The key is x*b*b + y*b + z, where b = 2*m_Size + 3 is the count of values a coordinate
		/// takes on the board and beside it, so no two coordinates share a key. For example, with
		/// m_Size 4, (1, -1, 0) gives 110.
		/// </summary>
		private int GenerateHash(Vector3 v)
		{
			int b = 2 * m_Size + 3;
			return (int)((v.x * b * b) + (v.y * b) + v.z);
		}

		private int GenerateId(int x, int y)
		{
			// Packs two values in base 100; for example, (3, 7) gives 307.
			return x * 100 + y;
		}

	}
}
