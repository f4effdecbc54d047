using System.Collections.Generic;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// <para>RecursiveBacktracking</para>
    /// <para>Carves a perfect maze: one path between any two cells.</para>
    /// </summary>
    public class RecursiveBacktracking : MazeAlgorithm
    {
        public override void CreateMaze()
        {
            base.CreateMaze();

            // Depth first from a random cell, backing up along the stack when no unvisited
            // neighbour is left.
            Stack<MazeCell> _visitedCells = new Stack<MazeCell>();
            MazeCell _startCell = Maze[Random.Range(0, (int)MazeSize.x), Random.Range(0, (int)MazeSize.y)];
            _startCell.IsVisited = true;
            _visitedCells.Push(_startCell);

            while (_visitedCells.Count > 0)
            {
                MazeCell _currentCell = _visitedCells.Peek();
                List<MazeCellSide> _freeSides = new List<MazeCellSide>();
                foreach (MazeCellSide _side in new[] { MazeCellSide.Right, MazeCellSide.Left, MazeCellSide.Down, MazeCellSide.Up })
                {
                    MazeCell _neighbour = GetNeighbour(_currentCell, _side);
                    if (_neighbour != null && !_neighbour.IsVisited)
                    {
                        _freeSides.Add(_side);
                    }
                }

                if (_freeSides.Count == 0)
                {
                    _visitedCells.Pop();
                    continue;
                }

                MazeCellSide _carveSide = _freeSides[Random.Range(0, _freeSides.Count)];
                MazeCell _nextCell = GetNeighbour(_currentCell, _carveSide);

                // Sides come in pairs (Right/Left, Down/Up), so flipping the lowest bit gives the
                // neighbour's side that faces this cell.
                _currentCell.CellSides[(int)_carveSide].SetActive(false);
                _nextCell.CellSides[(int)_carveSide ^ 1].SetActive(false);

                _nextCell.IsVisited = true;
                _visitedCells.Push(_nextCell);
            }
        }

        /// <summary>
        /// Row 0 is the top row, so Down adds one to y. Null past the edge.
        /// </summary>
        private MazeCell GetNeighbour(MazeCell _cell, MazeCellSide _side)
        {
            int _x = (int)_cell.CellPos.x + (_side == MazeCellSide.Right ? 1 : _side == MazeCellSide.Left ? -1 : 0);
            int _y = (int)_cell.CellPos.y + (_side == MazeCellSide.Down ? 1 : _side == MazeCellSide.Up ? -1 : 0);

            if (_x < 0 || _y < 0 || _x >= MazeSize.x || _y >= MazeSize.y)
            {
                return null;
            }
            return Maze[_x, _y];
        }
    }
}
