/*
 * Pins the soldier's hands to the gun and turns its head on each Animator IK pass. The head looks
 * at NPCAI's Target with weight 0.6. The right hand always follows rightHandGrip. The left hand
 * follows leftHandGrip except while reloading or while the target sits 110 degrees or less from
 * the right axis.
 */
using UnityEngine;

public class NPCInverseKinematics : MonoBehaviour {
    public Transform leftHandGrip, idealElbowPos, rightHandGrip, rightElbowPos;
    NPCAI myai;
    Animator anim;
	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        myai = GetComponent<NPCAI>();
	}
	
    void OnAnimatorIK()
    {
        if (myai.Target)
        {
            anim.SetLookAtWeight(0.6f);
            anim.SetLookAtPosition(myai.Target.position);
        }
        HoldRightHandGrip();
        if (!myai.Reloading) {
            if (myai.Target)
            {
                // Matches the band that NPCAI.Aim turns toward, so the left hand grips once the
                // body has turned far enough.
                if (Vector3.Angle(transform.right, myai.Target.position - transform.position) > 110)
                {
                    HoldLeftHandGrip();
                }
            }
            else
            {
                HoldLeftHandGrip();
            }
        }
    }
    void HoldLeftHandGrip()
    {
        // A weight of 0.6 blends the IK goal 60 percent over the animated pose, for both hands and
        // both elbow hints.
        anim.SetIKHintPositionWeight(AvatarIKHint.LeftElbow, 0.6f);
        anim.SetIKHintPosition(AvatarIKHint.LeftElbow, idealElbowPos.position);
        anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0.6f);
        anim.SetIKPosition(AvatarIKGoal.LeftHand, leftHandGrip.position);
        anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0.6f);
        anim.SetIKRotation(AvatarIKGoal.LeftHand, leftHandGrip.rotation);

    }
    void HoldRightHandGrip() {
        anim.SetIKHintPositionWeight(AvatarIKHint.RightElbow, 0.6f);
        anim.SetIKHintPosition(AvatarIKHint.RightElbow, rightElbowPos.position);

        anim.SetIKPositionWeight(AvatarIKGoal.RightHand, 0.6f);
        anim.SetIKPosition(AvatarIKGoal.RightHand, rightHandGrip.position);

        anim.SetIKRotationWeight(AvatarIKGoal.RightHand, 0.6f);
        anim.SetIKRotation(AvatarIKGoal.RightHand, rightHandGrip.rotation);
    }
}
