using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// The world objects that belong to a panel, shown only while that panel is.
    /// </summary>
    public class GameplayObjects : GenericSingleton<GameplayObjects>
    {
        [SerializeField] private GameObject m_WhatIsHomeObjects;
        [SerializeField] private GameObject m_BossBattleObjects;

        /// <summary>
        /// A panel with no world objects is left alone.
        /// </summary>
        public void setGameplayObjectEnabled(Panels _whichPanel, bool _toEnable)
        {
            GameObject _getObjects = _whichPanel == Panels.WhatIsHome ? m_WhatIsHomeObjects
                                   : _whichPanel == Panels.BossBattle ? m_BossBattleObjects : null;

            if (_getObjects != null)
            {
                _getObjects.SetActive(_toEnable);
            }
        }
    }
}
