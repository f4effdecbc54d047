/*
 * Runs one sliding scene: holding the direction key plays the walk animation and fills a slider,
 * and a full slider ends the scene. Start and every later OnEnable launch InitSceneSequence.
 * Depending on m_isPrologue, it sets glitch, music and colours, then enables movement. It waits
 * for the slider to reach exactly 1, then plays that branch's ending and changes panel. m_canMove
 * is the only link between that coroutine and the per-frame playerMovement, which shows idle while
 * it is false.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    public class SlidingSceneController : MonoBehaviour
    {
        /// <summary>
        /// Selects the prologue branch: right arrow or D instead of left arrow or A, and a
        /// different setup and ending.
        /// </summary>
        [Header("Settings")] [SerializeField] private bool m_isPrologue;
        
        [Header("Components")] [SerializeField] private FrameByFrameImage m_PersonObj;
        [SerializeField] private Slider m_SliderComponent;
        [SerializeField] private CanvasGroup m_SliderCanvasGroup;

        [SerializeField] private GameObject m_ghostObject;

        [SerializeField] private Image m_FaceImage;
        [SerializeField] private Image m_PersonImage;

        private bool m_canMove;
        private bool m_isInit;
        
        private void OnEnable()
        {
            // On first activation OnEnable runs before Start, so without this flag the sequence
            // would start twice.
            if (m_isInit)
            {
                NormalizeScene();                
            }
        }

        private void Start()
        {
            NormalizeScene();
            
            m_isInit = true;
        }

        private void Update()
        {
            playerMovement();
        }

        void NormalizeScene()
        {
            StartCoroutine("InitSceneSequence");
        }

        void playerMovement()
        {
            if (!m_canMove)
            {
                m_PersonObj.changeAnimation("idle");
                return;
            }

            if (Input.GetKey(m_isPrologue ? KeyCode.RightArrow : KeyCode.LeftArrow) || Input.GetKey(m_isPrologue ? KeyCode.D : KeyCode.A))
            {
                m_PersonObj.changeAnimation("walk");
                // MoveTowards clamps at 1, so the exact comparison with 1f in InitSceneSequence
                // can succeed. Filling from 0 takes 3 seconds of held key, which is about 0.0056
                // per frame at 60 fps.
                m_SliderComponent.value = Mathf.MoveTowards(m_SliderComponent.value, 1f, Time.deltaTime / 3f);
            }
            else
            {
                m_PersonObj.changeAnimation("idle");
            }
        }

        IEnumerator SceneCompleteSequence()
        {
            m_canMove = false;
            yield return new WaitForSeconds(1f);

            GenericSingleton<PanelController>.instance.ChangePanel(m_isPrologue ? Panels.SuperText_Post : Panels.WhatIsHome, true);
        }

        /// <summary>
        /// Disabling the GameObject stops this coroutine, so a re-enable restarts it from the top.
        /// </summary>
        IEnumerator InitSceneSequence()
        {
            // The reset comes first so a re-entered scene starts empty and the WaitUntil does not
            // pass at once.
            m_SliderComponent.value = 0f;
            
            if (m_isPrologue)
            {
                m_PersonImage.color = GenericSingleton<GameController>.instance.getHexColor("fee401");
                
                GenericSingleton<GameController>.instance.PlayMusic(audioClips.mus_Prologue);
                GenericSingleton<GameController>.instance.SetMusicPitch = 0.5f;
                GenericSingleton<PanelController>.instance.TweakGlitch(0.165f, 0f, 0f, 0f, 0.02f);
                m_ghostObject.SetActive(false);
                
                m_SliderCanvasGroup.alpha = 0f;
                
                yield return new WaitForSeconds(0.5f);

                var _fadeTween = m_SliderCanvasGroup.DOFade(1f, 0.5f).SetEase(Ease.Linear);

                yield return _fadeTween.WaitForCompletion();

                // Input only starts counting once the slider has finished fading in.
                m_canMove = true;
                
                yield return new WaitUntil(() => m_SliderComponent.value == 1f);
                
                m_PersonImage.color = Color.white;
                
                GenericSingleton<GameController>.instance.StopMusic();
                
                GenericSingleton<GameController>.instance.PlaySound(audioClips.snd_endExplosion, 1f);
                GenericSingleton<GameController>.instance.PlaySound(audioClips.snd_ghostGlimpse, 1f);
                
                for (int i = 0; i < 2; i++)
                {
                    GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.HugeExplosion, Vector2.zero, Quaternion.identity);
                }
                
                GenericSingleton<PanelController>.instance.TweakGlitch(0.363f, 0f, 0.031f, 0f, 0.16f);
                GenericSingleton<PanelController>.instance.FlashWhiteScreen(0.65f, 0.4f);

                m_canMove = false;
                
                // The ghost toggles once per frame for 200 frames, which is about 3.3 seconds at
                // 60 fps. It is then forced hidden.
                for (int i = 0; i < 200; i++)
                {
                    yield return new WaitForEndOfFrame();
                    m_ghostObject.SetActive(!m_ghostObject.activeSelf);
                }

                m_ghostObject.SetActive(false);

                yield return new WaitForSeconds(2f);
                
                GenericSingleton<PanelController>.instance.ChangePanel(Panels.Homepage, true);
            }
            else
            {
                // The non-prologue branch starts with every glitch setting at zero.
                GenericSingleton<PanelController>.instance.TweakGlitch(0f, 0f, 0f, 0f, 0);
                
                m_FaceImage.color = Color.white;
                m_SliderCanvasGroup.alpha = 1f;

                m_canMove = true;
                
                yield return new WaitUntil(() => m_SliderComponent.value == 1f);

                m_canMove = false;
                
                GenericSingleton<GameController>.instance.PlaySound(audioClips.snd_endShutter, 1f);

                m_FaceImage.color = GenericSingleton<GameController>.instance.getHexColor("fee401");

                yield return new WaitForSeconds(2f);
                
                var _fadeTween = m_SliderCanvasGroup.DOFade(0f, 1f).SetEase(Ease.Linear);

                yield return _fadeTween.WaitForCompletion();
                
                yield return new WaitForSeconds(0.5f);
                
                // If ChangePanel enables the panel, the panel's OnEnable starts entry 0. The next
                // call stops that sequence and starts entry 1 instead.
                GenericSingleton<PanelController>.instance.ChangePanel(Panels.SuperText, true);
                // Entry 1 of the SuperText panel's texts is shown.
                GenericSingleton<PanelController>.instance.Panels[(int)Panels.SuperText].GetComponent<SuperTextController>().InitiateSuperText(1);
            }
        }
    }
}
