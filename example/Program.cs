// The host's part, which Unity's player does: runs the scene in real time at a fixed frame rate
// and feeds it the terminal's keys. Ctrl+C ends it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou.Example
{
    /// <summary>
    /// Picks a scene from the first argument and runs it in a loop that maps keys, steps the
    /// engine, prints and sleeps until the next frame is due.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// A terminal sends no key-up, so a key stays held this long after its last press or repeat.
        /// </summary>
        private const double KeyHoldSeconds = 0.5;

        public static void Main(string[] args)
        {
            // With no argument the game runs; "basics" or "sequences" runs that test scene, and
            // any other argument also runs the game.
            string mode = args.Length > 0 ? args[0] : "game";
            Action printFrame;
            if (mode == "basics" || mode == "sequences")
            {
                Transform[] cubes = mode == "basics" ? GameScene.BuildBasics() : new[] { GameScene.BuildSequences() };
                printFrame = () =>
                {
                    // Prints only on every fifteenth frame.
                    if (Engine.FrameCount % 15 != 0) return;
                    foreach (Transform cube in cubes)
                    {
                        Console.WriteLine($"{Time.time,6:F2}s {cube.gameObject.name}: position {cube.position} rotation {cube.eulerAngles} scale {cube.localScale}");
                    }
                };
            }
            else
            {
                printFrame = GamePrinter(GameScene.Build());
                Console.WriteLine("Keys: arrows or WASD to move, any key to type, Ctrl+C to quit.");
            }

            var held = new Dictionary<KeyCode, double>();
            var clock = Stopwatch.StartNew();
            while (true)
            {
                // KeyAvailable throws when input is redirected, so the check short-circuits before
                // it.
                while (!Console.IsInputRedirected && Console.KeyAvailable)
                {
                    KeyCode key = ToKeyCode(Console.ReadKey(true).Key);
                    if (key == KeyCode.None) continue;
                    Input.Press(key);
                    // Each press or repeat moves the release time forward. A key pressed at 1.0 s
                    // is released on the first frame after 1.5 s unless a repeat arrives first.
                    held[key] = clock.Elapsed.TotalSeconds + KeyHoldSeconds;
                }
                // Copied with ToList, because removing entries while enumerating the dictionary
                // would throw.
                foreach (KeyCode key in held.Where(k => k.Value < clock.Elapsed.TotalSeconds).Select(k => k.Key).ToList())
                {
                    Input.Release(key);
                    held.Remove(key);
                }

                Engine.Step();
                printFrame();

                // The target is FrameCount × deltaTime on the real clock. If deltaTime were 0.02,
                // frame 50 would wait until 1.0 s; a loop running late skips the sleep and catches
                // up.
                double wait = Engine.FrameCount * Time.deltaTime - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        private static KeyCode ToKeyCode(ConsoleKey key)
        {
            switch (key)
            {
                case ConsoleKey.RightArrow: return KeyCode.RightArrow;
                case ConsoleKey.LeftArrow: return KeyCode.LeftArrow;
                case ConsoleKey.UpArrow: return KeyCode.UpArrow;
                case ConsoleKey.DownArrow: return KeyCode.DownArrow;
                case ConsoleKey.Enter: return KeyCode.Return;
                case ConsoleKey.Spacebar: return KeyCode.Space;
                // Only A–Z pass the range check, so other keys whose names also parse as a KeyCode
                // map to None.
                default: return Enum.TryParse(key.ToString(), out KeyCode letter) && key >= ConsoleKey.A && key <= ConsoleKey.Z ? letter : KeyCode.None;
            }
        }

        /// <summary>
        /// Prints each change of panel, a SuperText text as it shows, and the address as it is typed.
        /// </summary>
        private static Action GamePrinter(GameScene scene)
        {
            // Null makes the first frame print the starting panel; the address starts as the
            // field's current text, so it prints only once it changes.
            Panels? panel = null;
            string address = scene.WebsiteField.text;
            var shown = new bool[2];
            return () =>
            {
                if (panel != scene.PanelController.CurrentPanel)
                {
                    panel = scene.PanelController.CurrentPanel;
                    Console.WriteLine($"== {panel} ==");
                }
                if (address != scene.WebsiteField.text)
                {
                    address = scene.WebsiteField.text;
                    // An emptied field updates the stored address but prints nothing.
                    if (address.Length > 0) Console.WriteLine($"Address: {address}");
                }
                var texts = new[] { (scene.SuperTextGroup, scene.SuperTextText), (scene.SuperTextPostGroup, scene.SuperTextPostText) };
                for (int i = 0; i < texts.Length; i++)
                {
                    // A text prints once each time its group goes from hidden to visible, meaning
                    // active in the hierarchy with alpha above zero.
                    bool visible = texts[i].Item1.gameObject.activeInHierarchy && texts[i].Item1.alpha > 0;
                    if (visible && !shown[i]) Console.WriteLine($"\"{texts[i].Item2.text}\"");
                    shown[i] = visible;
                }
            };
        }
    }
}
