/*
 * Tests the example scripts and helper classes in isolation. The Basics and Sequences scenes built
 * by GameScene are run with Engine.Run, and their cube transforms are compared at set times.
 * FastAction and its one-, two- and three-argument forms are called with recording callbacks.
 * TMP_ColorGradient's constructors are checked corner by corner.
 */
using System;
using System.Collections.Generic;
using EvbeVan.GGJ2019_WhatHomeMeansToYou.Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ExampleScriptTests
    {
        /// <summary>
        /// Passes when the two vectors differ by less than 0.01 in length.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{actual} is not {expected}");

        [Fact]
        public void Basics_MovesBothCubesThereAndBackForever()
        {
            Transform[] cubes = GameScene.BuildBasics();
            // Positions after 1, 2 and 3 s: both cubes reach (-2, 2, 0), come back to the origin
            // and go out again, so the movement repeats.
            foreach (Vector3 expected in new[] { new Vector3(-2, 2, 0), Vector3.zero, new Vector3(-2, 2, 0) })
            {
                Engine.Run(1);
                Array.ForEach(cubes, cube => Near(expected, cube.position));
            }
        }

        [Fact]
        public void Sequences_RisesTurnsSquashesAndComesBack()
        {
            Transform cube = GameScene.BuildSequences();
            Engine.Run(1);
            // After 1 s the cube has turned to 135 degrees about y and risen to y = 2. After 2 s
            // it stands at (4, 2, 0), squashed to a y scale of 0.2. By 8 s its position, rotation
            // and scale are all back at their start.
            Near(new Vector3(0, 135, 0), cube.eulerAngles);
            Assert.Equal(2, cube.position.y, 2);
            Engine.Run(1);
            Near(new Vector3(4, 2, 0), cube.position);
            Assert.Equal(0.2f, cube.localScale.y, 2);
            Engine.Run(6);
            Near(Vector3.zero, cube.position);
            Near(Vector3.zero, cube.eulerAngles);
            Near(Vector3.one, cube.localScale);
        }

        [Fact]
        public void FastAction_CallsInOrderOnceEachAndTakesAdditionsDuringCall()
        {
            var calls = new List<string>();
            var action = new FastAction();
            Action a = () => calls.Add("a"), b = () => calls.Add("b"), late = () => calls.Add("late");
            action.Add(a);
            // This callback adds late while Call is running; late still runs in that same Call,
            // after b.
            action.Add(() => { calls.Add("adder"); action.Add(late); });
            action.Add(b);
            // Adding a a second time changes nothing: a is called once, and first.
            action.Add(a);
            action.Call();
            Assert.Equal(new[] { "a", "adder", "b", "late" }, calls);

            calls.Clear();
            action.Remove(a);
            // Removing a delegate that was never added is ignored.
            action.Remove(() => { });
            action.Call();
            Assert.Equal(new[] { "adder", "b", "late" }, calls);

            calls.Clear();
            var oneShot = new FastAction();
            Action once = null;
            // A callback that removes itself during Call must not cause the next one to be
            // skipped: b still runs in the first Call, and once is gone in the second.
            once = () => { calls.Add("once"); oneShot.Remove(once); };
            oneShot.Add(once);
            oneShot.Add(b);
            oneShot.Call();
            oneShot.Call();
            Assert.Equal(new[] { "once", "b", "b" }, calls);
        }

        [Fact]
        public void FastAction_PassesItsArgumentsToEachCallback()
        {
            var calls = new List<string>();
            var one = new FastAction<int>();
            var two = new FastAction<int, string>();
            var three = new FastAction<int, string, bool>();
            Action<int> first = x => calls.Add($"1:{x}");
            Action<int, string> second = (x, y) => calls.Add($"2:{x}{y}");
            Action<int, string, bool> third = (x, y, z) => calls.Add($"3:{x}{y}{z}");
            // first is added twice but runs once per Call, and the separate lambda counts as its
            // own callback, so after first is removed only 1b:4 is left.
            one.Add(first); one.Add(first); one.Add(x => calls.Add($"1b:{x}"));
            two.Add(second); two.Add(second);
            three.Add(third); three.Add(third);
            one.Call(1); two.Call(2, "b"); three.Call(3, "c", true);
            one.Remove(first); two.Remove(second); three.Remove(third);
            one.Call(4); two.Call(5, "x"); three.Call(6, "y", false);
            Assert.Equal(new[] { "1:1", "1b:1", "2:2b", "3:3cTrue", "1b:4" }, calls);

            calls.Clear();
            var oneShot = new FastAction<int>();
            Action<int> once = null;
            once = x => { calls.Add($"once:{x}"); oneShot.Remove(once); };
            oneShot.Add(once);
            oneShot.Add(first);
            oneShot.Call(7);
            // As in the case without arguments, a callback that removes itself still lets the next
            // one, first, run with 7.
            Assert.Equal(new[] { "once:7", "1:7" }, calls);
        }

        [Fact]
        public void ColorGradient_SetsCornersInOrder()
        {
            Color red = new Color(1, 0, 0), green = new Color(0, 1, 0), blue = new Color(0, 0, 1), black = new Color(0, 0, 0);
            var white = new TMP_ColorGradient();
            var single = new TMP_ColorGradient(red);
            var four = new TMP_ColorGradient(red, green, blue, black);
            // No colour gives white everywhere, one colour fills all four corners, and four
            // colours go to top-left, top-right, bottom-left and bottom-right in that order.
            Assert.Equal(new[] { Color.white, Color.white, Color.white, Color.white }, new[] { white.topLeft, white.topRight, white.bottomLeft, white.bottomRight });
            Assert.Equal(new[] { red, red, red, red }, new[] { single.topLeft, single.topRight, single.bottomLeft, single.bottomRight });
            Assert.Equal(new[] { red, green, blue, black }, new[] { four.topLeft, four.topRight, four.bottomLeft, four.bottomRight });
        }
    }
}
