/*
 * Scrolls a material's texture by moving its UV offset at uvAnimationRate per second.
 */
using UnityEngine;

public class ScrollBehaviour : MonoBehaviour
{
    public int materialIndex;
    public Vector2 uvAnimationRate = new Vector2(1f, 0f);
    public string textureName = "_MainTex";

    private Vector2 uvOffset = Vector2.zero;

    private void LateUpdate()
    {
        // Advances even while the renderer is hidden. For example, rate (1, 0) gives (2.5, 0)
        // after 2.5 seconds.
        uvOffset += uvAnimationRate * Time.deltaTime;

        if (GetComponent<Renderer>().enabled)
        {
            GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
    }
}
