/*
 * Marker component by which Logo finds or instantiates the admin logo child.
 */
using UnityEngine;

namespace prefabs
{
    public class AdminLogo : MonoBehaviour {}
}
