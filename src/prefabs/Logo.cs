/*
 * Shows any kind of profile as a logo by double dispatch: SetData stores the link flag and lets
 * the profile call back the matching Visit. Each Visit finds the child that carries the matching
 * logo component and instantiates and scales the prefab when there is none. It then fills that
 * logo and resets the shared button. The user and group visits afterwards wire the button to open
 * the profile when linking is on and the id is positive; the npc and admin logos leave it
 * disabled.
 */
using drataVio.models;
using drataVio.models.profiles;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using scene;
using scene.audio;
using scene.ui;
using drataVio.core;

namespace prefabs
{
    public class Logo : MonoBehaviour, IProfileView
    {
        [SerializeField] private AvatarLogo avatarLogoPrefab;
        [SerializeField] private SimpleLogo simpleLogoPrefab;
        [SerializeField] private NpcLogo npcLogoPrefab;
        [SerializeField] private AdminLogo adminLogoPrefab;
        [SerializeField] private Button button;

        /// <summary>
        /// Set by each SetData before dispatch; read by the Visit methods and by SetOnClickHandler.
        /// </summary>
        private bool _profileLink = true;

        public void SetData(IProfile profile, bool profileLink = true)
        {
            _profileLink = profileLink;
            profile.Accept(this);
        }

        /// <summary>
        /// Returns false without touching the button when linking is off or no button exists. Call
        /// it after SetData, because every Visit clears the listeners.
        /// </summary>
        public bool SetOnClickHandler(UnityAction call)
        {
            if (!_profileLink || !button)
            {
                return false;
            }
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(call);
            return true;
        }

        public void Visit(IUserProfile profile)
        {
            AvatarLogo avatarLogo = GetImage<AvatarLogo>();
            if (avatarLogo == null)
            {
                avatarLogo = gameObject.AddInstance<AvatarLogo>(avatarLogoPrefab);
                ScaleToParent(transform, avatarLogo.transform);
            }
            avatarLogo.SetData(profile.image);
            ResetButton();
            // Ids of 0 or less get no link, so the button stays disabled as ResetButton left it.
            if (_profileLink && button && profile.userID > 0)
            {
                button.onClick.AddListener (() => {
                    Sound.WINDOW_OPEN.Play();
                    UserHelpers.DisplayProfile(profile);
                });
                button.interactable = true;
                button.transition = Selectable.Transition.ColorTint;
                button.targetGraphic = avatarLogo.Frame;
            }
        }

        public void Visit(IGroupProfile profile)
        {
            SimpleLogo simpleLogo = GetImage<SimpleLogo>();
            if (simpleLogo == null)
            {
                simpleLogo = gameObject.AddInstance<SimpleLogo>(simpleLogoPrefab);
                ScaleToParent(transform, simpleLogo.transform);
            }
            simpleLogo.SetData(profile);
            ResetButton();
            if (_profileLink && button && profile.groupID > 0)
            {
                button.onClick.AddListener (() => {
                    Sound.WINDOW_OPEN.Play();
                    GroupHelpers.DisplayProfile(profile);
                });
                button.interactable = true;
                button.transition = Selectable.Transition.ColorTint;
                button.targetGraphic = simpleLogo.shield;
            }
        }

        public void Visit(INpcProfile profile)
        {
            NpcLogo npcLogo = GetImage<NpcLogo>();
            if (npcLogo == null)
            {
                npcLogo = gameObject.AddInstance<NpcLogo>(npcLogoPrefab);
                ScaleToParent(transform, npcLogo.transform);
            }
            npcLogo.SetData(profile);
            ResetButton();
        }

        public void Visit(IAdminProfile profile)
        {
            AdminLogo adminLogo = GetImage<AdminLogo>();
            if (adminLogo == null)
            {
                adminLogo = gameObject.AddInstance<AdminLogo>(adminLogoPrefab);
                ScaleToParent(transform, adminLogo.transform);
            }
            ResetButton();
        }

        void Awake()
        {
            // Scales a child placed in the prefab to the logo's size, as Visit does for
            // instantiated ones.
            if (transform.childCount >= 1)
            {
                ScaleToParent(transform, transform.GetChild(0));
            }

            if (!button)
            {
                return;
            }
            button.colors = UiController.DEFAULT_COLORS;
        }

        private T GetImage<T>() where T : MonoBehaviour
        {
			// Walks all children, so switching profile kinds hides the previous logo. A second
			// child carrying T throws.
			T image = null;
            for (int i = 0, len = transform.childCount; i < len; ++i)
            {
                Transform childTx = transform.GetChild(i);
                T comp = childTx.GetComponent<T>();
                if (comp)
                {
                    if (image)
                    {
                        throw new InvalidOperationException("more than one " + typeof(T) + " found (image = " + image.GetPath() + ", comp = " + comp.GetPath());
                    }
                    image = comp;
                }
                // Uses the component's truthiness, so a child without T is deactivated.
                childTx.SetActive(comp);
            }
			return image;
        }

        /// <summary>
        /// Leaves the button non-interactive with no transition until a Visit enables it.
        /// </summary>
        private void ResetButton()
        {
            if (!button)
            {
                return;
            }
            button.onClick.RemoveAllListeners();
            button.interactable = false;
            button.transition = Selectable.Transition.None;
        }

        public static void ScaleToParent(Transform parentTx, Transform childTx)
        {
            RectTransform parentRt = parentTx as RectTransform;
            RectTransform childRt = childTx as RectTransform;

            // Scales by parent size over child size on each axis: a 200x100 parent over a 100x100
            // child gives (2, 1, 1). A ratio of zero or less on one axis is replaced by the other
            // axis's ratio.
            float ratioX = parentRt.rect.width / childRt.rect.width;
            float ratioY = parentRt.rect.height / childRt.rect.height;
            if (ratioX <= 0)
            {
                ratioX = ratioY;
            }
            if (ratioY <= 0)
            {
                ratioY = ratioX;
            }

            childRt.localScale = new Vector3(ratioX, ratioY, 1f);
        }
    }
}
