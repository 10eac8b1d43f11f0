/*
 * Base behaviour whose destroy removes the whole GameObject; subclasses can override it.
 */
using UnityEngine;

public class pObj : MonoBehaviour {
	
	public virtual void destroy() {
		Destroy(gameObject);
	}
	
}
