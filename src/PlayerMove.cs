/*
 * Runs a first-person player whose root object moves from input by decaying impulses, while a
 * separate body model copies the root's position every physics step and every frame. Mouse look
 * turns the root in yaw and a Head child in pitch, and a forced look target can take over.
 * Scripted animations start in animationStart, which sets animationGo; FixedUpdate then eases the
 * root to the target and calls AnimationPlay, and Update ends the sequence in AnimationEnd when
 * the Animator flags say so. Holding an item (holdTake, holdDrop) drives hold points and IK
 * weights each physics step. Start must run first because every other method uses the references
 * it caches.
 */
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.Events;

public class PlayerMove : MonoBehaviour
{
    /// <summary>
    /// Body model that follows this transform; Start finds the IK components, bones and helper
    /// points under it by fixed child paths.
    /// </summary>
    public GameObject playerPerson;

    /// <summary>
    /// When set, Update eases the scene ambient colour toward black while lightAmbient is 0, and
    /// toward a dim tint while lightAmbient counts down.
    /// </summary>
    public bool ambientLight;

    [HideInInspector]
    public UnityEvent[] AnimationEvent;
    [Header("Player Settings")]
    [Range(0, 1)]
    public float speedWalk = 1;
    [Range(0, 1)]
    public float speedHead = 1;

    [HideInInspector]
    public bool menuFast;
    [HideInInspector]
    public bool animationLoop;

    /// <summary>
    /// Set by dontMove; blocks walking, and also mouse look unless HeadCanMove is set.
    /// </summary>
    bool DontMove;
    bool HeadCanMove;

    /// <summary>
    /// False while the player is still being eased to the animation pose; AnimationPlay sets it,
    /// which stops the easing in FixedUpdate.
    /// </summary>
    bool animationRun;
    [HideInInspector]
    public bool animationGo;

    [HideInInspector]
    public int lightAmbient;

    /// <summary>
    /// Picks override slot A (false) or B (true) for the next clip; AnimationPlay flips it after
    /// each call.
    /// </summary>
    bool orderOtherAnimation;

    /// <summary>
    /// itemHold turns on hold positioning and arm IK; holdCanDrop lets the Drop button release;
    /// hold_Rotation makes the item tilt with head pitch.
    /// </summary>
    bool itemHold;
    bool holdCanDrop;
    bool hold_Rotation;

    [HideInInspector]
    public AnimatorOverrideController animatorOverrideController;

    /// <summary>
    /// Its volume rises with fast head turns and fades when the head is still.
    /// </summary>
    AudioSource au;

    /// <summary>
    /// rotX is the root's yaw and rotY the head's signed pitch in degrees; Update clamps rotY to
    /// ±80 and leaves rotX unbounded.
    /// </summary>
    float rotY, rotX;
    /// <summary>
    /// Shake amplitude; noise() sets it, and Update keeps 90% of it each frame.
    /// </summary>
    float _noise;

    [HideInInspector]
    public Animator PersonAnimator;

    [Header("UMFEND")]
    public GameObject flashLight;

    Interface mnit;

    /// <summary>
    /// forwardSpeed and rightSpeed are smoothed copies of the input axes fed to the Animator;
    /// animationRot is the target yaw of a scripted animation.
    /// </summary>
    float forwardSpeed, rightSpeed, animationRot;
    /// <summary>
    /// Lerp factor for easing into an animation pose; it restarts at 0 and grows by 1% of the
    /// remaining gap each physics step.
    /// </summary>
    float animationSpd;
    /// <summary>
    /// One third of the input direction in the root's axes, used as the end of the wall probe.
    /// </summary>
    Vector3 PosDir;
    Vector3 animationPosition;
    /// <summary>
    /// holdPosition is the item offset along the head's forward, right and up axes; holdRotation is
    /// an extra Euler rotation for the held item.
    /// </summary>
    Vector3 holdPosition, holdRotation;

    GameObject Head, holdObject, _camera, _cameraAnimation, HandRight;

    /// <summary>
    /// Edge detector for the Animator's LoopOn bool, so the loop and finish events each fire once
    /// per change.
    /// </summary>
    bool eventLoopBool;

    /// <summary>
    /// Drives both HandPoser weights toward 1 when true and toward 0 when false.
    /// </summary>
    bool IKHandPivotActive;

    /// <summary>
    /// When true, arm IK fades out during an animation if no item is held.
    /// </summary>
    bool offAnimationIK;
    /// <summary>
    /// True while the camera is detached and playing its own clip; Update then keeps
    /// mnit.ActiveMitOff at 2.
    /// </summary>
    bool cameraAnimation;

    /// <summary>
    /// Lerp rate for turning the body toward the root's yaw; it rises toward 0.5 while the body
    /// lags by more than 60 degrees.
    /// </summary>
    float personRotateSpeed;
    /// <summary>
    /// Limits for the hold point in the root's local space, and spdHold, the follow rate of the
    /// smoothed hold point, which restarts at 0 on take and at animation end.
    /// </summary>
    float distanceMaxHold, distanceMinHold, distanceMaxHoldUp, spdHold;
    /// <summary>
    /// spdLook is the target turn rate for a forced look; spdLookRt is the current rate, ramped up
    /// from 0.
    /// </summary>
    float spdLook, spdLookRt;

    LookAtIK headIK;
    FullBodyBipedIK personIK;
    AnimationClip animatonNextPerson, animatonLoopNextPerson;
    UnityEvent eventAnimationOnStart, eventAnimationOnFinish, eventAnimationOnLoop;

    /// <summary>
    /// Hand helper points under the body whose local positions FixedUpdate eases while an item is
    /// held.
    /// </summary>
    Transform kneeIKHandRight;
    Transform kneeIKHandLeft;
    /// <summary>
    /// Placed one unit ahead of the root each physics step; its local x under the body shows how
    /// far the root faces away from the body.
    /// </summary>
    Transform pointSideLook;
    /// <summary>
    /// holdPoint is a child of this root and marks the unsmoothed item spot; holdPointSmooth lives
    /// under the body and trails it.
    /// </summary>
    Transform holdPoint, holdPointSmooth, personHead;

    /// <summary>
    /// Forced look target set by look(); it is released when timeLook reaches 0.
    /// </summary>
    Transform lookPoint;

    Animation_CutScene afterAnimationOnComponent;
    Animation_CutScene.modeAnimationPlayer modeAnimation;

    HandPoser HandIKRight, HandIKLeft;

