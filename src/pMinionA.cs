/*
 * Companion collider that follows a pMinion's pose and records what it touches. For a pHard
 * contact it keeps that block and the contact point nearest its own center, which serves as the
 * sideways tipping pivot. For any pBlock it keeps a duplicate-free list that grows in
 * OnCollisionStay and shrinks in OnCollisionExit.
 */
using System.Collections.Generic;
using UnityEngine;

public class pMinionA : pObj {

    public pHard lastHard;
    List<pBlock> lWalkables = new List<pBlock>();
    public Vector3 pointSideRotation = Vector3.zero;

    void OnCollisionStay(Collision collision) {
        if (collision.gameObject.GetComponent<pHard>()) {
            // 999 stands for no point found yet; only the nearest contact point of this collision
            // is kept.
            float minDist = 999;
            foreach (ContactPoint contact in collision.contacts) {
                Vector3 v = contact.point - transform.position;
                float d = v.magnitude;
                if (d < minDist) {
                    minDist = d;
                    pointSideRotation = contact.point;
                }
            }
            lastHard = collision.gameObject.GetComponent<pHard>();
        }
        if (collision.gameObject.GetComponent<pBlock>()) {
            addContact(collision.gameObject.GetComponent<pBlock>());
        }
    }

    void OnCollisionExit(Collision collision) {
        if (collision.gameObject.GetComponent<pBlock>()) {
            delContact(collision.gameObject.GetComponent<pBlock>());
        }
    }

    void addContact(pBlock walkable) {
        if (lWalkables.IndexOf(walkable)<0) lWalkables.Add(walkable);
    }

    void delContact(pBlock walkable) {
        lWalkables.Remove(walkable);
    }

    public bool hasGroundB() {
        foreach (pBlock block in lWalkables) {
            if(block is pGroundB) return true;
        }
        return false;
    }

}
