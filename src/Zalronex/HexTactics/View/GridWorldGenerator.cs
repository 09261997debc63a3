/*
 * An editor-driven generator that fills a rectangular grid with locations and links them.
 * GenerateGrid clears the previous world and spawns every cell with an id derived from its
 * coordinates. A second pass, run once all cells exist, links each cell to its orthogonal
 * neighbours and, optionally, its diagonal ones.
 */
using UnityEngine;

namespace Zalronex.HexTactics.View
{
    public class GridWorldGenerator : BaseWorldGenerator
    {
        // -----------------------------------------------------------------
        // Fields ----------------------------------------------------------
        // -----------------------------------------------------------------
        [SerializeField]
        private int m_XSize = 7;

        [SerializeField]
        private int m_YSize = 5;

        [SerializeField]
        private float m_SpawnStep = 1.1f;

        /// <summary>
        /// When true, diagonal cells are linked too, giving up to 8 neighbours instead of 4. Corner
        /// (0,0), for example, gets 3 neighbours instead of 2.
        /// </summary>
        [SerializeField]
        private bool m_NeighbourByVertex = true;

        // -----------------------------------------------------------------
        // Methods ---------------------------------------------------------
        // -----------------------------------------------------------------
        [ContextMenu("Generate Grid")]
        public void GenerateGrid()
        {
            Clear();

            // Offsets by half the cell count so the grid starts around the origin. With a 7x5 grid
            // the first cell is at (-3.5, 0, -2.5). Because the step is 1.1, cell (6,4) lands at
            // (3.1, 0, 1.9).
            Vector3 startPosition = new Vector3(-m_XSize / 2.0f, 0, -m_YSize / 2.0f);

            for (int x = 0; x < m_XSize; x++)
            {
                for (int y = 0; y < m_YSize; y++)
                {
                    Vector3 pos = startPosition + new Vector3(x * m_SpawnStep, 0, y * m_SpawnStep);
                    int locationId = GenerateId(x, y);
                    SpawnLocation(pos, Quaternion.identity, locationId);
                }
            }

            // Links are made in a second pass because MakeNeighbour looks up both ends by id, so
            // every cell must already exist. MakeNeighbour is one-way, so each cell adds only its
            // own side, and the reverse link is made when the loop reaches the other cell.
            for (int x = 0; x < m_XSize; x++)
            {
                for (int y = 0; y < m_YSize; y++)
                {
                    // Each guard keeps the target cell inside the grid. Edge cells skip the
                    // directions that would leave it.
                    if (x < m_XSize - 1)
                    {
                        MakeNeighbour(GenerateId(x, y), GenerateId(x + 1, y));
                    }

                    if (y < m_YSize - 1)
                    {
                        MakeNeighbour(GenerateId(x, y), GenerateId(x, y + 1));
                    }

                    if (x >= 1)
                    {
                        MakeNeighbour(GenerateId(x, y), GenerateId(x - 1, y));
                    }

                    if (y >= 1)
                    {
                        MakeNeighbour(GenerateId(x, y), GenerateId(x, y - 1));
                    }

                    // The four diagonals use the same guards combined on both axes.
                    if (m_NeighbourByVertex)
                    {
                        if (x < m_XSize - 1 && y < m_YSize - 1)
                        {
                            MakeNeighbour(GenerateId(x, y), GenerateId(x + 1, y + 1));
                        }

                        if (x < m_XSize - 1 && y >= 1)
                        {
                            MakeNeighbour(GenerateId(x, y), GenerateId(x + 1, y - 1));
                        }

                        if (x >= 1 && y < m_YSize - 1)
                        {
                            MakeNeighbour(GenerateId(x, y), GenerateId(x - 1, y + 1));
                        }

                        if (x >= 1 && y >= 1)
                        {
                            MakeNeighbour(GenerateId(x, y), GenerateId(x - 1, y - 1));
                        }
                    }
                }
            }
        }

        private int GenerateId(int x, int y)
        {
            // Encodes (x, y) as x*100 + y, so (3, 4) becomes 304. Ids stay distinct only while y
            // is below 100.
            return x * 100 + y;
        }
    }
}
