/*
 * Test helpers that build the example scene, step the engine frame by frame and press or release
 * keys, so tests can act as a player. At opens a panel, Until, Tap and Hold advance time around
 * key presses, and Steer, Nearest and Through choose where to move. Tests in the assembly run one
 * at a time.
 */
using System;
using System.Linq;
using EvbeVan.GGJ2019_WhatHomeMeansToYou;
using EvbeVan.GGJ2019_WhatHomeMeansToYou.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the example's scene as a player would.
    /// </summary>
    static class Play
    {
        public static GameScene At(Panels panel)
        {
            GameScene scene = GameScene.Build();
            scene.PanelController.ChangePanel(panel, true);
            // One frame is stepped after switching, so the returned scene has already run a frame
            // on the chosen panel.
            Engine.Step();
            return scene;
        }

        public static void Until(Func<bool> condition, float maxSeconds = 30, Action eachFrame = null)
        {
            // The condition is checked before each frame, so if it already holds, no frame is
            // stepped; t sums each frame's deltaTime.
            for (float t = 0; !condition(); t += Time.deltaTime)
            {
                Assert.True(t < maxSeconds, "timed out");
                eachFrame?.Invoke();
                Engine.Step();
            }
        }

        public static void Tap(KeyCode key)
        {
            // The key stays down for exactly one stepped frame.
            Input.Press(key);
            Engine.Step();
            Input.Release(key);
        }

        public static void Hold(KeyCode key, float seconds)
        {
            Input.Press(key);
            Engine.Run(seconds);
            Input.Release(key);
        }

        /// <summary>
        /// Holds the arrows that bring who towards where.
        /// </summary>
        public static void Steer(Transform who, Vector2 where)
        {
            // Keys held from an earlier call are released first, so only this call's arrows stay
            // down.
            Input.ReleaseAll();
            Vector2 delta = where - (Vector2)who.position;
            // A 0.1 dead zone per axis: a delta of (0.5, -0.05) presses only RightArrow.
            if (delta.x > 0.1f) Input.Press(KeyCode.RightArrow);
            if (delta.x < -0.1f) Input.Press(KeyCode.LeftArrow);
            if (delta.y > 0.1f) Input.Press(KeyCode.UpArrow);
            if (delta.y < -0.1f) Input.Press(KeyCode.DownArrow);
        }

        public static Vector2 Nearest<T>(Transform from, Func<T, bool> which) where T : Component
        {
            // With no match, this falls back to from's own position, so steering there presses no
            // arrow.
            return UnityEngine.Object.FindObjectsOfType<T>().Where(which).Select(c => (Vector2)c.transform.position)
                .OrderBy(p => (p - (Vector2)from.position).magnitude).DefaultIfEmpty((Vector2)from.position).First();
        }

        // In MazeCell.CellSides' order: Right, Left, Down, Up; row 0 is the top row.
        static readonly (int x, int y)[] Steps = { (1, 0), (-1, 0), (0, 1), (0, -1) };

        /// <summary>
        /// The cell one side over, if the walls of both cells between them are off.
        /// </summary>
        public static (int x, int y)? Through(MazeCell[,] maze, (int x, int y) from, int side)
        {
            (int x, int y) to = (from.x + Steps[side].x, from.y + Steps[side].y);
            bool inside = to.x >= 0 && to.y >= 0 && to.x < maze.GetLength(0) && to.y < maze.GetLength(1);
            // side ^ 1 swaps Right with Left and Down with Up, giving the neighbour's facing wall;
            // from (2,0) going Up leads to y = -1, so the result is null.
            return inside && !maze[from.x, from.y].CellSides[side].activeSelf && !maze[to.x, to.y].CellSides[side ^ 1].activeSelf ? to : ((int, int)?)null;
        }

        /// <summary>
        /// Counts the lines that contain clip anywhere in them.
        /// </summary>
        public static int Heard(string clip) => AudioSource.lines.Count(l => l.Contains(clip));

        public static GameController Game => GenericSingleton<GameController>.instance;
        public static Panels Panel => GenericSingleton<PanelController>.instance.CurrentPanel;
    }
}
