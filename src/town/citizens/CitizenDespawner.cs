/*
 * Marks where citizen routes end: GetNext returns null, so a citizen arriving here rejects its
 * walk and fades out. In the editor it draws its box collider as a red outline and a translucent
 * red box.
 */
using models;
using UnityEngine;

namespace town.citizens
{
    [RequireComponent(typeof(BoxCollider))]
    public class CitizenDespawner : ICitizenWayPoint
    {
        private void OnDrawGizmos()
        {
            var bc = GetComponent<BoxCollider>();
        
            // Drawing in local space means the box moves, rotates and scales with this object.
            Gizmos.matrix = transform.localToWorldMatrix;
            
            Gizmos.color = VikColor.RED;
            Gizmos.DrawWireCube(Vector3.up, bc.size);
            
            Gizmos.color = VikColor.RED_A32;
            Gizmos.DrawCube(Vector3.up, bc.size);
        }

        public override Vector3 Position => transform.position;
        
        public override ICitizenWayPoint GetNext(ICitizenWayPoint prev) => null;
    }
}
