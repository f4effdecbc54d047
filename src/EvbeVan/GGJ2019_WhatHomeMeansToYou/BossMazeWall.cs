using UnityEngine;

/// <summary>
/// <para>BossMazeWall.cs</para>
/// <para>Maze cell used in Boss Battle Screen.</para>
/// </summary>
namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// Adds no members and behaves exactly as MazeCell.
    /// </summary>
    public class BossMazeWall : MazeCell
    {
        
    }
}
