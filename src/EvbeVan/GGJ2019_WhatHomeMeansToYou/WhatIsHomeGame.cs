/*
 * Base minigame: subclasses override MinigameSequence, and the default waits one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    public class WhatIsHomeGame : MonoBehaviour
    {
        public virtual IEnumerator MinigameSequence()
        {
            yield return null;
        }
    }
}
