/*
 * Draws a group logo from a sign index and two colour indices, and can make its own button open
 * the group profile.
 */
using drataVio.models;
using System;
using UnityEngine;
using UnityEngine.UI;
using scene;
using scene.audio;
using drataVio.models.profiles;

namespace prefabs
{
    public class SimpleLogo : MonoBehaviour
    {
        public Image shield;
        public Image sign;
        public Button profilButton;

        public void SetData(int signId, int shieldColorId, int signColorId)
        {
            sign.sprite = ResourceHolder.logoGroupSignsNamed[signId];
            shield.color = Group.LOGO_COLOR[shieldColorId];
            sign.color = Group.LOGO_COLOR[signColorId];
        }

        public void SetData(IGroupProfile profile)
        {
            try
            {
                // The image string holds three dot-separated integers: sign, shield colour and
                // sign colour, so "4.2.7" gives sign 4, shield colour 2 and sign colour 7. Parse
                // errors, too few parts and failed lookups all surface as ArgumentException naming
                // the string.
                string[] vals = profile.image.Split(new char[] { '.' });
                SetData(int.Parse(vals[0]), int.Parse(vals[1]), int.Parse(vals[2]));
            }
            catch (Exception ex)
            {
                throw new ArgumentException("cannot parse '" + profile.image + "' - " + ex.Message);
            }
            if (!profilButton)
            {
                return;
            }
            profilButton.onClick.RemoveAllListeners();
            profilButton.onClick.AddListener (() => {
                Sound.WINDOW_OPEN.Play();
                GroupHelpers.DisplayProfile(profile);
            });
            profilButton.interactable = true;
        }
    }
}
