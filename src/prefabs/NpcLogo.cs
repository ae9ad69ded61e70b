/*
 * Sets an npc logo from the profile's faction string. Both shields are hidden first, so only the
 * one the faction uses shows. Regional and wessex use the npc picture with the region shield, and
 * harald uses its own picture and shield. Scarecrow, frosty and bunny set a seasonal picture with
 * no shield. Any other faction throws after the shields are already hidden.
 */
using drataVio.models.profiles;
using System;
using UnityEngine;
using UnityEngine.UI;
using drataVio.core;

namespace prefabs
{
    public class NpcLogo : MonoBehaviour
    {
        public Image regionShield;
        public Image haraldShield;
        public Image targetImage;
        public Sprite npcImage;
        public Sprite haraldImage;
        public Sprite halloweenImage;
        public Sprite xmasImage;
		public Sprite easterImage;

        public void SetData(INpcProfile profile)
        {
            regionShield.SetActive(false);
            haraldShield.SetActive(false);
            switch (profile.faction)
            {
                case "regional":
                    targetImage.sprite = npcImage;
                    // The shield sprite comes from the profile; the pictures come from the
                    // prefab's fields.
                    regionShield.sprite = profile.shieldSprite;
                    regionShield.SetActive(true);
                    break;
                case "wessex":
                    targetImage.sprite = npcImage;
                    regionShield.sprite = profile.shieldSprite;
                    regionShield.SetActive(true);
                    break;
                case "harald":
                    targetImage.sprite = haraldImage;
                    haraldShield.sprite = profile.shieldSprite;
                    haraldShield.SetActive(true);
                    break;
                case "scarecrow":
                    targetImage.sprite = halloweenImage;
                    break;
                case "frosty":
                    targetImage.sprite = xmasImage;
                    break;
                case "bunny":
                    targetImage.sprite = easterImage;
                    break;
                default:
                    throw new NotImplementedException("faction '" + profile.faction + "' doesn't exist");
            }
        }
    }
}
