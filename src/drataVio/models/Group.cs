/*
 * The group model raises change notifications through its ChangeEventSource base, tagged with the
 * group model type. As an IGroupProfile it exposes the group id and image, and Accept hands the
 * group itself to a profile view's Visit.
 */
using drataVio.models.profiles;
using UnityEngine;

namespace drataVio.models
{
    /// <summary>
    /// The player's group. Its image is "sign.shieldColor.signColor", the colours indexing
    /// LOGO_COLOR.
    /// </summary>
    public class Group : ChangeEventSource<Group>, IGroupProfile
    {
        /// <summary>
        /// Ten entries, so colour indexes in the image must run from 0 to 9; index 0 is white and
        /// index 1 near-black.
        /// </summary>
        public static readonly Color[] LOGO_COLOR =
        {
            new Color(1f, 1f, 1f),
            new Color(0.1f, 0.1f, 0.1f),
            new Color(0.8f, 0.1f, 0.1f),
            new Color(0.1f, 0.5f, 0.1f),
            new Color(0.1f, 0.3f, 0.8f),
            new Color(0.9f, 0.75f, 0.1f),
            new Color(0.9f, 0.45f, 0.1f),
            new Color(0.5f, 0.1f, 0.6f),
            new Color(0.4f, 0.25f, 0.1f),
            new Color(0.5f, 0.5f, 0.5f)
        };

        public int groupID { get; set; }
        public string image { get; set; }

        protected override Models.Types type => Models.Types.group;

        public void Accept(IProfileView view)
        {
            view.Visit(this);
        }
    }
}
