/*
 * Writes render queue values into the renderer's shared materials in Start, so every renderer
 * sharing those materials changes too.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Effects/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    public int[] queues;

    public int queue = 1;

    protected void Start()
    {
        if (!renderer || !renderer.sharedMaterial || queues == null)
        {
            return;
        }

        renderer.sharedMaterial.renderQueue = queue;

        // A non-empty queues overwrites queue on the first material, since sharedMaterials[0] is
        // sharedMaterial.
        for (int i = 0; i < queues.Length && i < renderer.sharedMaterials.Length; i++)
        {
            renderer.sharedMaterials[i].renderQueue = queues[i];
        }
    }
}
