/*
 * Scrolls this renderer's main texture with game time, moving vertically at 0.3 of the horizontal
 * speed.
 */
using UnityEngine;

public class CloudController : MonoBehaviour
{
    private Renderer rend;
    public float scrollSpeed = 0.02f;
    
	void Start ()
	{
		rend = GetComponent<Renderer>();
	}

	void Update ()
	{
		float offset = Time.time * scrollSpeed;
		rend.material.SetTextureOffset("_MainTex", new Vector2(offset, offset * 0.3f));
	}
}
