/*
 * Runs the boss screen as ten mazes played one after another. The player steps between grid cells
 * with the arrow or WASD keys, and reaching the target corner starts the next maze. Maze size
 * grows with the level: levels 0–2 are 5x5, 3–6 are 7x7 and 7–9 are 9x9. A ghost object toggles on
 * a timer, and while it is visible the controls are mirrored. After the last maze the finale waits
 * for the ghost to appear, stops its loop, plays the final effects and opens the epilogue panel.
 * m_canMove gates input between a success and the next maze.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para>Script that's responsible for Boss Battle Screen.</para>
/// </summary>
namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    public class BossBattleScript : MonoBehaviour
    {
        #region Serialized
        #region Maze lighting down
        /// <summary>
        /// Its Maze grid and MazeSize supply cell positions and walls for every move.
        /// </summary>
        [SerializeField]
        private RecursiveBacktracking m_MazeAlgorithm;

        /// <summary>
        /// While this object is active, directions are inverted; GhostSequence toggles it.
        /// </summary>
        [Header("Objects")]
        [SerializeField]
        private GameObject m_ghostObject;

        [SerializeField]
        private Transform m_PlayerTransform;
        /// <summary>
        /// Grid coordinates with x as the column and y as the row, stored as floats and cast to int
        /// when indexing Maze.
        /// </summary>
        private Vector2 m_PlayerPos;

        [SerializeField]
        private Transform m_TargetTransform;
        private Vector2 m_TargetPos;
        #endregion
        #endregion

        /// <summary>
        /// Zero-based. With m_levelMax of 10 the levels run 0 to 9, which makes ten mazes.
        /// </summary>
        private int m_currentLevel;
        private const int m_levelMax = 10;

        /// <summary>
        /// Cleared during the success sequence so key presses in that window are ignored.
        /// </summary>
        private bool m_canMove;
        /// <summary>
        /// OnEnable also runs before Start on first activation; this flag stops the screen from
        /// being set up twice then.
        /// </summary>
        private bool m_isInit;

        #region Unity events
        private void OnEnable()
        {
            if (m_isInit)
                NormalizeBossBattle();
        }

        private void Start()
        {
            NormalizeBossBattle();

            m_isInit = true;
        }

        private void Update()
        {
            PlayerMazeMovement();
        }
        #endregion

        #region Functions
        /// <summary>
        /// <para>NormalizeBossBattle</para>
        /// <para>Initializes Boss Battle Screen (from start or when it disactivates).</para>
        /// </summary>
        private void NormalizeBossBattle()
        {
            GenericSingleton<GameController>.instance.PlayMusic(audioClips.mus_Climax);
            GenericSingleton<GameController>.instance.SetMusicPitch = 0.95f;

            GenericSingleton<PanelController>.instance.setCameraBkgColor("000000");
            GenericSingleton<PanelController>.instance.TweakGlitch(0.2f, 0.03f, 0, 0, 0.02f);

            m_currentLevel = 0;

            InitNewMaze();

            // Started by name so the finale can stop it with StopCoroutine using the same name.
            StartCoroutine("GhostSequence");
        }

        /// <summary>
        /// <para>InitNewMaze</para>
        /// <para>Initiate a new maze.</para>
        /// </summary>
        private void InitNewMaze()
        {
            // Store maze size
            m_MazeAlgorithm.MazeSize = (m_currentLevel >= 7) ? new Vector2(9, 9)
                                                             : (m_currentLevel >= 3 && m_currentLevel < 7) ? new Vector2(7, 7) : new Vector2(5, 5);

            // Create maze
            m_MazeAlgorithm.CreateMaze();

            // Store maze size to pick the corners from
            Vector2 popFromVector = m_MazeAlgorithm.MazeSize;
            int randomIndex = 0;

            // The player and target are placed in the maze's corners. For example, a 7x7 maze
            // gives (0,0), (6,0), (0,6) and (6,6).
            List<Vector2> freeCorners = new List<Vector2>
            {
                new Vector2(0, 0),
                new Vector2(popFromVector.x - 1, 0),
                new Vector2(0, popFromVector.y - 1),
                new Vector2(popFromVector.x - 1, popFromVector.y - 1),
            };

            // The integer form of Random.Range excludes the maximum, so this picks index 0 to 3.
            randomIndex = UnityEngine.Random.Range(0, freeCorners.Count);
            m_PlayerPos = freeCorners[randomIndex];

            // Refresh player position
            refreshPlayerPos();

            // Remove player position from the list
            freeCorners.RemoveAt(randomIndex);

            // Three corners remain after the removal, so the target never shares the player's
            // corner.
            randomIndex = UnityEngine.Random.Range(0, freeCorners.Count);
            m_TargetPos = freeCorners[randomIndex];
            m_TargetTransform.position = m_MazeAlgorithm.Maze[(int)m_TargetPos.x, (int)m_TargetPos.y].transform.position;

            // Allow player to move
            m_canMove = true;
        }


        private void refreshPlayerPos()
        {
            m_PlayerTransform.position = m_MazeAlgorithm.Maze[(int)m_PlayerPos.x, (int)m_PlayerPos.y].transform.position;
        }

        /// <summary>
        /// <para>PlayerMazeMovement</para>
        /// <para>Makes player to be able to move from cell to cell without any walls between them.</para>
        /// </summary>
        private void PlayerMazeMovement()
        {
            if (!m_canMove)
                return;

            // Stays null unless a key went down this frame. The else-if chain handles at most one
            // direction per frame.
            Vector2? mazeMovement = null;

            // Right key
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            {
                // When the ghost is visible the right key tries to move Left, and so on for each
                // key.
                mazeMovement = movePlayerTo(m_ghostObject.activeSelf == false ? MazeCellSide.Right : MazeCellSide.Left);
            }
            // Left key
            else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
            {
                mazeMovement = movePlayerTo(m_ghostObject.activeSelf == false ? MazeCellSide.Left : MazeCellSide.Right);
            }
            // Up key
            else if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
            {
                mazeMovement = movePlayerTo(m_ghostObject.activeSelf == false ? MazeCellSide.Up : MazeCellSide.Down);
            }
            // Down key
            else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
            {
                mazeMovement = movePlayerTo(m_ghostObject.activeSelf == false ? MazeCellSide.Down : MazeCellSide.Up);
            }

            if (!mazeMovement.HasValue)
            {
                return;
            }

            // movePlayerTo returns the current cell when blocked, so a blocked press leaves the
            // position unchanged.
            m_PlayerPos = mazeMovement.Value;

            refreshPlayerPos();

            if(m_PlayerPos == m_TargetPos)
            {
                // The coroutine clears m_canMove before its first yield, so no further move is
                // read in this maze.
                StartCoroutine("SuccessTargetSequence");
            }
        }

        /// <summary>
        /// <para>movePlayerTo</para>
        /// <para>Gets new player position (2d vector of maze matrix) when there are no walls. Destination depends on parameter _whichSide.</para>
        /// </summary>
        /// <param name="_whichSide">Destination from walls.</param>
        /// <returns>New player position (2d vector of maze matrix).</returns>
        private Vector2 movePlayerTo(MazeCellSide _whichSide)
        {
            // Starts from the current cell and is returned unchanged when the move is blocked.
            Vector2 toBeReturned = m_PlayerPos;

            bool canMove = false;

            switch (_whichSide)
            {
                // Left
                case MazeCellSide.Left:
                    // Bounds are checked first so the neighbour index stays inside the array. Then
                    // the neighbouring cell's wall that faces the player is tested.
                    if (m_PlayerPos.x > 0 && !m_MazeAlgorithm.Maze[(int)m_PlayerPos.x - 1, (int)m_PlayerPos.y].CellSides[(int)MazeCellSide.Right].activeSelf)
                    {
                        canMove = true;
                        toBeReturned.x--;
                    }
                    break;

                // Right
                case MazeCellSide.Right:
                    // For example, in a 5x5 maze x = 4 fails 4 < 4, so the right edge blocks the
                    // move.
                    if (m_PlayerPos.x < m_MazeAlgorithm.MazeSize.x - 1 && !m_MazeAlgorithm.Maze[(int)m_PlayerPos.x + 1, (int)m_PlayerPos.y].CellSides[(int)MazeCellSide.Left].activeSelf)
                    {
                        canMove = true;
                        toBeReturned.x++;
                    }
                    break;

                // Up
                case MazeCellSide.Up:
                    // Up lowers y, which is the row above on screen, because the maze builds each
                    // row further down.
                    if (m_PlayerPos.y > 0 && !m_MazeAlgorithm.Maze[(int)m_PlayerPos.x, (int)m_PlayerPos.y - 1].CellSides[(int)MazeCellSide.Down].activeSelf)
                    {
                        canMove = true;
                        toBeReturned.y--;
                    }
                    break;

                // Down
                case MazeCellSide.Down:
                    if (m_PlayerPos.y < m_MazeAlgorithm.MazeSize.y - 1 && !m_MazeAlgorithm.Maze[(int)m_PlayerPos.x, (int)m_PlayerPos.y + 1].CellSides[(int)MazeCellSide.Up].activeSelf)
                    {
                        canMove = true;
                        toBeReturned.y++;
                    }
                    break;
            }

            // Each key press plays a sound: a random step sound on success, or a blocked sound
            // otherwise.
            if (canMove)
            {
                GenericSingleton<GameController>.instance.PlayRandomSound(new audioClips[]{
                    audioClips.snd_type1,
                    audioClips.snd_type2,
                    audioClips.snd_type3
                }, 0.95f);
            }
            else
            {
                GenericSingleton<GameController>.instance.PlaySound(audioClips.snd_cantMoveMaze, 1);
            }

            return toBeReturned;
        }
        
        /// <summary>
        /// <para>SuccessTargetSequence</para>
        /// <para>Animations and effects when player got target.</para>
        /// </summary>
        private IEnumerator SuccessTargetSequence()
        {
            GenericSingleton<PanelController>.instance.FlashWhiteScreen(0.25f, 0.45f);

            GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.SmileExplosion, m_TargetTransform.position, Quaternion.identity);

            GenericSingleton<GameController>.instance.PlayRandomSound(new audioClips[]
            {
                audioClips.snd_moneyFirework1,
                audioClips.snd_moneyFirework2,
                audioClips.snd_moneyFirework3
            }, 1f);

            m_canMove = false;

            yield return new WaitForSeconds(0.5f);

            // Levels 0 to 8 advance to a new maze. Finishing level 9, the tenth maze, starts the
            // finale instead.
            if(m_currentLevel < m_levelMax - 1)
            {
                m_currentLevel++;
                InitNewMaze();
            }
            else
            {
                // The finale waits until the ghost is showing, then stops the toggle loop so the
                // ghost stays put until it is hidden below.
                yield return new WaitUntil(() => m_ghostObject.activeSelf == true);

                StopCoroutine("GhostSequence");

                yield return new WaitForSeconds(0.5f);

                GenericSingleton<GameController>.instance.PlaySound(audioClips.snd_finalExplosion, 1);

                GenericSingleton<PanelController>.instance.FlashWhiteScreen(0.75f, 0.65f);

                m_ghostObject.SetActive(false);
                for (int i = 0; i < 3; i++)
                {
                    // Three explosions are spawned at the world origin.
                    GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.HugeExplosion, Vector2.zero, Quaternion.identity);
                }

                yield return new WaitForSeconds(0.15f);

                GenericSingleton<GameController>.instance.PlaySound(audioClips.snd_screenDead, 1);
                GenericSingleton<GameController>.instance.PlayMusic(audioClips.snd_screenBlueScreen);

                GenericSingleton<GameController>.instance.SetMusicPitch = 1;

                GenericSingleton<PanelController>.instance.TweakGlitch(0.646f, 0.55f, 0, 0.5f, 0.699f);

                // The blue-screen music and glitch play for 7 seconds before the epilogue.
                yield return new WaitForSeconds(7f);

                GenericSingleton<GameController>.instance.StopMusic();
                GenericSingleton<PanelController>.instance.ChangePanel(Panels.Epilogue, true);
            }
        }

        /// <summary>
        /// Hides the ghost at once, then loops forever: hidden for 3 seconds, shown for 5 seconds,
        /// with a sound each time it appears.
        /// </summary>
        private IEnumerator GhostSequence()
        {
            m_ghostObject.SetActive(false);
            while(true)
            {
                yield return new WaitForSeconds(m_ghostObject.activeSelf ? 5 : 3);
                m_ghostObject.SetActive(!m_ghostObject.activeSelf);

                if (m_ghostObject.activeSelf)
                    GenericSingleton<GameController>.instance.PlaySound(audioClips.snd_ghostGlimpse, 1);
            }
        }
        #endregion
    }
}
