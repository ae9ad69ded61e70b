/*
 * Base type for town decorations that decide their own visibility from a user profile.
 */
using drataVio.models.profiles;
using UnityEngine;

namespace town.environment
{
    public abstract class ATownDecoration : MonoBehaviour
    {
        public abstract void MaybeShow(IUserProfileable user);
    }
}
