/*
 * Initialize must run before SetData, because it caches the two labels that SetData writes.
 * LateUpdate then copies the target's world position after the frame's other updates, so the UI
 * follows the ghost. With no target set, the UI stays where it is.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// The name and level of the card being placed, kept over its ghost units.
    /// </summary>
    public class SummonUnitInfoUI : MonoBehaviour
    {
        private enum Parts
        {
            kNameLabel = 1,
            kLevelLabel = 2,
        }

        private UILabel _nameLabel = null;

        private UILabel _levelLabel = null;

        private Transform _target = null;

        public void Initialize()
        {
            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            // Children numbered 1 and 2 must exist, since the dictionary indexer throws on a
            // missing key.
            _nameLabel = parts[(int)Parts.kNameLabel].GetComponent<UILabel>();
            _levelLabel = parts[(int)Parts.kLevelLabel].GetComponent<UILabel>();
        }

        public void SetData(Transform target, CardData cardData)
        {
            _target = target;
            _nameLabel.text = cardData.cardTableData.name;
            // For example, level 3 shows as "Lv.3".
            _levelLabel.text = "Lv." + cardData.level;
        }

        void LateUpdate()
        {
            if (_target != null)
            {
                transform.position = _target.position;
            }
        }
    }
}
