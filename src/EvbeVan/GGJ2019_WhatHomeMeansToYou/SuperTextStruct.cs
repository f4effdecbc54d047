/*
 * One inspector-edited entry: the text to show and the panel to move to after it, exposed through
 * read-only getters.
 */
using System;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    [Serializable]
    public struct SuperTextStruct
    {
        [TextArea(2,3)]
        [SerializeField] private string m_superText;
        [SerializeField] private Panels m_proceedToPanel;

        public string SuperText => m_superText;
        public Panels ProceedToPanel => m_proceedToPanel;
    }
}
