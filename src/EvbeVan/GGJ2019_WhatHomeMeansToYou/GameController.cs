using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// Audio, the minigame rotation and the camera's bounds.
    /// </summary>
    public class GameController : GenericSingleton<GameController>
    {
        [Header("Audio")]
        [SerializeField] private AudioSource m_MusicSource;
        [SerializeField] private AudioSource m_SoundSource;
        /// <summary>
        /// One clip per audioClips value, in the enum's order.
        /// </summary>
        [SerializeField] private AudioClip[] m_AudioClips;

        public int CurrentMinigameIndex { get; set; }
        public int CurrentMinigameRotations { get; set; }

        /// <summary>
        /// Bottom-left corner of the camera's view in world units; its negation is the top-right.
        /// </summary>
        public Vector2 BoundPos
        {
            get
            {
                Camera _getCamera = Camera.main;
                return new Vector2(-_getCamera.orthographicSize * _getCamera.aspect, -_getCamera.orthographicSize);
            }
        }

        public float SetMusicPitch { set { m_MusicSource.pitch = value; } }

        /// <summary>
        /// A random point in the view, _offset in from each edge.
        /// </summary>
        public Vector2 GetRandomPos(float _offset)
        {
            Vector2 _getBoundPos = BoundPos;
            return new Vector2(Random.Range(_getBoundPos.x + _offset, -_getBoundPos.x - _offset),
                Random.Range(_getBoundPos.y + _offset, -_getBoundPos.y - _offset));
        }

        /// <summary>
        /// _hexCode has no '#'. If parsing fails, the color is transparent black.
        /// </summary>
        public Color getHexColor(string _hexCode)
        {
            Color _getColor;
            ColorUtility.TryParseHtmlString("#" + _hexCode, out _getColor);
            return _getColor;
        }

        public void PlayMusic(audioClips _whichClip)
        {
            m_MusicSource.clip = m_AudioClips[(int)_whichClip];
            m_MusicSource.loop = true;
            m_MusicSource.Play();
        }

        public void StopMusic()
        {
            m_MusicSource.Stop();
        }

        public void PlaySound(audioClips _whichClip, float _volume)
        {
            m_SoundSource.PlayOneShot(m_AudioClips[(int)_whichClip], _volume);
        }

        public void PlayRandomSound(audioClips[] _whichClips, float _volume)
        {
            PlaySound(_whichClips[Random.Range(0, _whichClips.Length)], _volume);
        }
    }
}
