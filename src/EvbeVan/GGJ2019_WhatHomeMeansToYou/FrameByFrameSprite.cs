/*
 * Shows each frame of the current animation by setting a SpriteRenderer's sprite.
 */
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    public class FrameByFrameSprite : FrameByFrameAnimation
    {
        [SerializeField] private SpriteRenderer m_SpriteRenderer;

        protected override void SetFrame(Sprite _frame)
        {
            m_SpriteRenderer.sprite = _frame;
        }
    }
}
