namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// In MazeCell.CellSides' order, so a side is also its index there.
    /// </summary>
    public enum MazeCellSide
    {
        Right,
        Left,
        Down,
        Up
    }
}
