using System;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// One named looping animation: its sprites, shown at m_frameRate frames per second.
    /// </summary>
    [Serializable]
    public struct FrameAnimation
    {
        [SerializeField] private string m_name;
        [SerializeField] private Sprite[] m_frames;
        [SerializeField] private float m_frameRate;

        public string Name => m_name;
        public Sprite[] Frames => m_frames;
        public float FrameRate => m_frameRate;
    }

    /// <summary>
    /// Plays named looping frame animations; FrameByFrameSprite and FrameByFrameImage show the
    /// frames.
    /// </summary>
    public abstract class FrameByFrameAnimation : MonoBehaviour
    {
        [SerializeField] private FrameAnimation[] m_Animations;

        private int m_currentAnimation = -1;
        private float m_currentTime;

        protected abstract void SetFrame(Sprite _frame);

        /// <summary>
        /// The animation already playing goes on without restarting.
        /// </summary>
        public void changeAnimation(string _animationName)
        {
            if (m_currentAnimation >= 0 && m_Animations[m_currentAnimation].Name == _animationName)
            {
                return;
            }

            m_currentAnimation = Array.FindIndex(m_Animations, _animation => _animation.Name == _animationName);
            m_currentTime = 0f;
            ShowFrame();
        }

        private void Update()
        {
            m_currentTime += Time.deltaTime;
            ShowFrame();
        }

        private void ShowFrame()
        {
            if (m_currentAnimation < 0)
            {
                return;
            }

            FrameAnimation _getAnimation = m_Animations[m_currentAnimation];
            SetFrame(_getAnimation.Frames[(int)(m_currentTime * _getAnimation.FrameRate) % _getAnimation.Frames.Length]);
        }
    }
}
