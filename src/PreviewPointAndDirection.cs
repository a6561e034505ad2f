/*
 * Draws an editor gizmo marking this transform: a translucent green sphere plus two-unit lines
 * along its forward axis in cyan and its right axis in red.
 */
using UnityEngine;

public class PreviewPointAndDirection : MonoBehaviour
{
    public void OnDrawGizmos()
    {
        // The previous gizmo colour is saved and restored at the end so later gizmo drawing is
        // unaffected.
        Color c = Gizmos.color;
        Gizmos.color = new Color(0, 1, 0.2f, 0.25f);
        Gizmos.DrawSphere(transform.position, 0.3f);
        Gizmos.DrawWireSphere(transform.position, 0.3f);

        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * 2);
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + transform.right * 2);
        Gizmos.color = c;
    }
}
