/*
 * Adds the framerate overlay: Start instantiates the prefabs/Framerate resource under the base
 * class's container, which is set up by the "Canvas" tag, and keeps its local layout.
 */
using UnityEngine;

public class SvcFramerate : SvcCanvasContainer<SvcFramerate> {
    public SvcFramerate() {
        containerTag = "Canvas";
    }

    public override void Start() {
        base.Start();

        GameObject obj = Object.Instantiate(Resources.Load("prefabs/Framerate", typeof(GameObject))) as GameObject;
        obj.transform.SetParent(_container.transform, false);
    }

    public void Init() { }
}
