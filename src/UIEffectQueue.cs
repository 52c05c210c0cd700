/*
 * Keeps the renderer's shared material one draw-call queue offset away from an NGUI widget, so
 * that it sorts against that widget. It runs each frame, including in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIEffectQueue : MonoBehaviour
{
    public UIWidget basewidget = null;
    public int rendererOffset = 0;
    public bool runOnce = false; // keep offset fix, if widget depth changed.

    void Update()
    {
        Renderer mr = this.renderer;

        if (basewidget == null)
        {
            basewidget = this.GetComponent<UIWidget>();
        }

        if (basewidget != null && basewidget.drawCall != null && mr != null)
        {
            int queue = basewidget.drawCall.renderQueue + rendererOffset;
            // Only positive queues are applied. Because sharedMaterial is changed, every renderer
            // that uses the same material is affected.
            if (queue > 0)
            {
                mr.sharedMaterial.renderQueue = queue;
            }
        }

        if (runOnce && Application.isPlaying)
            this.enabled = false;
    }
}
