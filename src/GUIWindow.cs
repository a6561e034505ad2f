/*
 * Base for every GUI window: GUIManager passes itself and the shared input through Initialize, and
 * the default immediate show and hide just toggle the GameObject.
 */
using UnityEngine;

public abstract class GUIWindow : MonoBehaviour {
    protected PlayerInputActions input;
    protected GUIManager manager;

    public abstract void Show();
    public abstract void Hide();

    public void Initialize(GUIManager manager, PlayerInputActions input) {
        this.manager = manager;
        this.input = input;
    }

    public virtual void HideImmediate() {
        gameObject.SetActive(false);
    }

    public virtual void ShowImmediate() {
        gameObject.SetActive(true);
    }
}
