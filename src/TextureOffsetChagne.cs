/*
 * While enabled, scrolls its renderer's main texture offset with scaled time, so a tyre looks as
 * if it rolls.
 */
using UnityEngine;

public class TextureOffsetChagne : MonoBehaviour
{
    public float speed = 1;
    private Renderer rend;

    private void Awake()
    {
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        rend.material.mainTextureOffset += new Vector2(0, Time.deltaTime * speed);
    }
}
