/*
 * Drives the boss-battle panel of a freshly built scene with simulated arrow-key taps and checks
 * where the maze player ends up. CellAt finds the player's or target's cell by matching world
 * positions against every maze cell. Play.Through, given a cell and a side index, yields the
 * neighbouring cell when an opening leads there, or null, and all three tests predict moves from
 * it. The third test solves ten mazes in a row by breadth-first search over those openings, then
 * follows the final explosion and the blue-screen music to the switch to the epilogue.
 */
using System.Collections.Generic;
using System.Linq;
using EvbeVan.GGJ2019_WhatHomeMeansToYou;
using EvbeVan.GGJ2019_WhatHomeMeansToYou.Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BossBattleTests
    {
        // In MazeCell.CellSides' order: Right, Left, Down, Up; row 0 is the top row.
        static readonly KeyCode[] Keys = { KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.UpArrow };

        static (int x, int y) CellAt(GameScene scene, Transform who)
        {
            // Single throws unless exactly one cell has the same world position, so every lookup
            // also asserts that the piece stands exactly on one cell.
            MazeCell cell = scene.Maze.Maze.Cast<MazeCell>().Single(c => c.transform.position == who.position);
            return ((int)cell.CellPos.x, (int)cell.CellPos.y);
        }

        /// <summary>
        /// While the ghost shows, the keys are reversed, so moving towards side 2 (Down) taps
        /// Keys[3], the up arrow; side ^ 1 swaps 0 with 1 and 2 with 3.
        /// </summary>
        static void TapSide(GameScene scene, int side) => Play.Tap(Keys[scene.Ghost.activeSelf ? side ^ 1 : side]);

        [Fact]
        public void EachKeyMovesOneCellExactlyThroughAnOpening()
        {
            GameScene scene = Play.At(Panels.BossBattle);
            var random = new System.Random(1);
            // At most 40 random taps, and none once the player stands on the target's cell.
            for (int i = 0; i < 40 && CellAt(scene, scene.MazePlayer) != CellAt(scene, scene.MazeTarget); i++)
            {
                Assert.False(scene.Ghost.activeSelf);
                (int x, int y) from = CellAt(scene, scene.MazePlayer);
                // blocked is the count of blocked-move sounds before the tap; a tap with no
                // opening must add exactly one, and a real move must add none.
                int side = random.Next(4), blocked = Play.Heard("snd_cantMoveMaze");
                (int x, int y)? to = Play.Through(scene.Maze.Maze, from, side);
                Play.Tap(Keys[side]);
                Assert.Equal(to ?? from, CellAt(scene, scene.MazePlayer));
                Assert.Equal(blocked + (to.HasValue ? 0 : 1), Play.Heard("snd_cantMoveMaze"));
            }
        }

        [Fact]
        public void WhileTheGhostShowsEachKeyGoesTheOppositeWay()
        {
            GameScene scene = Play.At(Panels.BossBattle);
            // Waits for the ghost's first appearance, after which each of the four keys must move
            // the player through the opposite side, as TapSide assumes.
            Play.Until(() => scene.Ghost.activeSelf);
            Assert.Equal(1, Play.Heard("snd_ghostGlimpse"));
            for (int side = 0; side < 4; side++)
            {
                (int x, int y) from = CellAt(scene, scene.MazePlayer);
                Play.Tap(Keys[side]);
                Assert.Equal(Play.Through(scene.Maze.Maze, from, side ^ 1) ?? from, CellAt(scene, scene.MazePlayer));
            }
        }

        [Fact]
        public void TenMazesOfGrowingSizeThenTheBlueScreenAndTheEpilogue()
        {
            GameScene scene = Play.At(Panels.BossBattle);
            // The expected size of each of the ten mazes in turn: three of 5 by 5, four of 7 by 7,
            // three of 9 by 9.
            foreach (int size in new[] { 5, 5, 5, 7, 7, 7, 7, 9, 9, 9 })
            {
                Assert.Equal(new Vector2(size, size), scene.Maze.MazeSize);
                (int x, int y) target = CellAt(scene, scene.MazeTarget);
                // Breadth-first search from the player's cell: cameFrom maps each reached cell to
                // the cell it came from and the side taken, and the search stops once the target
                // is reached, which gives a shortest route.
                var cameFrom = new Dictionary<(int, int), ((int x, int y) cell, int side)>();
                var queue = new Queue<(int x, int y)>(new[] { CellAt(scene, scene.MazePlayer) });
                while (!cameFrom.ContainsKey(target))
                {
                    (int x, int y) cell = queue.Dequeue();
                    for (int side = 0; side < 4; side++)
                    {
                        if (Play.Through(scene.Maze.Maze, cell, side) is (int, int) next && !cameFrom.ContainsKey(next))
                        {
                            cameFrom[next] = (cell, side);
                            queue.Enqueue(next);
                        }
                    }
                }
                var path = new Stack<int>();
                // Walks back from the target to the player's cell, pushing each side, so the stack
                // yields the sides in walking order from the player outward.
                for ((int, int) at = target; cameFrom.TryGetValue(at, out var step) && at != CellAt(scene, scene.MazePlayer); at = step.cell) path.Push(step.side);
                foreach (int side in path) TapSide(scene, side);
                Assert.Equal(target, CellAt(scene, scene.MazePlayer));
                Engine.Run(0.6f);
            }

            // After the tenth maze the final explosion must sound within 10 s, and by then the
            // ghost must be hidden.
            Play.Until(() => Play.Heard("snd_finalExplosion") == 1, 10);
            Assert.False(scene.Ghost.activeSelf);
            Play.Until(() => scene.Music.clip.name == "snd_screenBlueScreen", 1);
            // The switch to the epilogue must fall between 6.9 and 7.1 s after the blue-screen
            // music is found playing.
            Engine.Run(6.9f);
            Assert.Equal(Panels.BossBattle, Play.Panel);
            Engine.Run(0.2f);
            Assert.Equal(Panels.Epilogue, Play.Panel);
        }
    }
}