    /// <summary>
    /// Which hands hold the current item; copied from the item in holdTake and still read during
    /// animations after a drop.
    /// </summary>
    bool holItemHandRight, holItemHandLeft;

    /// <summary>
    /// moveX/Y/Z are impulses along the root's local axes and movepos* along world axes; each
    /// physics step applies them and then removes a third.
    /// </summary>
    float moveX, moveY, moveZ, moveposX, moveposY, moveposZ;
    float height, radius, gravity;

    /// <summary>
    /// Physics steps left on a forced look; FixedUpdate counts it down.
    /// </summary>
    int timeLook;
    /// <summary>
    /// Shared result for both linecasts.
    /// </summary>
    RaycastHit hit;
    /// <summary>
    /// Its first multiplier is eased toward 1 while holding and toward 0 during animations, so it
    /// must have at least one entry.
    /// </summary>
    InteractionObject holdInteractionObject;

    Interactive_ItemHand itemHoldInteractive;

    /// <summary>
    /// Same Animator that gets the "Walk" bool; its speed follows speedWalk.
    /// </summary>
    Animator AnimHead;
    // Start is called before the first frame update
    void Start()
    {
        // Lookups go by fixed child names and bone paths; if a name is missing, Find returns null
        // and the member access after it throws.
        Head = transform.Find("Head").gameObject;
        _camera = GameObject.FindWithTag("MainCamera").gameObject;
        _cameraAnimation = transform.Find("Head/CameraAnimation").gameObject;
        headIK = playerPerson.GetComponent<LookAtIK>();
        kneeIKHandRight = playerPerson.transform.Find("KneeIKHandRight");
        kneeIKHandLeft = playerPerson.transform.Find("KneeIKHandLeft");
        pointSideLook = playerPerson.transform.Find("PointSideLook");

        AnimHead = transform.Find("Head/CameraAnimation").gameObject.GetComponent<Animator>();

        personIK = playerPerson.GetComponent<FullBodyBipedIK>();
        holdPoint = transform.Find("HoldItem").transform;
        holdPointSmooth = playerPerson.transform.Find("HoldItemSmooth").transform;

        // During animations the camera is parented here, so the view follows the animated head.
        personHead = playerPerson.transform.Find("Player/MainRoot/Hip/Spine/Chest/Neck/Head").gameObject.transform;

        HandIKLeft = playerPerson.transform.Find("Player/MainRoot/Hip/Spine/Chest/Arm.L/ArmUp.L/ArmDown.L/Hand.L").GetComponent<HandPoser>();
        HandIKRight = playerPerson.transform.Find("Player/MainRoot/Hip/Spine/Chest/Arm.R/ArmUp.R/ArmDown.R/Hand.R").GetComponent<HandPoser>();

        // During animations the held item follows this bone.
        HandRight = playerPerson.transform.Find("Player/MainRoot/Hip/Spine/Chest/Arm.R/ArmUp.R/ArmDown.R/Hand.R").gameObject;

        height = GetComponent<CapsuleCollider>().height;
        radius = GetComponent<CapsuleCollider>().radius;
        au = GetComponent<AudioSource>();
        // rotX and rotY start from the current pose, so the first mouse-look frame does not snap.
        rotX = transform.rotation.eulerAngles.y;
        rotY = Head.transform.localRotation.eulerAngles.x;
        mnit = GameObject.FindWithTag("Interface").gameObject.GetComponent<Interface>();

        PersonAnimator = playerPerson.GetComponent<Animator>();
        // Wrapping the controller and assigning it back lets AnimationPlay and AnimationrunPlay
        // change clips by slot name at runtime.
        animatorOverrideController = new AnimatorOverrideController(PersonAnimator.runtimeAnimatorController);
        PersonAnimator.runtimeAnimatorController = animatorOverrideController;
    }
    void FixedUpdate()
    {
        // Each step adds the impulse to the position, then keeps two thirds of it. One impulse of
        // 0.03 therefore moves 0.03, 0.02, 0.0133 and so on, about 0.09 in total, so held input
        // settles at a per-step speed of three times the added amount.
        if (!animationGo)
        {
            transform.position += transform.forward * moveZ + transform.right * moveX + transform.up * moveY;
            transform.position += Vector3.right * moveposX + Vector3.forward * moveposZ + Vector3.up * moveposY;
            moveX -= moveX / 3;
            moveY -= moveY / 3;
            moveZ -= moveZ / 3;

            moveposX -= moveposX / 3;
            moveposY -= moveposY / 3;
            moveposZ -= moveposZ / 3;
            moveposY -= gravity;
        }


        // The body follows only the position; its rotation is eased separately below.
        playerPerson.transform.position = transform.position;

        // Counts forced-look time in physics steps, not frames.
        if (timeLook > 0)
        {
            timeLook -= 1;
        }

        if (!animationGo)
        {

            // Pulls the camera back to its parent's origin after an animation left it offset.
            _camera.transform.localPosition = Vector3.Slerp(_camera.transform.localPosition, Vector3.zero, 0.1f);
            // The same ramping factor fades the head look-at IK back in.
            animationSpd = Mathf.Lerp(animationSpd, 1, 0.01f);
            headIK.solver.headWeight = Mathf.Lerp(headIK.solver.headWeight, 1, animationSpd);
            PersonAnimator.SetFloat("Forward", forwardSpeed);
            PersonAnimator.SetFloat("Right", rightSpeed);
            if (DontMove == false && menuFast == false)
            {
                // Full forward input gives a probe one third of a unit ahead of the root.
                PosDir = (transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical")) / 3;


                bool wallFind = false;
                // Runs from 0.1 above the root to 0.35 above the probe point; any hit on a
                // non-trigger collider counts as a wall, so triggers never block walking.
                if (Physics.Linecast(transform.position + new Vector3(0, 0.1f, 0), transform.position + PosDir + new Vector3(0, 0.35f, 0), out hit))
                {
                    if (hit.collider.gameObject.GetComponent<Collider>().isTrigger == false)
                    {
                        wallFind = true;
                    }
                }
                // Straight input adds axis/115 per step, about 0.0087 at full input and speedWalk
                // 1, which settles near 0.026 per step. Diagonal input adds axis/140 on each axis,
                // settling near 0.021 each.
                if (!wallFind)
                {
                    if (Input.GetAxis("Horizontal") != 0 && Input.GetAxis("Vertical") == 0)
                        moveX += Input.GetAxis("Horizontal") / 115 * speedWalk;
                    if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") != 0)
                        moveZ += Input.GetAxis("Vertical") / 115 * speedWalk;
                    if (Input.GetAxis("Horizontal") != 0 && Input.GetAxis("Vertical") != 0)
                    {
                        moveX += Input.GetAxis("Horizontal") / 140 * speedWalk;
                        moveZ += Input.GetAxis("Vertical") / 140 * speedWalk;
                    }
                    if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
                    {
                        _cameraAnimation.GetComponent<Animator>().SetBool("Walk", true);
                    }
                    if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0)
                    {
                        _cameraAnimation.GetComponent<Animator>().SetBool("Walk", false);
                    }
                    // Eases the Animator inputs 10% toward the raw axes; they were sent to the
                    // Animator above, so the Animator sees last step's values.
                    forwardSpeed = Mathf.Lerp(forwardSpeed, Input.GetAxis("Vertical"), 0.1f);
                    rightSpeed = Mathf.Lerp(rightSpeed, Input.GetAxis("Horizontal"), 0.1f);
                }
                else
                {
                    // When a wall is found no impulse is added, and the existing one still decays
                    // by a third each step, so the player stops within a few steps.
                    _cameraAnimation.GetComponent<Animator>().SetBool("Walk", false);
                    forwardSpeed = Mathf.Lerp(forwardSpeed, 0, 0.1f);
                    rightSpeed = Mathf.Lerp(rightSpeed, 0, 0.1f);
                }
            }
            else
            {
                _cameraAnimation.GetComponent<Animator>().SetBool("Walk", false);
                forwardSpeed = Mathf.Lerp(forwardSpeed, 0, 0.1f);
                rightSpeed = Mathf.Lerp(rightSpeed, 0, 0.1f);
            }



            // Standing still, the turn rate decays toward 0, so the body holds its facing until
            // the root's yaw is more than 60 degrees away; then the rate rises toward 0.5 and the
            // body catches up.
            if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0)
            {
                Quaternion rotationCameraRow = Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, 0));
                playerPerson.transform.rotation = Quaternion.Lerp(playerPerson.transform.rotation, rotationCameraRow, personRotateSpeed);
                if (Quaternion.Angle(rotationCameraRow, playerPerson.transform.rotation) > 60 || Quaternion.Angle(rotationCameraRow, playerPerson.transform.rotation) < -60)
                {
                    personRotateSpeed = Mathf.Lerp(personRotateSpeed, 0.5f, 0.1f);
                }
                else
                {
                    personRotateSpeed = Mathf.Lerp(personRotateSpeed, 0, 0.1f);
                }
            }
            // While moving, the rate rests near 0.1, so the body keeps turning toward the root's
            // yaw.
            if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
            {
                Quaternion rotationCameraRow = Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, 0));
                playerPerson.transform.rotation = Quaternion.Lerp(playerPerson.transform.rotation, rotationCameraRow, personRotateSpeed);
                if (Quaternion.Angle(rotationCameraRow, playerPerson.transform.rotation) > 60 || Quaternion.Angle(rotationCameraRow, playerPerson.transform.rotation) < -60)
                {
                    personRotateSpeed = Mathf.Lerp(personRotateSpeed, 0.5f, 0.1f);
                }
                else
                {
                    personRotateSpeed = Mathf.Lerp(personRotateSpeed, 0.1f, 0.05f);
                }
            }
        }
        else
        {
            // Animation mode drops the local-axis impulses and the blend inputs at once, so no
            // drift carries into the pose.
            moveX = 0;
            moveY = 0;
            moveZ = 0;
            forwardSpeed = 0;
            rightSpeed = 0;
            PersonAnimator.SetFloat("Forward", 0);
            PersonAnimator.SetFloat("Right", 0);
            // The camera is meant to sit on the body's head here, slightly above its origin and
            // with zero local rotation.
            _camera.transform.localPosition = Vector3.Slerp(_camera.transform.localPosition, new Vector3(0, 0.004f, 0f), 0.1f);
            _camera.transform.localRotation = Quaternion.Slerp(_camera.transform.localRotation, Quaternion.Euler(0, 0, 0), 0.1f);
            // Head look-at IK fades out at the same ramping rate.
            headIK.solver.headWeight = Mathf.Lerp(headIK.solver.headWeight, 0, animationSpd);

            // Approach phase: root and body ease toward the target at a rate that grows 0.01,
            // 0.0199 and so on. Arrival within 0.05 units and 0.5 degrees starts the clip, and
            // AnimationPlay then sets animationRun, which ends this phase.
            if (!animationRun)
            {
                animationSpd = Mathf.Lerp(animationSpd, 1, 0.01f);
                transform.position = Vector3.Lerp(transform.position, animationPosition, animationSpd);
                Quaternion rot = Quaternion.Euler(new Vector3(0, animationRot, 0));
                transform.rotation = Quaternion.Lerp(transform.rotation, rot, animationSpd);
                playerPerson.transform.rotation = Quaternion.Lerp(transform.rotation, rot, animationSpd);
                if (Vector3.Distance(transform.position, animationPosition) < 0.05f && Quaternion.Angle(transform.rotation, rot) < 0.5f && Quaternion.Angle(transform.rotation, rot) > -0.5f)
                {
                    AnimationPlay();
                }
            }
        }

        // Stays one unit ahead of the root, so it swings sideways in body space when the root
        // turns away from the body.
        pointSideLook.position = transform.position + transform.forward;

        // Holding and free: each hand's bend constraint goes toward 1 if it holds, else 0, and IK
        // goes toward full weight. Holding during an animation: all of these fade to 0.
        if (itemHold == true)
        {
            if (animationGo == false)
            {
                if (holItemHandLeft == true)
                {
                    personIK.solver.leftArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.leftArmChain.bendConstraint.weight, 1, 0.1f);
                }
                else
                {
                    personIK.solver.leftArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.leftArmChain.bendConstraint.weight, 0, 0.1f);
                }
                if (holItemHandRight == true)
                {
                    personIK.solver.rightArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.rightArmChain.bendConstraint.weight, 1, 0.1f);
                }
                else
                {
                    personIK.solver.rightArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.rightArmChain.bendConstraint.weight, 0, 0.1f);
                }
                personIK.solver.IKPositionWeight = Mathf.Lerp(personIK.solver.IKPositionWeight, 1, 0.1f);


            }
            else
            {
                personIK.solver.leftArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.leftArmChain.bendConstraint.weight, 0, 0.1f);
                personIK.solver.rightArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.rightArmChain.bendConstraint.weight, 0, 0.1f);
                personIK.solver.IKPositionWeight = Mathf.Lerp(personIK.solver.IKPositionWeight, 0, 0.1f);
            }
        }
        else
        {
            // With no item, the hand weights stay on during animations unless offAnimationIK is
            // set; the two conditions here are complements, so exactly one branch runs.
            if (offAnimationIK == false && animationGo == true)
            {
                if (holItemHandLeft == true)
                {
                    personIK.solver.leftArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.leftArmChain.bendConstraint.weight, 1, 0.1f);
                }
                else
                {
                    personIK.solver.leftArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.leftArmChain.bendConstraint.weight, 0, 0.1f);
                }
                if (holItemHandRight == true)
                {
                    personIK.solver.rightArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.rightArmChain.bendConstraint.weight, 1, 0.1f);
                }
                else
                {
                    personIK.solver.rightArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.rightArmChain.bendConstraint.weight, 0, 0.1f);
                }
                personIK.solver.IKPositionWeight = Mathf.Lerp(personIK.solver.IKPositionWeight, 1, 0.1f);
            }
            if (offAnimationIK == true || animationGo == false)
            {
                personIK.solver.leftArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.leftArmChain.bendConstraint.weight, 0, 0.1f);
                personIK.solver.rightArmChain.bendConstraint.weight = Mathf.Lerp(personIK.solver.rightArmChain.bendConstraint.weight, 0, 0.1f);
                personIK.solver.IKPositionWeight = Mathf.Lerp(personIK.solver.IKPositionWeight, 0, 0.1f);
            }
        }
        if (itemHold == true)
        {
            if (animationGo == false)
            {
                // If the root faces well to one side of the body, the holding hands' helper points
                // shift. For x = -0.8 the right target becomes (1.033, 2, 0.5). Between -0.5 and
                // 0.5 these targets are left where they are.
                if (pointSideLook.localPosition.x < -0.5f)
                {
                    if (holItemHandRight == true)
                    {
                        kneeIKHandRight.localPosition = Vector3.Lerp(kneeIKHandRight.localPosition, new Vector3(0.5f + -pointSideLook.localPosition.x / 1.5f, 2, 0.1f + (-pointSideLook.localPosition.x) * 0.5f), 0.1f);
                    }
                    if (holItemHandLeft == true)
                    {
                        kneeIKHandLeft.localPosition = Vector3.Lerp(kneeIKHandLeft.localPosition, new Vector3(-0.5f + pointSideLook.localPosition.x / 2.5f, 2, -0.2f + pointSideLook.localPosition.x * 0.6f), 0.1f);
                    }
                }
                if (pointSideLook.localPosition.x > 0.5f)
                {
                    if (holItemHandRight == true)
                    {
                        kneeIKHandRight.localPosition = Vector3.Lerp(kneeIKHandRight.localPosition, new Vector3(-0.5f + pointSideLook.localPosition.x / 2.5f, 2, -0.2f + (-pointSideLook.localPosition.x) * 0.6f), 0.1f);
                    }
                    if (holItemHandLeft == true)
                    {
                        kneeIKHandLeft.localPosition = Vector3.Lerp(kneeIKHandLeft.localPosition, new Vector3(0.5f + -pointSideLook.localPosition.x / 1.5f, 2, 0.1f + (pointSideLook.localPosition.x) * 0.5f), 0.1f);
                    }
                }
                // A hand not holding the item has its helper point eased to a fixed rest spot.
                if (holItemHandRight == false)
                    kneeIKHandRight.localPosition = Vector3.Lerp(kneeIKHandRight.localPosition, new Vector3(0.5f, 2.5f, -1.5f), 0.1f);
                if (holItemHandLeft == false)
                    kneeIKHandLeft.localPosition = Vector3.Lerp(kneeIKHandLeft.localPosition, new Vector3(-0.5f, 2.5f, -1.5f), 0.1f);

                // Aims at the head position plus holdPosition in head axes, no farther than
                // distanceMaxHold from the head. Local z is then clamped in the root's space to
                // [distanceMinHold, distanceMaxHold], and the min check runs last, so it wins if
                // the limits cross.
                holdPoint.position = Vector3.MoveTowards(Head.transform.position, Head.transform.position + Head.transform.forward * holdPosition.z + Head.transform.right * holdPosition.x + Head.transform.up * holdPosition.y, distanceMaxHold);
                if (holdPoint.localPosition.z > distanceMaxHold)
                {
                    holdPoint.localPosition = new Vector3(holdPoint.localPosition.x, holdPoint.localPosition.y, distanceMaxHold);
                }
                if (holdPoint.localPosition.z < distanceMinHold)
                {
                    holdPoint.localPosition = new Vector3(holdPoint.localPosition.x, holdPoint.localPosition.y, distanceMinHold);
                }
                if (holdPoint.localPosition.y > distanceMaxHoldUp)
                {
                    holdPoint.localPosition = new Vector3(holdPoint.localPosition.x, distanceMaxHoldUp, holdPoint.localPosition.z);
                }
                // spdHold starts at 0 on take and eases toward 0.25, so the item glides in from
                // where it was.
                holdPointSmooth.position = Vector3.Lerp(holdPointSmooth.position, holdPoint.position, spdHold);
                // First removes local pitch and roll, then turns the yaw toward the root's facing,
                // 10% per step each.
                holdPointSmooth.localRotation = Quaternion.Slerp(holdPointSmooth.localRotation, Quaternion.Euler(0, holdPointSmooth.localRotation.eulerAngles.y, 0), 0.1f);
                holdPointSmooth.rotation = Quaternion.Slerp(holdPointSmooth.rotation, Quaternion.Euler(holdPointSmooth.transform.eulerAngles.x, transform.eulerAngles.y, holdPointSmooth.transform.eulerAngles.z), 0.1f);
                if (hold_Rotation == true && holdObject)
                {
                    // The item pitches with the head on top of holdRotation.
                    holdObject.transform.localRotation = Quaternion.Slerp(holdObject.transform.localRotation, Quaternion.Euler(holdRotation.x + Head.transform.eulerAngles.x, holdRotation.y, holdRotation.z), spdHold);
                }
                spdHold = Mathf.Lerp(spdHold, 0.25f, 0.1f);
                holdInteractionObject.multipliers[0].multiplier = Mathf.Lerp(holdInteractionObject.multipliers[0].multiplier, 1f, 0.1f);
            }

            // During animations the item follows the right hand, offset by the item's
            // animationPosition along the hand's axes and turned by its animationRotation; spdHold
            // heads toward 1, so it soon locks on.
            if (animationGo)
            {
                spdHold = Mathf.Lerp(spdHold, 1f, 0.1f);
                holdInteractionObject.multipliers[0].multiplier = Mathf.Lerp(holdInteractionObject.multipliers[0].multiplier, 0f, 0.1f);
                holdPointSmooth.position = Vector3.Lerp(holdPointSmooth.position, HandRight.transform.position + HandRight.transform.forward * itemHoldInteractive.animationPosition.z + HandRight.transform.right * itemHoldInteractive.animationPosition.x + HandRight.transform.up * itemHoldInteractive.animationPosition.y, spdHold);
                Quaternion calculate_rotation = HandRight.transform.rotation * Quaternion.Euler(itemHoldInteractive.animationRotation);
                if (holdObject != null)
                {
                    holdObject.transform.localRotation = Quaternion.Slerp(holdObject.transform.localRotation, Quaternion.Euler(Vector3.zero), 0.1f);
                }
                holdPointSmooth.rotation = Quaternion.Slerp(holdPointSmooth.rotation, calculate_rotation, spdHold);
            }
        }
    }
    void Update()
    {
        // Outside plain "animation" mode, once the Animator reports OtherAnimationRunplay, LoopOn
        // is forced on so the loop modes reach their loop.
        if (!PersonAnimator.GetBool("LoopOn") && PersonAnimator.GetBool("OtherAnimationRunplay") && modeAnimation != Animation_CutScene.modeAnimationPlayer.animation)
        {
            PersonAnimator.SetBool("LoopOn", true);
        }
        // A rising LoopOn fires the loop event and a falling one fires the finish event. The
        // events stored by animationStart must be non-null by then, and AnimationPlay resets the
        // detector for each clip.
        if (eventLoopBool == false && PersonAnimator.GetBool("LoopOn"))
        {
            animationLoop = true;
            eventLoopBool = true;
            eventAnimationOnLoop.Invoke();
        }
        if (eventLoopBool == true && PersonAnimator.GetBool("LoopOn") == false)
        {
            animationLoop = false;
            eventLoopBool = false;
            eventAnimationOnFinish.Invoke();
        }
        // Repeats the position sync per rendered frame, so the body does not lag between physics
        // steps.
        playerPerson.transform.position = transform.position;

        if (cameraAnimation == true)
        {
            mnit.ActiveMitOff = 2;
        }

        // While lightAmbient counts down, the tint is held; at 0 the ambient colour eases to
        // black.
        if (ambientLight == true)
        {
            if (lightAmbient == 0)
            {
                RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, Vector4.zero, 0.1f);
            }
            if (lightAmbient > 0)
            {
                lightAmbient -= 1;
                RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, new Vector4(0.05f, 0.05f, 0.065f, 1), 0.1f);
            }
        }
        // Noise decays 10% per frame and stops at 0.01. noise(1) gives 5, which takes about 59
        // frames to fall below 0.01. rotX and rotY jitter by up to ±5 times the noise, and the
        // camera, head and root by up to ±noise degrees.
        if (animationGo == false)
        {
            _noise = Mathf.Lerp(_noise, 0, 0.1f);
            if (_noise > 0.01f)
            {
                rotX += UnityEngine.Random.Range(-_noise * 5, _noise * 5);
                rotY += UnityEngine.Random.Range(-_noise * 5, _noise * 5);
                _camera.transform.rotation = Quaternion.Euler(_camera.transform.rotation.eulerAngles.x + UnityEngine.Random.Range(-_noise, _noise), _camera.transform.rotation.eulerAngles.y + UnityEngine.Random.Range(-_noise, _noise), _camera.transform.rotation.eulerAngles.z + UnityEngine.Random.Range(-_noise, _noise));
                Head.transform.rotation = Quaternion.Euler(Head.transform.rotation.eulerAngles.x + UnityEngine.Random.Range(-_noise, _noise), Head.transform.rotation.eulerAngles.y + UnityEngine.Random.Range(-_noise, _noise), Head.transform.rotation.eulerAngles.z + UnityEngine.Random.Range(-_noise, _noise));
                transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + UnityEngine.Random.Range(-_noise, _noise), 0);
            }


        }

        // Only items taken with drop allowed can be released by the button.
        if (itemHold == true && holdCanDrop == true && Input.GetButtonDown("Drop"))
        {
            holdDrop();
        }

        if (IKHandPivotActive == true)
        {
            HandIKLeft.weight = Mathf.Lerp(HandIKLeft.weight, 1, 0.1f);
            HandIKRight.weight = Mathf.Lerp(HandIKRight.weight, 1, 0.1f);
            HandIKLeft.localRotationWeight = Mathf.Lerp(HandIKLeft.localRotationWeight, 1, 0.1f);
            HandIKRight.localRotationWeight = Mathf.Lerp(HandIKRight.localRotationWeight, 1, 0.1f);
        }
        else
        {
            HandIKLeft.weight = Mathf.Lerp(HandIKLeft.weight, 0, 0.1f);
            HandIKRight.weight = Mathf.Lerp(HandIKRight.weight, 0, 0.1f);
            HandIKLeft.localRotationWeight = Mathf.Lerp(HandIKLeft.localRotationWeight, 0, 0.1f);
            HandIKRight.localRotationWeight = Mathf.Lerp(HandIKRight.localRotationWeight, 0, 0.1f);
        }

        // Casts 0.5 along the head's forward from 1.3 above the root. On a hit the head eases up
        // by distance/4 and back by distance/3; a hit at 0.3 gives (0, 1.375, -0.1).
        if (!animationGo)
        {
            if (Physics.Linecast(transform.position + new Vector3(0, 1.3f, 0), transform.position + new Vector3(0, 1.3f, 0) + Head.transform.forward * 0.5f, out hit))
            {
                Head.transform.localPosition = Vector3.Lerp(Head.transform.localPosition, new Vector3(0, 1.3f + hit.distance / 4, -hit.distance / 3), 0.05f);
            }
            else
            {
                Head.transform.localPosition = Vector3.Lerp(Head.transform.localPosition, new Vector3(0, 1.3f, 0), 0.1f);
            }
            PersonAnimator.speed = speedWalk;

            AnimHead.speed = speedWalk;
            // Mouse look runs unless DontMove is set without HeadCanMove.
            if (!DontMove || HeadCanMove)
            {
                // Volume climbs 0.015 a frame while |Mouse X| exceeds 4, stopping once it passes
                // 0.6, and fades below 4; exactly 4 leaves it as is.
                if (lookPoint == null)
                {
                    timeLook = 0;
                    if (Mathf.Abs(Input.GetAxis("Mouse X")) > 4 && au.volume < 0.6f)
                    {
                        au.volume += 0.015f;
                    }
                    if (Mathf.Abs(Input.GetAxis("Mouse X")) < 4)
                    {
                        au.volume = Mathf.Lerp(au.volume, 0, 0.05f);
                    }
                    if (menuFast == false)
                    {
                        // Axis 1 with speedHead 1 and sensitivity 0.5 adds 3 degrees.
                        rotX += Input.GetAxis("Mouse X") * 3 * speedHead * (2 * GlobalGame.SensitivityGame);
                        rotY -= Input.GetAxis("Mouse Y") * 3 * speedHead * (2 * GlobalGame.SensitivityGame);
                    }
                    rotY = Mathf.Clamp(rotY, -80, 80);
                    Head.transform.localRotation = Quaternion.Lerp(Head.transform.localRotation, Quaternion.Euler(rotY, 0, 0), 0.15f);
                    // Yaw follows at 0.2 plus |Mouse X|/500 per frame, so fast flicks catch up
                    // faster.
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, rotX, 0), 0.2f + Mathf.Abs(Input.GetAxis("Mouse X")) / 500);
                }
                // While the camera is parented to the animation object, leftover local rotation
                // from animations or noise is eased out.
                if (_camera.transform.parent == _cameraAnimation.transform)
                {
                    _camera.transform.localRotation = Quaternion.Slerp(_camera.transform.localRotation, Quaternion.Euler(Vector3.zero), 0.05f);
                }
            }


            // A forced look turns the head pitch and root yaw toward the target at spdLookRt. It
            // then syncs rotX and rotY from the result, so handing back to the mouse causes no
            // jump.
            if (lookPoint != null)
            {
                mnit.ActiveMitOff = 2;
                Vector3 direction = lookPoint.position - Head.transform.position;
                Quaternion rotation = Quaternion.LookRotation(direction);
                Head.transform.localRotation = Quaternion.Lerp(Head.transform.localRotation, Quaternion.Euler(rotation.eulerAngles.x, 0, 0), spdLookRt);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, rotation.eulerAngles.y, 0), spdLookRt);
                Head.transform.rotation = Quaternion.Euler(Head.transform.rotation.eulerAngles.x + UnityEngine.Random.Range(-_noise, _noise), Head.transform.rotation.eulerAngles.y + UnityEngine.Random.Range(-_noise, _noise), Head.transform.rotation.eulerAngles.z + UnityEngine.Random.Range(-_noise, _noise));
                transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + UnityEngine.Random.Range(-_noise, _noise), 0);
                spdLookRt = Mathf.Lerp(spdLookRt, spdLook, 0.05f);
                rotX = transform.rotation.eulerAngles.y;
                // Euler x comes back as 0..360, so 350 becomes -10 before the clamp.
                if (Head.transform.localRotation.eulerAngles.x > 180)
                {
                    rotY = 360 - Head.transform.localRotation.eulerAngles.x;
                    rotY = -rotY;
                }
                if (Head.transform.localRotation.eulerAngles.x <= 180)
                {
                    rotY = Head.transform.localRotation.eulerAngles.x;
                }
                rotY = Mathf.Clamp(rotY, -80, 80);
                // look() gives this count in physics steps; when it reaches 0 the target is
                // released and mouse look resumes.
                if (timeLook == 0)
                {
                    lookPoint = null;
                }
                // Turn noise rises 0.03 a frame while the head is more than 10 degrees off the
                // target, and fades once it is close.
                if (Quaternion.Angle(Head.transform.rotation, rotation) > 10)
                {
                    au.volume += 0.03f;
                }
                else
                {
                    au.volume = Mathf.Lerp(au.volume, 0, 0.05f);
                }
            }
            if (DontMove || menuFast)
            {
                if (HeadCanMove == false)
                {
                    au.volume = Mathf.Lerp(au.volume, 0, 0.05f);
                }

            }
        }
        else
        {
            // Animations always play at normal speed, whatever speedWalk is.
            PersonAnimator.speed = 1;
            au.volume = Mathf.Lerp(au.volume, 0, 0.05f);
            PersonAnimator.SetFloat("Forward", 0);
            PersonAnimator.SetFloat("Right", 0);
        }

        // The sequence ends when the Animator reports OtherAnimationEnd with LoopOn off; the
        // animationRun/animationGo check keeps AnimationEnd from running when no animation is
        // active.
        if (PersonAnimator.GetBool("OtherAnimationEnd") && PersonAnimator.GetBool("LoopOn") == false)
        {
            if (animationRun || animationGo)
            {
                AnimationEnd();
            }

        }
        // Clears a leftover end flag once control has returned and nothing is playing, so it
        // cannot end the next animation at once.
        if (animationGo == false && PersonAnimator.GetBool("OtherAnimationRunplay") == false && PersonAnimator.GetBool("OtherAnimationEnd") == true)
        {
            PersonAnimator.SetBool("OtherAnimationEnd", false);
        }

    }
    /// <summary>
    /// Entry point for a scripted animation. It stores the target pose, clip, mode and event hooks,
    /// then sets animationGo. From then on FixedUpdate eases the player to position/rotate and
    /// calls AnimationPlay once it arrives. If an animation is already running, the player is
    /// already placed, so it plays at once. Otherwise, with fast set, FastStart snaps the pose
    /// instead of easing it.
    /// </summary>
    public void animationStart(Vector3 position, float rotate, UnityEvent[] events, AnimationClip animatonNext, UnityEvent OnStartevent, UnityEvent OnFinishevent, Animation_CutScene afterAnimationCutComponent, bool fast, Animation_CutScene.modeAnimationPlayer _modeAnimation, AnimationClip aniamtionLoop, UnityEvent OnLoopevent, bool ikoff)
    {
        // Read before animationGo is set below; otherwise every call would look like a chained
        // one.
        bool alreadyAnimating = false;
        if (animationGo == true)
        {

            alreadyAnimating = true;
        }
        // Only affects arm IK while no item is held.
        offAnimationIK = ikoff;
        modeAnimation = _modeAnimation;
        animatonLoopNextPerson = aniamtionLoop;
        animatonNextPerson = animatonNext;
        AnimationEvent = events;
        animationGo = true;
        animationRot = rotate;
        animationPosition = position;
        // Restarting at 0 makes the first approach step cover just 1% of the gap.
        animationSpd = 0;
        eventAnimationOnStart = OnStartevent;
        eventAnimationOnFinish = OnFinishevent;
        eventAnimationOnLoop = OnLoopevent;
        // The slot order is reset so each new sequence begins in slot A. A chained clip keeps it,
        // so AnimationPlay puts it into the slot the playing state is not using.
        if (alreadyAnimating == false)
        {
            orderOtherAnimation = false;
        }
        afterAnimationOnComponent = afterAnimationCutComponent;
        if (alreadyAnimating == true)
        {
            // Chaining skips the approach, and animationRun stays true from the clip already
            // playing.
            AnimationPlay();
        }
        else if (fast)
        {
            FastStart();
        }
    }
    /// <summary>
    /// Detaches the camera into world space and plays anim on the camera's own Animator through a
    /// fresh override of its "OtherAnimation" slot. A coroutine restores the camera after
    /// anim.length seconds.
    /// </summary>
    public void animationCameraStart(AnimationClip anim, bool playerHide, UnityEvent eventsEnd)
    {
        if (playerHide)
        {
            // Hides the body's head, hair and mesh by child name, so they are not seen by the
            // detached camera.
            playerPerson.transform.Find("Hairs").gameObject.SetActive(false);
            playerPerson.transform.Find("HeadMesh").gameObject.SetActive(false);
            playerPerson.transform.Find("MeshPlayer").gameObject.SetActive(false);
        }

        _camera.transform.SetParent(null);
        Animator AnimCamera = _camera.GetComponent<Animator>();
        AnimCamera.enabled = true;
        AnimatorOverrideController aoc = new AnimatorOverrideController(AnimCamera.runtimeAnimatorController);
        AnimCamera.runtimeAnimatorController = aoc;
        aoc["OtherAnimation"] = anim;
        AnimCamera.Play(0, -1);
        cameraAnimation = true;
        StartCoroutine(CameraAnimationStartTime(anim.length, eventsEnd));

    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so time-scale changes stretch the wait. It then reattaches
    /// the camera to CameraAnimation at zero pose, turns its Animator off, clears cameraAnimation
    /// and fires the end event.
    /// </summary>
    System.Collections.IEnumerator CameraAnimationStartTime(float tmAnimation, UnityEvent eventsEnd)
    {
        yield return new WaitForSeconds(tmAnimation);
        _camera.transform.SetParent(_cameraAnimation.transform);
        _camera.transform.localPosition = Vector3.zero;
        _camera.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _camera.GetComponent<Animator>().enabled = false;
        cameraAnimation = false;
        eventsEnd.Invoke();
    }

    /// <summary>
    /// The camera goes onto the body's head so the view follows the clip. In "animation" mode the
    /// clip goes into slot A or B by orderOtherAnimation, then the flag flips. The first clip uses
    /// A, a chained one B, a third A again. eventAnimationOnStart must be non-null.
    /// </summary>
    void AnimationPlay()
    {
        _camera.transform.SetParent(personHead);
        eventLoopBool = false;
        if (modeAnimation == Animation_CutScene.modeAnimationPlayer.animation)
        {
            if (orderOtherAnimation == false)
            {
                animatorOverrideController["PlayerPersonOtherAnimationA"] = animatonNextPerson;
                PersonAnimator.SetBool("OtherAnimation", true);
            }
            if (orderOtherAnimation == true)
            {
                animatorOverrideController["PlayerPersonOtherAnimationB"] = animatonNextPerson;
                PersonAnimator.SetBool("OtherAnimation", true);
            }
            PersonAnimator.SetBool("Loop", false);
            PersonAnimator.SetBool("LoopOn", false);
        }
        // "animationLoop" mode uses slot A, clears the OtherAnimation bool and sets Loop.
        if (modeAnimation == Animation_CutScene.modeAnimationPlayer.animationLoop)
        {
            animatorOverrideController["PlayerPersonOtherAnimationA"] = animatonNextPerson;
            PersonAnimator.SetBool("OtherAnimation", false);
            PersonAnimator.SetBool("Loop", true);
        }
        // "loop" mode fills only the loop slot with the loop clip.
        if (modeAnimation == Animation_CutScene.modeAnimationPlayer.loop)
        {
            animatorOverrideController["PlayerPersonOtherLoop"] = animatonLoopNextPerson;
            PersonAnimator.SetBool("Loop", true);
        }
        eventAnimationOnStart.Invoke();
        animationRun = true;
        orderOtherAnimation = !orderOtherAnimation;
    }
    /// <summary>
    /// Swaps a clip into slot A and sets the loop flags directly, with no approach, state change or
    /// start event; a looping clip also fires the LoopPass trigger.
    /// </summary>
    public void AnimationrunPlay(AnimationClip clip, bool loop, UnityEvent[] ev)
    {
        if (loop == false)
        {
            PersonAnimator.SetBool("Loop", false);
        }
        else
        {
            PersonAnimator.SetTrigger("LoopPass");
            PersonAnimator.SetBool("Loop", true);
        }
        PersonAnimator.SetBool("OtherAnimation", true);
        animatorOverrideController["PlayerPersonOtherAnimationA"] = clip;
        PersonAnimator.SetBool("OtherAnimation", true);
        AnimationEvent = ev;
    }

    /// <summary>
    /// Snaps camera, root and body to the target pose and jumps the Animator to the mode's state.
    /// Since animationRun is set, FixedUpdate skips the approach; AnimationPlay then fills the slot
    /// and fires the start event.
    /// </summary>
    void FastStart()
    {
        _camera.transform.SetParent(personHead);
        _camera.transform.localPosition = new Vector3(0, 0.004f, 0);
        _camera.transform.localRotation = Quaternion.Euler(Vector3.zero);
        animationRun = true;
        transform.position = animationPosition;
        transform.rotation = Quaternion.Euler(new Vector3(0, animationRot, 0));
        playerPerson.transform.rotation = Quaternion.Euler(new Vector3(0, animationRot, 0));
        headIK.solver.headWeight = 0;
        if (modeAnimation == Animation_CutScene.modeAnimationPlayer.animation || modeAnimation == Animation_CutScene.modeAnimationPlayer.animationLoop)
        {
            PersonAnimator.Play("PlayerPersonOtherAnimationA", 0);
        }
        if (modeAnimation == Animation_CutScene.modeAnimationPlayer.loop)
        {
            PersonAnimator.Play("Loop", 0);
        }
        AnimationPlay();
    }

    void AnimationEnd()
    {
        // Restarting spdHold makes a held item glide back from the hand to the hold point.
        spdHold = 0;
        // Euler x comes back in 0..360, so a camera pitched up by 10 degrees gives 350; it is
        // made signed (-10) before the ±80 clamp in Update.
        rotX = _camera.transform.rotation.eulerAngles.y;
        rotY = _camera.transform.rotation.eulerAngles.x;
        if (rotY > 180) { rotY -= 360; }
        Head.transform.localRotation = Quaternion.Euler(rotY, 0, 0);
        transform.rotation = Quaternion.Euler(0, rotX, 0);

        // Except in "loop" mode, the root jumps to where the animation left the body's MainRoot
        // bone. The body is then realigned to the root and the Animator returns to "Move", so
        // walking resumes from the animated spot.
        if (modeAnimation != Animation_CutScene.modeAnimationPlayer.loop)
        {
            transform.position = playerPerson.transform.Find("Player/MainRoot").gameObject.transform.position;
            _camera.transform.SetParent(_cameraAnimation.transform, true);
            playerPerson.transform.position = transform.position;
            playerPerson.transform.rotation = transform.rotation;
            PersonAnimator.Play("Move", 0);
        }
        // Clearing these flags gives control back to input in the next FixedUpdate and Update. The
        // finish event and afterAnimationOnComponent, which must be non-null, are called after
        // that.
        animationSpd = 0;
        animationRun = false;
        animationGo = false;
        eventAnimationOnFinish.Invoke();
        afterAnimationOnComponent.AnimationEndCutScene();
        // Runs in every mode, keeping the camera's world pose; FixedUpdate then eases its local
        // position back to zero.
        _camera.transform.SetParent(_cameraAnimation.transform, true);
    }
    /// <summary>
    /// Clears the flags that keep the state machine in the clip; Update ends the sequence once the
    /// Animator reports OtherAnimationEnd with LoopOn off.
    /// </summary>
    public void AnimationFinish()
    {
        PersonAnimator.SetBool("Loop", false);
        PersonAnimator.SetBool("OtherAnimation", false);
    }
    /// <summary>
    /// Turning off plays a sound and calls holdDrop, which needs a held object. Turning on places
    /// the light at the right hand bone, enables it and its Spotlight child, plays its audio and
    /// calls the item's TakeItem.
    /// </summary>
    public void flashActivation(bool x)
    {
        if (x == false)
        {
            if (flashLight.activeInHierarchy)
            {
                mnit.SoundPlay(2, 0.35f);
                holdDrop();
                flashLight.SetActive(false);
            }
        }
        else
        {
            if (!flashLight.activeInHierarchy)
            {
                flashLight.transform.position = playerPerson.transform.Find("Player/MainRoot/Hip/Spine/Chest/Arm.R/ArmUp.R/ArmDown.R/Hand.R").gameObject.transform.position;
                flashLight.transform.Find("Spotlight").gameObject.SetActive(true);
                flashLight.SetActive(true);
                flashLight.GetComponent<Interactive_ObjectInteractive>().Activation(false);
                flashLight.GetComponent<AudioSource>().Play();
                flashLight.GetComponent<Interactive_ItemHand>().TakeItem();
            }
        }

    }
    /// <summary>
    /// x indexes the current event list; an index outside it throws.
    /// </summary>
    public void EvkeyVoke(int x)
    {
        AnimationEvent[x].Invoke();
    }
    public void IKHandsPivotActivation(bool x)
    {
        IKHandPivotActive = x;
    }

    /// <summary>
    /// Needs a held object; clearing itemHold and IKHandPivotActive lets the IK weights fade out
    /// over the next steps.
    /// </summary>
    public void holdDrop()
    {
        IKHandPivotActive = false;
        holdObject.GetComponent<Interactive_ItemHand>().DropItem();
        holdObject = null;
        itemHold = false;
    }
    /// <summary>
    /// Stores the hold limits and offsets for FixedUpdate. spdHold starts at 0 so the item glides
    /// in, and the item's handRight/handLeft pick which arms bend.
    /// </summary>
    public void holdTake(float distanceMin, float distanceMax, float upDistance, Vector3 pos, GameObject trnsf, bool drop, bool _rot, Vector3 rot, InteractionObject RootMotionIkInteract, Interactive_ItemHand ihi)
    {
        itemHoldInteractive = ihi;
        IKHandPivotActive = true;
        holdRotation = rot;
        hold_Rotation = _rot;
        holdCanDrop = drop;
        holdObject = trnsf;
        distanceMaxHold = distanceMax;
        distanceMinHold = distanceMin;
        holdPosition = pos;
        distanceMaxHoldUp = upDistance;
        spdHold = 0;
        itemHold = true;
        holdInteractionObject = RootMotionIkInteract;
        holItemHandRight = ihi.handRight;
        holItemHandLeft = ihi.handLeft;
    }
    public void dontMove(bool x)
    {
        DontMove = x;
    }
    /// <summary>
    /// Stores five times the input, so noise(0.2) gives an amplitude of 1.
    /// </summary>
    public void noise(float x)
    {
        _noise = x * 5;
    }
    /// <summary>
    /// x is written to Camera.enabled as is, so true shows the view.
    /// </summary>
    public void _cameraOff(bool x)
    {
        _camera.GetComponent<Camera>().enabled = x;
    }

    /// <summary>
    /// Updates rotX as well, so mouse look continues from this yaw.
    /// </summary>
    public void headX(float x)
    {
        rotX = x;
        transform.rotation = Quaternion.Euler(0, rotX, 0);
    }
    /// <summary>
    /// Updates rotY as well; the value is not clamped here, but Update clamps it to ±80 on its next
    /// mouse-look frame.
    /// </summary>
    public void headY(float x)
    {
        rotY = x;

        Head.transform.localRotation = Quaternion.Euler(rotY, 0, 0);
    }
    public void positionX(float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }
    /// <summary>
    /// Writes the z coordinate; y is left unchanged.
    /// </summary>
    public void positionY(float x)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, x);
    }
    public void canHeadMove(bool x)
    {
        HeadCanMove = x;
    }
    /// <summary>
    /// xxx counts physics steps and xx is the turn rate reached; the rate restarts at 0 so the turn
    /// begins gently.
    /// </summary>
    public void look(Transform x, float xx, int xxx)
    {
        lookPoint = x;
        spdLook = xx;
        timeLook = xxx;
        spdLookRt = 0;
    }

    public void reSpeedWalk(float x)
    {
        speedWalk = x;
    }

}
