/*
 * Plays the current minigame whenever the panel starts or is re-enabled, then advances the index
 * and rotation count kept on GameController. The index walks through m_Minigames. After the last
 * minigame the rotation count rises and the index wraps to 0, until four rotations end the loop.
 * Each run ends by changing panel: to SuperText, or to SuperText_Post after the final rotation.
 */
using System.Collections;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    public class WhatIsHomeController : GenericSingleton<WhatIsHomeController>
    {
        [SerializeField] private WhatIsHomeGame[] m_Minigames;

        private bool m_isInit;

        public WhatIsHomeGame[] Minigames => m_Minigames;

        private void OnEnable()
        {
            // On first activation OnEnable runs before Start, so this flag prevents a second
            // sequence.
            if (m_isInit)
            {
                InitiateGameplay();
            }
        }
        
        private void Start()
        {
            //disable all minigames
            foreach(WhatIsHomeGame _getSimpleMinigames in m_Minigames)
                _getSimpleMinigames.gameObject.SetActive(false);
            
            InitiateGameplay();
            m_isInit = true;
        }

        private void InitiateGameplay()
        {
            StartCoroutine("InitGameplaySequence");
        }

        IEnumerator InitGameplaySequence()
        {
            GenericSingleton<PanelController>.instance.TweakGlitch(0.2f, 0f, 0f, 0f, 0.01f);
            
            // CurrentMinigameIndex must lie within m_Minigames.
            int _getIndex = GenericSingleton<GameController>.instance.CurrentMinigameIndex;
            
            m_Minigames[_getIndex].gameObject.SetActive(true);
            
            yield return new WaitForSeconds(0.5f);

            // Waits for the minigame's own coroutine to finish, and the base version ends after
            // one frame.
            yield return StartCoroutine(m_Minigames[_getIndex].MinigameSequence());

            yield return new WaitForSeconds(0.5f);
            
            m_Minigames[_getIndex].gameObject.SetActive(false);

            bool _rotationFinished = false;
            //proceed next index
            if (GenericSingleton<GameController>.instance.CurrentMinigameIndex < m_Minigames.Length - 1)
            {
                GenericSingleton<GameController>.instance.CurrentMinigameIndex++;
            }
            else
            {
                //game rotation +
                GenericSingleton<GameController>.instance.CurrentMinigameRotations++;
                // With three minigames, indices run 0, 1, 2 four times. The fourth pass through
                // index 2 raises the count to 4 and leaves the index at 2.
                if (GenericSingleton<GameController>.instance.CurrentMinigameRotations >= 4)
                {
                    //change the game to another panel
                    _rotationFinished = true;
                }
                else
                {
                    //go back to the minigames
                    GenericSingleton<GameController>.instance.CurrentMinigameIndex = 0;
                }
            }
            
            GenericSingleton<PanelController>.instance.ChangePanel(!_rotationFinished ? Panels.SuperText : Panels.SuperText_Post, false);
        }
    }
}
