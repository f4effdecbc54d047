using UnityEngine;

/// <summary>
/// <para>The script contains model of Maze cell.</para>
/// </summary>
namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// <para>MazeCell</para>
    /// <para>Model for cells in Maze.</para>
    /// </summary>
    public class MazeCell : PooledObject
    {
        #region Serialized
        /// <summary>
        /// <para>CellSides should contain 4 sides of wall:</para>
        /// <para>CellSide[0] = Right</para>
        /// <para>CellSide[1] = Left</para>
        /// <para>CellSide[2] = Down</para>
        /// <para>CellSide[3] = Up</para>
        /// </summary>
        [SerializeField]
        private GameObject[] m_CellSides;
        #endregion
        /// <summary>
        /// Grid index in the maze array, not a world position.
        /// </summary>
        private Vector2 m_cellPos;
        /// <summary>
        /// Cleared in NormalizeCell so a reused pooled cell starts unvisited.
        /// </summary>
        private bool m_isVisited;

        #region Properties
        /// <summary>
        /// <para>CellPos</para>
        /// <para>Property for link to cell's position in maze array.</para>
        /// </summary>
        public Vector2 CellPos
        {
            get { return m_cellPos; }
            set { m_cellPos = value; }
        }

        /// <summary>
        /// <para>CellSides</para>
        /// <para>Property for link to the array that contains sides of the cell.</para>
        /// </summary>
        public GameObject[] CellSides
        {
            // BossBattleScript reads indexes 0 to 3 directly, so the array needs four entries in
            // the documented order.
            get { return m_CellSides; }
            set { m_CellSides = value; }
        }

        /// <summary>
        /// <para>IsVisited</para>
        /// <para>Property for single value that decides whether the cell is visited by maze algorithm or not.</para>
        /// </summary>
        public bool IsVisited
        {
            get { return m_isVisited; }
            set { m_isVisited = value; }
        }
        #endregion

        /// <summary>
        /// Resets a pooled cell: all walls active, new grid index, not visited.
        /// </summary>
        public void NormalizeCell(Vector2 _newPos)
        {
            foreach(GameObject mazeSide in m_CellSides)
            {
                mazeSide.SetActive(true);
            }

            m_cellPos = _newPos;
            m_isVisited = false;
        }
    }
}
