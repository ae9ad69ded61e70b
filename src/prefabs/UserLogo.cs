/*
 * Checks on Awake that a button is assigned and throws with the object's path if not. It then
 * scales the avatar logo to this object and applies the shared button colours.
 */
using drataVio.core;
using drataVio.models;
using System;
using UnityEngine;
using UnityEngine.UI;
using scene;
using scene.ui;

namespace prefabs
{
    public class UserLogo : MonoBehaviour
    {
        [SerializeField] private AvatarLogo _avatarLogo;
        [SerializeField] private Button _button;

        void Awake()
        {
            if (!_button)
            {
                throw new InvalidOperationException("no button for UserLogo = " + gameObject.GetPath());
            }
            Logo.ScaleToParent(transform, _avatarLogo.transform);
            _button.colors = UiController.DEFAULT_COLORS;
        }
    }
}
