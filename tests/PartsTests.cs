/*
 * Tests single parts of the game outside the panel flow: maze generation, the object pool,
 * BlendModeEffect materials, the game controller's audio and view bounds, frame animation, the
 * panel controller's colour, flash and glitch helpers, and the small effect scripts. Most tests
 * build the whole GameScene. The BlendModeEffect and frame-animation tests only call Engine.Reset
 * and set up bare GameObjects, passing field names to Set where a field must be filled.
 */
using System.Collections.Generic;
using System.Linq;
using BlendModes;
using EvbeVan.GGJ2019_WhatHomeMeansToYou;
using EvbeVan.GGJ2019_WhatHomeMeansToYou.Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PartsTests
    {
        /// <summary>
        /// Cells reached from (0,0) through openings, and the number of openings.
        /// </summary>
        static (int reached, int openings) Walk(MazeCell[,] maze)
        {
            // Every (x, y) pair of the maze array, with x along its first dimension.
            var cells = Enumerable.Range(0, maze.GetLength(0)).SelectMany(x => Enumerable.Range(0, maze.GetLength(1)).Select(y => (x, y))).ToList();
            // Counts openings only through sides 0 (Right) and 2 (Down), so each opening shared by
            // two cells is counted once, from its left or upper cell.
            int openings = cells.Count(c => Play.Through(maze, c, 0) != null) + cells.Count(c => Play.Through(maze, c, 2) != null);
            // Breadth-first search from (0, 0); seen.Add returns false for a cell already reached,
            // so no cell is queued twice.
            var seen = new HashSet<(int x, int y)> { (0, 0) };
            var queue = new Queue<(int x, int y)>(seen);
            while (queue.Count > 0)
            {
                (int x, int y) cell = queue.Dequeue();
                for (int side = 0; side < 4; side++)
                {
                    if (Play.Through(maze, cell, side) is (int, int) next && seen.Add(next)) queue.Enqueue(next);
                }
            }
            return (seen.Count, openings);
        }

        [Theory]
        [InlineData(5)]
        [InlineData(7)]
        [InlineData(9)]
        public void Maze_IsPerfectCentredAndPooled(int size)
        {
            GameScene scene = GameScene.Build();
            scene.Maze.MazeSize = new Vector2(size, size);
            scene.Maze.CreateMaze();
            MazeCell[] first = scene.Maze.Maze.Cast<MazeCell>().ToArray();

            // A perfect maze: all size² cells are reachable and there are exactly size² - 1
            // openings, a spanning tree with no loops. For size 5 that is 25 cells and 24
            // openings.
            Assert.Equal((size * size, size * size - 1), Walk(scene.Maze.Maze));
            // The cells' world positions average to 0 on both axes, to 3 decimals, so the maze is
            // centred on the origin.
            Assert.Equal(0, first.Average(c => c.transform.position.x), 3);
            Assert.Equal(0, first.Average(c => c.transform.position.y), 3);

            // A second CreateMaze must reuse exactly the same MazeCell objects rather than make
            // new ones.
            scene.Maze.CreateMaze();
            Assert.Equal(first.ToHashSet(), scene.Maze.Maze.Cast<MazeCell>().ToHashSet());
        }

        [Fact]
        public void Pool_ReusesFreedObjectsAndDeactivatesByKind()
        {
            GameScene.Build();
            ObjectPooler pooler = GenericSingleton<ObjectPooler>.instance;
            GameObject money = pooler.instance_create(PooledObjectsEnum.money, new Vector2(1, 2), Quaternion.identity);
            Assert.True(money.activeSelf);
            Assert.Equal(new Vector3(1, 2, 0), money.transform.position);
            // A freed note is handed back by the next create of its kind; when none is free, a new
            // object is made.
            money.GetComponent<PooledObject>().instance_destroy();
            Assert.Same(money, pooler.instance_create(PooledObjectsEnum.money, Vector2.zero, Quaternion.identity));
            GameObject second = pooler.instance_create(PooledObjectsEnum.money, Vector2.zero, Quaternion.identity);
            Assert.NotSame(money, second);

            GameObject hand = pooler.instance_create(PooledObjectsEnum.handHeart, Vector2.zero, Quaternion.identity);
            Assert.NotNull(hand.GetComponent<LoveHearts_HandOther>());
            // Deactivating all money hides both notes but leaves the hand, which is of another
            // kind, active.
            pooler.instance_deactivate_all(PooledObjectsEnum.money);
            Assert.False(money.activeSelf || second.activeSelf);
            Assert.True(hand.activeSelf);
        }

        [Fact]
        public void BlendModeEffect_SharesSpriteMaterialsAndKeepsMeshTextures()
        {
            Engine.Reset();
            BlendModeEffect Effect<T>() where T : Component, new()
            {
                var go = new GameObject();
                go.AddComponent<T>();
                return go.AddComponent<BlendModeEffect>();
            }

            // Two sprite effects with the same mode share one material that has the Multiply
            // keyword and the sprite grab shader.
            BlendModeEffect sprite = Effect<SpriteRenderer>(), otherSprite = Effect<SpriteRenderer>();
            sprite.BlendMode = otherSprite.BlendMode = BlendMode.Multiply;
            Assert.True(sprite.Material.IsKeywordEnabled("BMMultiply"));
            Assert.Equal("BlendModes/SpriteDefault/Grab", sprite.Material.shader.name);
            Assert.Same(sprite.Material, otherSprite.Material);

            BlendModeEffect mesh = Effect<MeshRenderer>(), otherMesh = Effect<MeshRenderer>();
            var texture = new Texture2D(4, 4);
            Color tint = new Color(1, 0, 0);
            // Mesh effects get a material each, and it keeps the texture and tint that were set
            // before the mode.
            mesh.Texture = texture;
            mesh.TintColor = tint;
            mesh.BlendMode = otherMesh.BlendMode = BlendMode.Screen;
            Assert.NotSame(mesh.Material, otherMesh.Material);
            Assert.Same(texture, mesh.Material.mainTexture);
            Assert.Equal(tint, mesh.Material.color);

            // OnDisable switches the mesh material's shader to Diffuse but keeps its texture.
            mesh.OnDisable();
            Assert.Equal("Diffuse", mesh.Material.shader.name);
            Assert.Same(texture, mesh.Material.mainTexture);

            // With no renderer, setting a mode is refused: the mode stays Normal and there is no
            // material.
            BlendModeEffect unknown = new GameObject().AddComponent<BlendModeEffect>();
            unknown.BlendMode = BlendMode.Overlay;
            Assert.Equal(BlendMode.Normal, unknown.BlendMode);
            Assert.Null(unknown.Material);
        }

        [Fact]
        public void GameController_PlaysAudioAndPicksPositionsInView()
        {
            GameScene scene = GameScene.Build();
            // PlaySound writes one line to the AudioSource log that names the clip and the volume.
            Play.Game.PlaySound(audioClips.snd_heartGet, 0.5f);
            Assert.Equal("sound snd_heartGet volume 0.5", AudioSource.lines.Last());
            Play.Game.PlayMusic(audioClips.mus_Climax);
            Play.Game.SetMusicPitch = 0.7f;
            Assert.True(scene.Music.isPlaying && scene.Music.loop);
            Assert.Equal(("mus_Climax", 0.7f), (scene.Music.clip.name, scene.Music.pitch));
            Play.Game.StopMusic();
            Assert.False(scene.Music.isPlaying);

            // The lower-left corner of the view is x = -5·16/9 ≈ -8.89 and y = -5. GetRandomPos(1)
            // must keep a margin of 1 from every edge, so x stays in [-7.89, 7.89] and y in [-4,
            // 4], checked over 200 draws.
            Vector2 bound = Play.Game.BoundPos;
            Assert.Equal(new Vector2(-5 * 16 / 9f, -5), bound);
            for (int i = 0; i < 200; i++)
            {
                Vector2 p = Play.Game.GetRandomPos(1);
                Assert.InRange(p.x, bound.x + 1, -bound.x - 1);
                Assert.InRange(p.y, bound.y + 1, -bound.y - 1);
            }
        }

        [Fact]
        public void FrameAnimation_StepsAtItsRateAndSwitchesByName()
        {
            Engine.Reset();
            var renderer = new GameObject().AddComponent<SpriteRenderer>();
            var animation = renderer.gameObject.AddComponent<FrameByFrameSprite>()
                .Set("m_SpriteRenderer", renderer).Set("m_Animations", GameScene.Animations(""));
            // Changing to walk shows its first frame at once, and 0.25 s moves it two frames on,
            // to walk2.
            animation.changeAnimation("walk");
            Assert.Equal("walk0", renderer.sprite.name);
            Engine.Run(0.25f);
            Assert.Equal("walk2", renderer.sprite.name);
            // Asking for the animation that is already playing does not restart it.
            animation.changeAnimation("walk");
            Assert.Equal("walk2", renderer.sprite.name);
            Engine.Run(0.25f);
            // Two more frames from walk2 bring it back to walk0, so the walk cycles; a new name
            // shows that animation's first frame.
            Assert.Equal("walk0", renderer.sprite.name);
            animation.changeAnimation("idle");
            Assert.Equal("idle0", renderer.sprite.name);
        }

        [Fact]
        public void PanelController_ParsesColoursFlashesAndGlitches()
        {
            GameScene scene = GameScene.Build();
            // Eight hex digits give red, green, blue and alpha: FE, 96, 01 and 80 are 254, 150, 1
            // and 128 out of 255. Six digits passed to getHexColor give alpha 1, and text that is
            // not hex leaves a fully transparent black.
            scene.PanelController.setCameraBkgColor("FE960180");
            Assert.Equal(new Color(254 / 255f, 150 / 255f, 1 / 255f, 128 / 255f), Camera.main.backgroundColor);
            Assert.Equal(new Color(1, 0, 0, 1), Play.Game.getHexColor("FF0000"));
            scene.PanelController.setCameraBkgColor("nothex");
            Assert.Equal(new Color(0, 0, 0, 0), Camera.main.backgroundColor);

            // Consistent with a linear fade of the white screen from alpha 0.8 to 0 over 0.5 s:
            // halfway it is 0.4, and at the end it is 0.
            scene.PanelController.FlashWhiteScreen(0.8f, 0.5f);
            Engine.Run(0.25f);
            Assert.Equal(0.4f, scene.WhiteScreen.alpha, 1);
            Engine.Run(0.25f);
            Assert.Equal(0, scene.WhiteScreen.alpha, 3);

            // The five arguments go, in order, to scan-line jitter, vertical jump, horizontal
            // shake, colour drift and digital glitch intensity.
            scene.PanelController.TweakGlitch(1, 2, 3, 4, 5);
            Assert.Equal(new[] { 1f, 2, 3, 4, 5 }, new[] { scene.AnalogGlitch.scanLineJitter, scene.AnalogGlitch.verticalJump,
                scene.AnalogGlitch.horizontalShake, scene.AnalogGlitch.colorDrift, scene.DigitalGlitch.intensity });
        }

        [Fact]
        public void Effects_ParticlesReturnToPoolScaleRestartsAndSwayStaysWithinAmplitude()
        {
            GameScene.Build();
            GameObject explosion = GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.HugeExplosion, Vector2.zero, Quaternion.identity);
            // A pooled explosion picks one of three blend modes and returns to the pool, going
            // inactive between 1.9 and 2.1 s.
            Assert.Contains(explosion.GetComponent<BlendModeEffect>().BlendMode, new[] { BlendMode.Multiply, BlendMode.Screen, BlendMode.Overlay });
            Engine.Run(1.9f);
            Assert.True(explosion.activeSelf);
            Engine.Run(0.2f);
            Assert.False(explosion.activeSelf);

            // With the random time range fixed at (1, 1), the scale reaches 2 in 1 s and stays
            // there while the object is inactive. Reactivating resets it to 1 at once, and 2 s
            // later it is at 1 again.
            var scale = new GameObject().AddComponent<ScaleEaseInOut>()
                .Set("m_RandomizeTime", new Vector2(1, 1)).Set("m_fromScale", 1f).Set("m_toScale", 2f);
            Engine.Run(1);
            Assert.Equal(2, scale.transform.localScale.x, 2);
            scale.gameObject.SetActive(false);
            Engine.Run(0.5f);
            Assert.Equal(2, scale.transform.localScale.x, 2);
            scale.gameObject.SetActive(true);
            Assert.Equal(1, scale.transform.localScale.x);
            Engine.Run(2);
            Assert.Equal(1, scale.transform.localScale.x, 2);

            var sway = new GameObject().AddComponent<SwayAnimation>().Set("m_Amplitude", 10f).Set("m_Magnitude", 3f);
            var angles = new List<float>();
            for (int i = 0; i < 120; i++)
            {
                Engine.Step();
                float z = sway.transform.eulerAngles.z;
                // eulerAngles gives z in the range 0 to 360, so values above 180 are shifted down:
                // 350 becomes -10.
                angles.Add(z > 180 ? z - 360 : z);
            }
            // Over 120 steps the sway reaches at least 9 degrees each way and never passes the
            // amplitude of 10.
            Assert.InRange(angles.Min(), -10.001f, -9);
            Assert.InRange(angles.Max(), 9, 10.001f);
        }
    }
}
