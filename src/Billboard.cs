using UnityEngine;

/// <summary>
/// Add this to an object if you want it to always face the camera.
/// </summary>

public class Billboard : MonoBehaviour
{
    Transform transCache;
    Transform camTrans;

    Renderer rendCache;

    void Awake()
    {
        transCache = transform;
        camTrans = Camera.main.transform;
        rendCache = renderer;
    }

    void Update()
    {
        // Skips turning while no camera renders the object; the downward up vector sets its roll.
        if(rendCache.isVisible)
            transCache.LookAt(camTrans, new Vector3(0, -1, 0));
    }
}
