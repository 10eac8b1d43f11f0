/*
 * Drives a cube-like walker each physics step. It probes the floor with four short rays, slides
 * along one of two local axes, tips 90 degrees over edges, spins 180 degrees on pGroundB, falls
 * under gravity along its own down axis, and dies when stuck or airborne too long. checkOnGround
 * sets the flags (isOnGround, isInAir, isSideRotate, lastFloorBlock) that moving, tipping and
 * gravity read later in the same step. A pMinionA is kept on the same pose and supplies the
 * sideways pivot and the last hard block touched. Ice and glass contacts change speed and let the
 * walker move without full floor support.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class pMinion : pObj {

    /// <summary>
    /// Template cloned by createTrace for each mark left under the walker.
    /// </summary>
    public pTrace trace0;

    public float moveSpeed = 4f;
    public float rotateSpeed = 200f;
    /// <summary>
    /// Added to the sine easing factor in stepRotate so a tip never stalls at 0 or 90 degrees,
    /// where the sine is zero.
    /// </summary>
    public float rotateDumping = 0.03f;
    private float spinSpeed = 300f;
    private float spinDumping = 0.03f;
    /// <summary>
    /// Chance per physics step, from 0 to 1, that stepAutoDir tries a direction change when autoDir
    /// is set.
    /// </summary>
    public float randAutoDir = 0.25f;

    /// <summary>
    /// The sign picks the movement axis: positive walks along local +X, otherwise along local +Z,
    /// so flipping it turns the walker 90 degrees rather than reversing it.
    /// </summary>
    public int dir = 1;
    public bool autoDir = false;

    public bool isActive = false;
    public bool isStart = false;
    public bool isDead = false;
    /// <summary>
    /// Consecutive steps without real movement allowed before checkStuck kills the walker; fStuck
    /// counts them.
    /// </summary>
    private int fcStuck = 40;
    private int fStuck = 0;
    /// <summary>
    /// Physics steps spent in the air, or -1 while grounded; reaching fcFall kills the walker.
    /// </summary>
    private int fFall = -1;
    private int fcFall = 150;
    public int turns = 0;
    public bool isOnGround = false;
    public bool isInAir = false;
    public bool isRotate = false;
    public bool isSideRotate = false;
    public bool isSpin = false;
    public pIce lastIce = null;
    public pGlass lastGlass = null;
    /// <summary>
    /// Results of the four floor probes: index 0 is ahead in the move direction, 2 is behind, 1 and
    /// 3 are to the sides.
    /// </summary>
    public bool[] lIsOnTheGround = new bool[4];
    protected GameObject animObj;
    private int dirAnim = 1;
    private float animSpeed = 1.015f;
    private float maxScale = 1.25f;
    private float minScale = 0.9f;

    private Vector3 lastPosStuck;
    /// <summary>
    /// Degrees turned so far in the current tip or spin; each ends once this passes its target
    /// angle.
    /// </summary>
    private float sumAngle = 0;
    /// <summary>
    /// Layer held while the walker is switched to layer 12 for a tip or spin, restored when it
    /// ends.
    /// </summary>
    private int layerNum = 0;
    public pMinionA minionA;
    /// <summary>
    /// Set when ice is touched before activation, so startMinion plays the deferred sound once.
    /// </summary>
    private bool needStepOnIce = false;
    public pBlock lastFloorBlock = null;
    public pBlock lastFrontBlock = null;
    public bool blockThud = false;
    bool isOnIce = false;
    pBridge lastBridge;

    /// <summary>
    /// Rotation captured at the start of each tip and again after it ends.
    /// </summary>
    public Quaternion rotLast;

    protected virtual void Start() {
        // The first child is the mesh used for the squash animation and the death fade; the stuck
        // check starts from the spawn position.
        animObj = transform.GetChild(0).gameObject;
        lastPosStuck = transform.position;
        rotLast = transform.rotation;
    }

    public virtual void startMinion() {
        // FixedUpdate calls this on every step once the hero has started, so the guard makes it
        // run once.
        if (isStart) return;
        isStart = true;
        isActive = true;
        if (needStepOnIce) {
            needStepOnIce = false;
            pMedia.media().playSound(gameObject,"mDrag",0.9f);
        }
    }

    protected virtual void FixedUpdate () {
        // While paused, only a pEvil with isGhost keeps updating.
        if (pGame.GAME && pGame.GAME.isPaused) {
            if ((this is pEvil) && (this as pEvil).isGhost) {

            } else {
                return;
            }
        }
        if (pHero.HERO && pHero.HERO.isStart) startMinion();
        if (pHero.HERO && pHero.HERO.isWin) return;
        // Fading runs before the active check so a dead, inactive walker keeps darkening.
        stepDie();
        if (!isActive) return;
        // Ground flags must be refreshed before moving and tipping read them in this same step.
        checkOnGround();
        stepMove();
        stepRotate();
        stepGravity();
        stabRotation();
        stepAnim();
        checkStuck();
        checkFall();
        // Keeps the companion collider on the walker's pose so its contact data stay current.
        if (minionA) {
            minionA.transform.position = transform.position;
            minionA.transform.rotation = transform.rotation;
        }
        stepAutoDir();
    }

    protected virtual void stepAutoDir() {
        if (!autoDir) return;
        if (UnityEngine.Random.value >= randAutoDir) return;
        tryChangeDir();
    }

    /// <summary>
    /// Returns false when no turn is allowed. Before any level is completed, a turn is allowed only
    /// while the finger hint is shown, and it hides the hint. Turns are also refused while paused,
    /// inactive, or touching ice or glass. Otherwise it returns true, even when the walker is off
    /// the ground and dir stays unchanged.
    /// </summary>
    protected bool tryChangeDir() {
        if (pGame.GAME && pGame.GAME.levelsCompleted == 0) {
            if (pGame.GAME.isFinger) {
                pGame.GAME.hideFingerAnim();
            } else {
                return false;
            }
        }
        if (pGame.GAME && pGame.GAME.isPaused) return false;
        if (!isActive) return false;
        if (lastIce || lastGlass) return false;
        if (isOnGround) changeDir();
        return true;
    }

    protected virtual void changeDir() {
        dir *= -1;
        turns++;
    }

    /// <summary>
    /// World-space unit vector along the current walking axis, taken from the walker's rotation.
    /// </summary>
    private Vector3 getMoveVector() {
        Vector3 dirVector;
        if (dir > 0) {
            dirVector = transform.rotation * Vector3.right;
        } else {
            dirVector = transform.rotation * Vector3.forward;
        }
        return dirVector;
    }

    /// <summary>
    /// Axis to tip about. A normal tip turns the walker over its leading bottom edge. In a side
    /// tip, the sign of the angle from the move vector to the contact point, measured around local
    /// up, picks which side it falls toward.
    /// </summary>
    private Vector3 getRotationAxis() {
        Vector3 axisVector;
        if (!isSideRotate) {
            if (dir > 0) {
                axisVector = transform.rotation * Vector3.back;
            } else {
                axisVector = transform.rotation * Vector3.right;
            }
        } else {
            Vector3 v2 = minionA.pointSideRotation - transform.position;
            float angle = Vector3.SignedAngle(getMoveVector(), v2, transform.rotation * Vector3.up);
            if (dir > 0) {
                if (angle<0) {
                    axisVector = transform.rotation * Vector3.left;
                } else {
                    axisVector = transform.rotation * Vector3.right;
                }
            } else {
                if (angle>0) {
                    axisVector = transform.rotation * Vector3.forward;
                } else {
                    axisVector = transform.rotation * Vector3.back;
                }
            }
        }
        return axisVector;
    }

    private void checkOnGround() {
        // Skipped mid-tip because the probes assume a snapped, upright pose.
        if (isRotate) return;
        float pointRange = 0.11f;
        Vector3 downVector = transform.rotation * Vector3.down;
        Vector3 dirVector = getMoveVector();
        Vector3 shift = dirVector ;
        shift*= 0.5f;
        bool isInAir0 = isInAir;
        isInAir = true;
        pBlock lastFloorBlock0 = null;
        RaycastHit hit;
        // Each probe starts 0.49 below the center and half a unit out, with the offset turned in
        // 90 degree steps about the down axis, then casts 0.11 further down. With down along world
        // -Y, r=1 gives Euler(0,-90,0). Only hits on a pBlock count.
        for (int r=0;r<4;r++) {
            Vector3 angle = downVector;
            angle.Scale(new Vector3(90 * r, 90*r, 90*r));
            Vector3 s = Quaternion.Euler(angle) * shift;
            Vector3 point = transform.position + downVector * 0.49f + s;
            if (lIsOnTheGround[r] = Physics.Raycast(point, downVector, out hit, pointRange)) {
                if (!hit.collider.GetComponent<pBlock>()) {
                    lIsOnTheGround[r] = false;
                }
            }
            if (lIsOnTheGround[r]) {
                isInAir = false;
                fFall = -1;
            }
            if (r==0 && lIsOnTheGround[r] && hit.collider.GetComponent<pBlock>()) {
                lastFloorBlock0 = hit.collider.GetComponent<pBlock>();
            }
        }
        lastFrontBlock = null;
        // A short ray from just ahead of the leading face finds a block directly in front;
        // pGroundA is ignored.
        Physics.Raycast(transform.position + dirVector * 0.4f, dirVector, out hit, 0.2f);
        if (hit.collider && hit.collider.GetComponent<pBlock>() && !hit.collider.GetComponent<pGroundA>()) {
            lastFrontBlock = hit.collider.GetComponent<pBlock>();
        }

        isSideRotate = false;
        if (isInAir) {
            isOnGround = false;
            if (fFall<0) fFall = 0;
        } else {
            // The walker is off the ground when both side probes, or both front and back probes,
            // miss; losing front and back marks a side tip. The check that follows treats a lone
            // front hit as ground.
            if ((!lIsOnTheGround[1] && !lIsOnTheGround[3]) || (!lIsOnTheGround[0] && !lIsOnTheGround[2])) {
                isOnGround = false;
                if (!lIsOnTheGround[0] && !lIsOnTheGround[2]) {
                    isSideRotate = true;
                }
            } else {
                isOnGround = true;
            }
        }
        if (lIsOnTheGround[0] && !lIsOnTheGround[1] && !lIsOnTheGround[2] && !lIsOnTheGround[3]) {
            isOnGround = true;
        }
        // On landing, thud starts the side-tip timer.
        if (!isInAir && isInAir0) {
            thud();
        } else if (isInAir && !isInAir0) {
            freeFall();
        }
        // Standing on a bridge with nothing under the front probe extends the bridge ahead.
        if (isOnGround && !lIsOnTheGround[0] && lastFloorBlock is pBridge) extBridge();

        if (lastFloorBlock0 is pBridge && !(lastFloorBlock is pBridge)) {
            stepOnBridge();
        }
        if (lastFloorBlock0 && !(lastFloorBlock0 is pBridge) && lastFloorBlock is pBridge) {
            stepOffBridge();
        }

        // Standing on pGroundB with the front probe over a gap and no block ahead starts a spin.
        if (isOnGround && !lIsOnTheGround[0] && lastFloorBlock is pGroundB && !lastFrontBlock) {
            startSpin();
        }

        // The floor block is only updated on ground with nothing in front, and magic fires once on
        // entering a pMagic block, when the floor block changes to it.
        if (isOnGround && lastFloorBlock0 && !lastFrontBlock) {
            if (lastFloorBlock0 is pMagic && lastFloorBlock0 != lastFloorBlock) magic(lastFloorBlock0 as pMagic);
            lastFloorBlock = lastFloorBlock0;
        }
    }

    void magic(pMagic magicBlock) {
        // Receives the previous floor block, because lastFloorBlock is only updated after this
        // call.
        magicBlock.magic(lastFloorBlock);
    }

    void startSpin() {
        if (isSpin) return;
        isSpin = true;
        isRotate = true;
        // Clearing the ground flag stops walking until endSpin.
        isOnGround = false;
        sumAngle = 0;
        layerNum = gameObject.layer;
        gameObject.layer = 12;
    }

    void endSpin() {
        if (!isSpin) return;
        isSpin = false;
        isRotate = false;
        isOnGround = true;
        // Snaps the pose and restores the layer, then moves once so walking resumes in the same
        // step.
        stabRotation();
        gameObject.layer = layerNum;
        stepMove();
    }

    void freeFall() {
        if (blockThud) return;
    }

    public virtual void thud() {
        // Further landings are ignored for 0.5 s. A side tip starts 0.1 s after landing if the
        // ground check still marks one.
        if (blockThud) return;
        blockThud = true;
        Invoke("resetBlockThud", 0.5f);
        Invoke("trySideRotate", 0.1f);
    }

    void trySideRotate() {
        if (isSideRotate) startRotate();
    }

    void resetBlockThud() {
        blockThud = false;
    }

    /// <summary>
    /// Slides along the move axis at moveSpeed units per second; with speed 4 and a 0.02 s step
    /// that is 0.08 units. Without ground it moves only on ice or glass, which lets it cross them.
    /// </summary>
    void stepMove(bool isForceMove=false) {
        if (!isActive || isInAir) return;
        if (!isOnGround && !isForceMove) {
            if (!lastGlass && !lastIce) return;
        }
        Vector3 pos0 = transform.position;
        Vector3 dirVector = getMoveVector();
        float speedNow;
        // A forced move (from startRotate) backs the walker up. A ray from 0.6 below the center
        // looks backward, and the distance to its hit becomes the step length, capped at one unit
        // by MoveTowards because the target is one unit away.
        if (isForceMove && !isSideRotate) {
            Vector3 point2 = transform.position + transform.rotation * Vector3.down * 0.6f;
            RaycastHit hit2;
            Physics.Raycast(point2, dirVector * (-1f), out hit2);
            speedNow = (hit2.point - point2).magnitude;
            dirVector = dirVector * (-1f);
        } else {
            speedNow = moveSpeed * Time.deltaTime;
            if (!isSideRotate) {
                createTrace();
            }
        }
        Vector3 pos = transform.position;
        transform.position = Vector3.MoveTowards(pos0, pos0 + dirVector, speedNow);
        // On glass the walker never tips off.
        if (lastGlass) return;
        // The ground is checked again after the move. If support was lost the walker tips over the
        // edge, but on ice only a side tip starts.
        if (isOnGround) {
            checkOnGround();
            if (!isOnGround) {
                if (lastIce) {
                    if (isSideRotate) {
                        startRotate();
                    }
                } else {
                    startRotate();
                }
            }
        }
    }

    private void OnCollisionStay(Collision collision) {
        // This runs each physics step while touching, which is why stepOnIce guards with isOnIce
        // so the speed boost is applied once.
        if (collision.gameObject.GetComponent<pGlass>()) {
            lastGlass = collision.gameObject.GetComponent<pGlass>();
        }
        if (collision.gameObject.GetComponent<pIce>()) {
            lastIce = collision.gameObject.GetComponent<pIce>();
            stepOnIce();
        }
    }

    private void OnCollisionExit(Collision collision) {
        // Clears the reference only when the object left is the one stored, so leaving another ice
        // or glass block keeps it.
        if (collision.gameObject.GetComponent<pGlass>() == lastGlass) {
            lastGlass = null;
        }
        if (collision.gameObject.GetComponent<pIce>() == lastIce) {
            lastIce = null;
            stepOutIce();
        }
    }

    void stepOnIce() {
        if (isOnIce) return;
        isOnIce = true;
        // Speed 4 becomes 9. stepOutIce divides by the same factor, and the isOnIce flag keeps the
        // two paired.
        moveSpeed *= 2.25f;
        if (isActive) {
            pMedia.media().playSound(gameObject, "mDrag", 0.9f);
        } else {
            needStepOnIce = true;
        }
    }

    void stepOutIce() {
        if (!isOnIce) return;
        isOnIce = false;
        moveSpeed /= 2.25f;
        if (isSideRotate) startRotate();
        pMedia.media().playSound(gameObject, "mErase", 0.7f);
    }

    public void glassShattered(pGlass glass) {
        // Drops the reference if it is this glass and re-checks the floor at once, so the walker
        // can tip sideways into the gap.
        if (lastGlass == glass) {
            lastGlass = null;
            checkOnGround();
            if (isSideRotate) startRotate();
        }
    }

    void extBridge() {
        // Extends only when heading away from the last hard block touched, at an angle above 90
        // degrees. A copy of the current bridge block is placed 8 units ahead along the move axis,
        // unless the last spawned copy lies within 4 units of that spot.
        float angle = Vector3.Angle(getMoveVector(), minionA.lastHard.transform.position - transform.position);
        if (angle<=90) return;
        Vector3 bridgePos = lastFloorBlock.transform.position + getMoveVector() * 8;
        if (lastBridge) {
            if ((bridgePos - lastBridge.transform.position).magnitude < 4) return;
        }
        pBridge cp = Instantiate(lastFloorBlock).GetComponent<pBridge>();
        // Removes the suffix Instantiate appends, so the copy keeps the source's name.
        cp.name = cp.name.Replace("(Clone)", string.Empty);
        cp.transform.SetParent(lastFloorBlock.transform.parent.transform);
        cp.transform.position = bridgePos;
        cp.startExtend(getMoveVector(),this);
        lastBridge = cp;
    }

    /// <summary>
    /// Empty hooks that subclasses override to react to entering or leaving a bridge.
    /// </summary>
    protected virtual void stepOnBridge() {
    }

    protected virtual void stepOffBridge() {
    }

    void stepRotate() {
        if (!isActive || !isRotate) return;
        if (isSpin) {
            stepSpin();
            return;
        }
        // The pivot is the bottom center, or in a side tip the contact point recorded by pMinionA.
        Vector3 dotVector = transform.position + transform.rotation * Vector3.down * 0.5f;
        if (isSideRotate) {
            dotVector = minionA.pointSideRotation;
        }
        Vector3 axisVector = getRotationAxis();
        float angle = Time.deltaTime * rotateSpeed;
        // Eases with |sin(2*sumAngle)|, so the tip is slow near 0 and 90 degrees and fastest at
        // 45. With rotateSpeed 200 and a 0.02 s step the base is 4 degrees: about 0.12 degrees at
        // the start and 4.12 at 45.
        angle *= (Mathf.Abs(Mathf.Sin(sumAngle * 2 * Mathf.PI / 180)) + rotateDumping);
        transform.RotateAround(dotVector, axisVector, angle);
        sumAngle += angle;
        // The overshoot past 90 degrees is turned back so the tip lands exactly on 90 before
        // endRotate snaps and resumes walking.
        if (sumAngle>= 90) {
            axisVector *= (-1);
            angle = sumAngle - 90;
            transform.RotateAround(dotVector, axisVector, angle);
            endRotate();
        }
        stepStabAnim();
    }

    void stepSpin() {
        // Turns 180 degrees about local down around the center, in the direction set by dir.
        // |sin(sumAngle)| peaks at 90 degrees, and any excess past 180 is undone.
        Vector3 axisVector = transform.rotation * Vector3.down * dir;
        float angle = Time.deltaTime * spinSpeed;
        angle *= (Mathf.Abs(Mathf.Sin(sumAngle * Mathf.PI / 180)) + spinDumping);
        Vector3 dotVector = transform.position;
        transform.RotateAround(dotVector, axisVector, angle);
        sumAngle += angle;
        if (sumAngle >= 180) {
            axisVector *= (-1);
            angle = sumAngle - 180;
            transform.RotateAround(dotVector, axisVector, angle);
            endSpin();
        }
        stepStabAnim();
    }

    public virtual void startRotate() {
        // Repeated calls during a tip do nothing. A normal tip first backs the walker up through
        // the forced stepMove.
        if (isRotate) return;
        isRotate = true;
        rotLast = transform.rotation;
        sumAngle = 0;
        layerNum = gameObject.layer;
        gameObject.layer = 12;
        if (!isSideRotate) {
            stepMove(true);
        }
    }

    protected virtual void endRotate() {
        if (!isRotate) return;
        isRotate = false;
        isSideRotate = false;
        // Treats the walker as grounded, then snaps its rotation and continues moving.
        isOnGround = true;
        isInAir = false;
        stabRotation();
        rotLast = transform.rotation;
        gameObject.layer = layerNum;
        stepMove();
    }

    void stepGravity() {
        if (!isActive) return;
        if (!isInAir) return;
        // Pulls along the walker's own down axis with force mass*10, and only while airborne, so
        // gravity follows its orientation.
        Rigidbody rb = GetComponent<Rigidbody>();
        Vector3 g = Vector3.down;
        g = transform.localRotation * g;
        g.Normalize();
        g *= rb.mass * 10.0f;
        rb.AddForce(g);
    }

    void stabRotation() {
        // Rounds each Euler angle to the nearest multiple of 90, so 88.7 becomes 90. Skipped
        // mid-tip so the tip isn't undone.
        if (isRotate) return;
        Vector3 angle = transform.rotation.eulerAngles;
        angle.x = Mathf.Round(angle.x / 90)*90;
        angle.y = Mathf.Round(angle.y / 90)*90;
        angle.z = Mathf.Round(angle.z / 90)*90;
        transform.rotation = Quaternion.Euler(angle);
    }

    void stabPos() {
        // Rounds to a tenth only the position coordinate on the axis most aligned with local up.
        Vector3 angle = transform.rotation * Vector3.up;
        Vector3 pos = transform.position;
        float d = 0.5f;
        if (Mathf.Abs(angle.x)>d) {
            pos.x = Mathf.Round(pos.x * 10);
            pos.x /= 10;
        } else if (Mathf.Abs(angle.y) > d) {
            pos.y = Mathf.Round(pos.y * 10);
            pos.y /= 10;
        } else if (Mathf.Abs(angle.z) > d) {
            pos.z = Mathf.Round(pos.z * 10);
            pos.z /= 10;
        }
        transform.position = pos;
    }

    void checkFall() {
        // Counting starts when the ground check sets fFall to 0 on leaving the ground; 150 steps
        // in the air kill the walker.
        if (fFall>=0) {
            fFall++;
            if (fFall>=fcFall) {
                die();
                return;
            }
        }
    }

    void checkStuck() {
        if (!isActive) return;
        if (isRotate) return;
        // A step moving less than 0.02 counts; more than 40 in a row kill the walker. Tips are
        // skipped.
        if ((transform.position - lastPosStuck).magnitude<0.02f) {
            fStuck++;
            if (fStuck>fcStuck) {
                stuck();
                return;
            }
        } else {
            fStuck = 0;
        }
        lastPosStuck = transform.position;
    }

    void stuck() {
        die();
    }

    public virtual void die() {
        // Repeated calls are ignored. Death stops all updates but the fade and zeroes the
        // velocity.
        if (isDead) return;
        isDead = true;
        isActive = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
    void stepDie() {
        if (!isDead) return;
        Renderer rend = animObj.GetComponent<Renderer>();
        Color color = rend.material.color;
        // Each step lerps the color 3.5% toward black until its grayscale is 0.05 or below.
        if (color.grayscale>0.05f) {
            color = Color.Lerp(color, Color.black, 0.035f);
            rend.material.color = color;
        }
    }

    private void createTrace() {
        // One trace per walking step, placed on the bottom face (0.49 along local down) with the
        // walker's rotation.
        if (isRotate) return;
        pTrace cp = Instantiate(trace0);
        cp.transform.SetParent(pLevel.LEVEL.parentTraces.transform);
        Vector3 pos = transform.position;
        Vector3 vpos = transform.rotation * Vector3.down;
        vpos.Normalize();
        vpos *= 0.49f;
        pos += vpos;
        cp.transform.position = pos;
        cp.transform.rotation = transform.rotation;
        cp.init(this);
    }

    void stepAnim() {
        // Stretches the child's Y scale by 1.015 per step between 0.9 and 1.25, reversing at each
        // limit, while X and Z follow 1/y^0.35. At y=1.25 they are about 0.925.
        if (!isActive || !isOnGround) return;
        Vector3 scale = animObj.transform.localScale;
        float scaleZ = scale.y;
        if (dirAnim>0) {
            scaleZ *= animSpeed;
        } else {
            scaleZ /= animSpeed;
        }
        if (scaleZ>maxScale) {
            dirAnim *= (-1);
            scaleZ = maxScale;
        } else if (scaleZ<minScale) {
            dirAnim *= (-1);
            scaleZ = minScale;
        }
        scale.y = scaleZ;
        float scale2 = Mathf.Pow(scaleZ, 0.35f);
        scale.x = 1f/scale2;
        scale.z = 1f/scale2;
        animObj.transform.localScale = scale;
        Vector3 pos = animObj.transform.localPosition;
        // Raises the child by half its added height.
        pos.y = (scaleZ - 1) / 2;
        animObj.transform.localPosition = pos;
    }

    void stepStabAnim() {
        Vector3 scale = animObj.transform.localScale;
        // During tips and spins the scale eases 10% toward one each step.
        scale = Vector3.Lerp(scale, Vector3.one, 0.1f);
        animObj.transform.localScale = scale;
        Vector3 pos = animObj.transform.localPosition;
        pos.y = (scale.y - 1) / 2;
        animObj.transform.localPosition = pos;
    }
}
