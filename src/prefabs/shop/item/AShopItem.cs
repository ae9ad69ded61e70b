/*
 * Base for shop tiles. Clicking a tile opens its details through Shop.ShowDetails. A selected tile
 * shows its highlight at full scale, while an unselected tile shrinks to 95 percent. Refresh
 * reopens the details only for the selected tile, so the panel reflects changed state. Subclasses
 * supply whether an action exists, the action itself, its icon and its description.
 */
using drataVio.models;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

using drataVio.core;

namespace prefabs.shop.item {
    public abstract class AShopItem : MonoBehaviour, IShopItem {
        public Image highlightImage;

        protected bool _selected;

        protected Color _selectedColor = VikColor.GREEN;
        protected Color _defaultColor = VikColor.WHITE;

        #region Methods

        public string GetActionIconLabel() {
            return string.Empty;
        }

        public virtual string GetActionLabel() {
            return Models.i18n.Get("buy");
        }

        public virtual Color GetActionColor() {
            return VikColor.GREEN;
        }

        public abstract bool HasAction();

        public abstract void Action();

        public abstract Sprite GetActionIcon();

        public abstract string GetActionDescription();

        public void Select() {
            _selected = true;
            highlightImage.SetActive(true);
            transform.localScale = Vector3.one;
        }

        public void Unselect() {
            _selected = false;
            highlightImage.SetActive(false);
            transform.localScale = Vector3.one * .95f;
        }

        public void OnClick() {
            Sound.BUTTON.Play();
            Shop.ShowDetails(this);
        }

        /// <summary>
        /// Only the selected tile owns the details panel, so unselected tiles do nothing here.
        /// </summary>
        public void Refresh() {
            if (_selected) {
                Shop.ShowDetails(this);
            }
        }

        public bool IsSelected() {
            return _selected;
        }

        #endregion Methods
    }
}
