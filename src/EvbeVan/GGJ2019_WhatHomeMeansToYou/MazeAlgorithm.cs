using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// <para>MazeAlgorithm.cs</para>
/// <para>Creates the grid of maze cells that maze algorithms work on.</para>
/// </summary>
namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// <para>MazeAlgorithm</para>
    /// <para>Base class for all maze algorithm generators.</para>
    /// </summary>
    public class MazeAlgorithm : MonoBehaviour
    {
        // Holds parent maze transform to be used
        [SerializeField]
        private Transform m_MazeTransform;
        /// <summary>
        /// Indexed [x, y]. Row y = 0 is the top row.
        /// </summary>
        private MazeCell[,] m_Maze;

        // The default maze size is 5x10
        private Vector2 m_MazeSize = new Vector2(5, 10);

        // Use this to space out each cell because they're a default unit in width and length
        private float m_CellSpacing = 1f;

        #region Properties
        /// <summary>
        /// <para>MazeTransform</para>
        /// <para>Property for parent maze transform.</para>
        /// </summary>
        public Transform MazeTransform
        {
            get { return m_MazeTransform; }
        }

        /// <summary>
        /// <para>MazeSize</para>
        /// <para>Property for maze width and height in cells.</para>
        /// </summary>
        public Vector2 MazeSize
        {
            get { return m_MazeSize; }
            // Takes effect on the next CreateMaze. Fractions are truncated when the array is
            // sized.
            set { m_MazeSize = value; }
        }

        /// <summary>
        /// <para>CellSpacing</para>
        /// <para>Property for cell spacing size.</para>
        /// </summary>
        public float CellSpacing
        {
            get { return m_CellSpacing; }
        }

        /// <summary>
        /// <para>Maze</para>
        /// <para>Property for the array of maze cells.</para>
        /// </summary>
        public MazeCell[,] Maze
        {
            get { return m_Maze; }
            set { m_Maze = value; }
        }
        #endregion

        #region Functions
        /// <summary>
        /// <para>CreateMaze</para>
        /// <para>Virtual function for maze logic to be called within each algorithm.</para>
        /// </summary>
        public virtual void CreateMaze()
        {
            // Rebuilds the whole grid from the current MazeSize on every call.
            InitiateMazeCells();
        }

        /// <summary>
        /// <para>InitiateMazeCells</para>
        /// <para>Iterates through the width/height of the maze to create a cell for each position.</para>
        /// </summary>
        private void InitiateMazeCells()
        {
            // Check if maze should be being regenerated, then destroy existing cells
            if (m_Maze != null)
            {
                // Old cells go back to the pool before the array is replaced. Otherwise they would
                // stay in the scene.
                foreach (MazeCell mazeCell in m_Maze)
                {
                    mazeCell.instance_destroy();
                }
            }

            // Create the array of cells
            m_Maze = new MazeCell[(int)m_MazeSize.x, (int)m_MazeSize.y];

            // Reset maze position to take into account the new cell pivot rather than having to worry about y centering
            m_MazeTransform.position = Vector2.zero;

            // Iterate through width and length
            for (int length = 0; length < m_MazeSize.y; length++)
            {
                // The parent sits at the origin during spawning, so world and local positions
                // match. Afterwards it is shifted to centre the grid: a 5x5 maze moves to (-2, 2).
                for (int width = 0; width < m_MazeSize.x; width++)
                {
                    // x grows right and rows grow downward, one CellSpacing apart.
                    GameObject newMazeWall = GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.MazeWall, new Vector2(width * m_CellSpacing, -length * m_CellSpacing), Quaternion.identity);
                    newMazeWall.transform.SetParent(m_MazeTransform);

                    // Set the local type here to overwrite the prefab
                    MazeCell mazeWallComponent = newMazeWall.GetComponent<MazeCell>();
                    // Pooled cells may come back with walls turned off from an earlier maze, so
                    // every wall is switched on again.
                    mazeWallComponent.NormalizeCell(new Vector2(width, length));
                    m_Maze[width, length] = mazeWallComponent; // Add to the multi-dimensional array
                }
            }

            // The center pivot needs to be moved in order for all cells to be considered the same from the start
            m_MazeTransform.position = new Vector2((-((m_MazeSize.x - 1) / 2f) * m_CellSpacing), ((m_MazeSize.y - 1) / 2f) * m_CellSpacing);
        }
        #endregion
    }
}
