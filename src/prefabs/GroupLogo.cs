/*
 * Shows a group's shield logo inside a button that can open the group's profile. Awake requires
 * the button, scales the logo to fit this object and applies the shared button colours. SetData
 * binds the profile, then either wires a click that plays a sound and opens the profile, or
 * disables the button and its transition.
 */
using drataVio.core;
using drataVio.models;
using drataVio.models.profiles;
using scene;
using scene.audio;
using scene.ui;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class GroupLogo : MonoBehaviour
    {
        public SimpleLogo simpleLogo;
        public Button button;

        private bool _profileLink = true;

        void Awake()
        {
            if (!button)
            {
                throw new InvalidOperationException("no button for GroupLogo = " + gameObject.GetPath());
            }
            Logo.ScaleToParent(transform, simpleLogo.transform);
            button.colors = UiController.DEFAULT_COLORS;
        }

        public void SetData(IGroupProfile profile, bool profileLink = true)
        {
            // Listeners are cleared before each binding, so repeated SetData calls do not stack
            // click handlers.
            button.onClick.RemoveAllListeners();
            _profileLink = profileLink;
            simpleLogo.SetData(profile);
            button.onClick.RemoveAllListeners();
            if (_profileLink)
            {
                button.onClick.AddListener (() => {
                    Sound.WINDOW_OPEN.Play();
                    GroupHelpers.DisplayProfile(profile);
                });
                button.interactable = true;
                button.transition = Selectable.Transition.ColorTint;
                button.targetGraphic = simpleLogo.shield;
            }
            else
            {
                button.interactable = false;
                button.transition = Selectable.Transition.None;
            }
        }
    }
}
