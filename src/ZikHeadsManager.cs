/*
 * Throws one of two prop heads as a physics object, chosen by the last decision, and later swaps
 * the other prop for its true head. The thrown head is recognised by propHeadHuman having no
 * parent, so ThrowHead must run before AttachHead.
 */
using UnityEngine;

public class ZikHeadsManager : MonoBehaviour {
	public Transform propHeadHuman;
	public Transform propHeadFur;
	
	public Transform trueHeadHuman;
	public Transform trueHeadFur;
	
	public void ThrowHead() {
        // Decision 02_HEADS_D1_A selects the human head; any other answer selects the fur head.
        int playerHeadVariant = DecisionSystem.Instance.GetLastDecision() == "02_HEADS_D1_A" ? 1 : 2;
            
		if (playerHeadVariant == 1) {
			propHeadHuman.parent = null;
			Rigidbody rHead = propHeadHuman.GetComponent<Rigidbody> ();
			rHead.isKinematic = false;
			// Unparenting and clearing isKinematic hand the head to physics before the impulse
			// pushes it opposite this object's forward axis.
			rHead.AddForce (-transform.forward * 50f, ForceMode.Impulse);
			
		} else if (playerHeadVariant == 2) {
			propHeadFur.parent = null;
			Rigidbody rHead = propHeadFur.GetComponent<Rigidbody> ();
			rHead.isKinematic = false;
			rHead.AddForce (-transform.forward * 50f, ForceMode.Impulse);
		}
        
		ChangeLayer ();
	}
	
	public void AttachHead() {
		if (propHeadHuman.parent == null) {
			propHeadFur.gameObject.SetActive (false);
			trueHeadFur.gameObject.SetActive (true);
		} else {
			propHeadHuman.gameObject.SetActive (false);
			trueHeadHuman.gameObject.SetActive (true);
		}
	}
	
	public void ChangeLayer() {
		if (propHeadHuman.parent == null) {
			propHeadHuman.gameObject.layer = LayerMask.NameToLayer ("Default");
		} else {
			propHeadFur.gameObject.layer = LayerMask.NameToLayer ("Default");
		}
	}
}
