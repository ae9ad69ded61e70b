/*
 * Holds a selected index and a sprite per value. SetValue stores the index and calls the
 * onValueChanged delegate, which receives the ListBox itself.
 */
using UnityEngine;

namespace prefabs
{
    // A value picker; each value may have a sprite.
    public class ListBox : MonoBehaviour
    {
        public Sprite[] sprites;
        public ValueChangedMethod onValueChanged;

        private int _value;

        public Sprite valueSprite
        {
            // An index past the end of the sprite array gives null instead of throwing.
            get { return _value < sprites.Length ? sprites[_value] : null; }
        }

        public void SetValue(int index)
        {
            _value = index;
            // Notifies on every call, even when the index is unchanged.
            if (onValueChanged != null)
            {
                onValueChanged(this);
            }
        }
    }
}
