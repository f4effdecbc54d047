/*
 * Shows each frame of the current animation by setting a UI Image's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    public class FrameByFrameImage : FrameByFrameAnimation
    {
        [SerializeField] private Image m_Image;

        protected override void SetFrame(Sprite _frame)
        {
            m_Image.sprite = _frame;
        }
    }
}
