/*
 * Stretches a bar vertically by scale while counter-scaling its image by 1/scale, so the image
 * keeps its proportions. Once Ready enables it, Update fires the Ready trigger and reapplies scale
 * every frame until scale reaches 1, then disables itself.
 */
using UnityEngine;

public class StatGraphBarAnimationController : MonoBehaviour {
    public Animator animator= null;
    public Transform bar = null;
    public Transform image = null;

	private int READY = Animator.StringToHash("Ready");

	public float scale = 1f;

	public void Ready() {
		this.enabled = true;
	}

    private void Awake() {
        ApplyScale();
    }

    void ApplyScale() {
        {
            Vector3 ls = bar.transform.localScale;
            ls.y = scale;
            bar.localScale = ls;
        }

        {
            Vector3 ls = image.transform.localScale;
            ls.y = 1f / scale;
            image.localScale = ls;
        }
    }

    void Update() {
        animator.SetTrigger(READY);
        ApplyScale();
        if (scale >= 1f) {
            this.enabled = false;
        }
    }
}
