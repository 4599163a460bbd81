/*
 * Every frame, sets each child renderer's material, inactive children included, to one render
 * queue above the assigned UITexture's draw call, so the model draws after that widget.
 */
using UnityEngine;

public class ModelViewControl : MonoBehaviour
{
    public UITexture wight;
    void Update()
    {
        if(wight==null||wight.drawCall==null)
        {
            return;
        }

        Renderer[] renderers = transform.GetComponentsInChildren<Renderer>(true);
        foreach(Renderer r in renderers)
        {
            r.material.renderQueue = wight.drawCall.renderQueue+1;
        }
    }
	
}
