/*
 * Draws a user's avatar as a logo from its encoded value string. The face slot's item decides the
 * sex, which selects the male or female layout and the profile image's x offset, and the frame
 * slot picks the frame sprite. Parsing and image assignment come from AbstractAvatarImage.
 */
using drataVio.models;
using drataVio.models.types;
using prefabs.profile;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class AvatarLogo : AbstractAvatarImage
    {
        /// <summary>
        /// Local x of the profile image for male and female faces.
        /// </summary>
        private const float MALE_X = -135;
        private const float FEMALE_X = -125;

        [SerializeField] private Image _frame;
        [SerializeField] private ProfileImage _profileImage;

        public Image Frame
        {
            get{ return _frame; }
        }

        public void SetData(string valueString)
        {
            int[] avatarIds = parseAvatarString(valueString);
            Constants.AvatarItem faceItem = Models.con.avatarItems[avatarIds[(int)Slot.face]];

            SetAllPositions(faceItem.sex == Sex.MALE ? AvatarItemPositions.logoMale : AvatarItemPositions.logoFemale);

            SetAllImages(avatarIds);

            _frame.sprite = scene.ResourceHolder.avatarFrameNamed[avatarIds[(int)Slot.frame]];

            var p = _profileImage.transform.localPosition;
            p.x = faceItem.sex == Sex.MALE ? MALE_X : FEMALE_X;
            _profileImage.transform.localPosition = p;
        }
    }
}
