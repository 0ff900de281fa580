/*
 * Scrolls this renderer's main texture horizontally at a constant speed and keeps the starting
 * vertical offset. The texture's starting offset is put back when the component is disabled.
 */
using UnityEngine;

public class ParallaxScrolling : MonoBehaviour
{

    [SerializeField]
    private float speed = 0.0f;

    private Renderer rendererRef = null;
    private Vector2 savedOffset;

    void Start()
    {
        rendererRef = GetComponent<Renderer>();

        if (rendererRef == null)
        {
            Debug.Log("Renderer is NULL");
            return;
        }

        // Reading material creates a copy of the material for this renderer, so the offset changes
        // affect only this object.
        savedOffset = rendererRef.material.GetTextureOffset("_MainTex");
    }

    // Update is called once per frame
    void Update()
    {
        // Repeat wraps the value into the range 0 to 1; with speed 0.1 at 12 seconds, 1.2 becomes
        // 0.2.
        float x = Mathf.Repeat(Time.time * speed, 1);
        Vector2 offset = new Vector2(x, savedOffset.y);
        rendererRef.material.SetTextureOffset("_MainTex", offset);
    }

    void OnDisable()
    {
        rendererRef.material.SetTextureOffset("_MainTex", savedOffset);
    }

}
