/*
 * Slides a material's texture offset by uvAnimationRate per second while the game is unpaused. The
 * offset keeps growing while the renderer is disabled and is applied again once it is enabled.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour
{
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2(1, 0);
    public string textureName = "_MainTex";

    Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        if (Stats.Paused)
        {
            return;
        }

        uvOffset += (uvAnimationRate * Time.deltaTime);
        if (GetComponent<Renderer>().enabled)
        {
            GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
    }
}
