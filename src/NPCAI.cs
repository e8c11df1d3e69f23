/*
 * Drives one soldier. Until IsDeployed is set, it only plays a falling animation; soldiers not
 * tagged "BadGuy" deploy themselves in Start. Once deployed, the NavMeshAgent heads to a random
 * "Attacking Position" every 10 seconds. A Target set by NPCSight is turned toward, aimed at with
 * a wandering error, and fired on unless the latest coin flip paused firing. Each shot calls
 * HeardSomething on the other side's soldiers found at Start. When MyNPCHealth.ShouldTakeCover is
 * set, the agent moves to a point from NPCCover, and at zero health the gun drops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCAI : MonoBehaviour
{
    public Weapon Gun;
    public bool Reloading = false;
    bool isEnemy;
    [SerializeField]
    bool isDeployed = false;
    [SerializeField]
    Transform target;
    NPCCover cvr;
    MyNPCHealth myhlth;
    Animator anim;
    NavMeshAgent nav;
    GameObject[] attackingPositions, Enemies;
    private Vector3 GunDefaultPos, AimRotErrorVector;
    [Range(0f, 1f)]
    public float aimaccuracyerror;
    public Transform startMovPosition;
    bool inCover, StopFiring;
    bool resetAim = true;

    public bool IsEnemy
    {
        get { return isEnemy; }
    }
    public bool IsDeployed
    {
        get { return isDeployed; }
        set {
            // The flag is set before Move, which does nothing while undeployed. Warping puts the
            // agent where the body landed before it walks to startMovPosition; setting false only
            // clears the flag.
            isDeployed = value; 
            if (value) {
                nav.Warp(transform.position);
                anim.SetBool("Falling", false);
                anim.SetTrigger("Landed");
                Move(startMovPosition.position);
            }
            
        }
    }
    public Transform Target
    {
        get { return target; }
        set
        {
            target = value; 
            // The agent turns the body only while there is no target; with a target, Aim turns it.
            nav.updateRotation = target == null;
        }
    }
    public void Resurrect() {
        // Reactivating runs MyNPCHealth.OnEnable, which already resets health to 100 and
        // re-enables the Animator. The Health set below also fires Hurt and starts the cover
        // timer, as every set does.
        gameObject.SetActive(true);
        isDeployed = false;
        anim.SetBool("Dead", false);
        Gun.GetComponent<Rigidbody>().isKinematic = true;
        Gun.transform.localPosition = GunDefaultPos;
        Gun.transform.LookAt(Gun.transform.position + transform.forward * 2);
        myhlth.Health = 100;
    }
    void Start()
    {
        anim = GetComponent<Animator>();
        isEnemy = gameObject.tag == "BadGuy";
        nav = GetComponent<NavMeshAgent>();
        cvr = GetComponent<NPCCover>();
        myhlth = GetComponent<MyNPCHealth>();
        GunDefaultPos = Gun.transform.localPosition;
        InvokeRepeating("RandomizeGunPos" , 1f , 0.5f);
        // Needs at least one such object, because ChangeAttackingPosition indexes this array.
        attackingPositions = GameObject.FindGameObjectsWithTag("Attacking Position");
        if (!isEnemy)
        {
            IsDeployed = true;
            Enemies = GameObject.FindGameObjectsWithTag("BadGuy");
        }
        else
        {
            Enemies = GameObject.FindGameObjectsWithTag("GoodGuy");
        }
        InvokeRepeating("ChangeAttackingPosition", 10f, 10f);
        InvokeRepeating("MakeFiringDecision", 5f, 3f);
    }
    void Update()
    {
        if (isDeployed == false)
        {
            anim.SetBool("Falling", true);
        }
        else
        if (myhlth.Health > 0)
        {
            // Agent velocity projected onto the body's axes. Moving straight ahead at 3 units per
            // second gives VerticalSpeed 3 and HorizontalSpeed 0.
            anim.SetFloat("VerticalSpeed", Vector3.Dot(transform.forward, nav.velocity));
            anim.SetFloat("HorizontalSpeed", Vector3.Dot(transform.right, nav.velocity));
            if (target)
            {
                if (target.gameObject.activeSelf)
                {
                    Aim();
                    Fire();
                    if (myhlth.ShouldTakeCover)
                    {
                        TakeCover();
                    }
                }
                else
                {
                    // A deactivated target, such as a body removed two seconds after death, is
                    // dropped so NPCSight can choose another.
                    Target = null;
                }
            }
        }
        else
        {
            // Runs every frame while dead. The gun becomes a physics body and falls, and setting
            // IsDeployed to false skips the warp.
            Gun.GetComponent<Rigidbody>().isKinematic = false;
            nav.Stop();
            IsDeployed = false;
        }
    }
    public void LookAtGunShotPos(Transform shooter)
    {
        if (!target)
        {
            transform.rotation = Quaternion.LookRotation(shooter.position - transform.position);
        }
    }
    public void Move(Vector3 destination)
    {
        if (isDeployed)
        {
            nav.SetDestination(destination);
        }
    }
    void Aim()
    {
        // Keeps the target between 110 and 130 degrees from the right axis, which for a target in
        // front is 20 to 40 degrees left of forward. Below 110, the body yaws right by its angle
        // off forward per second; above 130, it yaws left at twice that rate.
        if (Vector3.Angle(transform.right, target.position - transform.position) < 110 || Vector3.Angle(transform.right, target.position - transform.position) > 130)
        {
            if (Vector3.Angle(transform.right, target.position - transform.position) < 110)
            {
                transform.Rotate(transform.up, Time.deltaTime * Vector3.Angle(transform.forward, target.position - transform.position));
            }
            else
            {
                transform.Rotate(transform.up, -Time.deltaTime * 2 * Vector3.Angle(transform.forward, target.position - transform.position));
            }
        }
        // Each frame the aim point moves 0.5 × deltaTime of the way from 2 units ahead of the
        // barrel toward the offset target, so the gun swings slowly. resetAim picks whether the
        // offset is added or subtracted.
        if (resetAim)
            Gun.transform.LookAt(Vector3.Lerp(Gun.transform.position + Gun.transform.forward * 2, target.position - AimRotErrorVector, 0.5f * Time.deltaTime));
        else
            Gun.transform.LookAt(Vector3.Lerp(Gun.transform.position + Gun.transform.forward * 2, target.position + AimRotErrorVector, 0.5f * Time.deltaTime));
    }
    /// <summary>
    /// Every 0.5 seconds while targeting, this flips the side of the aim offset and draws new x and
    /// y errors within ±aimaccuracyerror.
    /// </summary>
    void RandomizeGunPos() {
        if (target) {
            resetAim = !resetAim;
            AimRotErrorVector = new Vector3(Random.Range(-aimaccuracyerror, aimaccuracyerror), Random.Range(-aimaccuracyerror, aimaccuracyerror), 0);
        }
    }
    void MakeFiringDecision () {
        // Reseeding from the clock's milliseconds changes the global Random state for every
        // caller. The instance ID keeps soldiers that decide in the same frame from rolling alike.
        Random.seed = System.DateTime.Now.Millisecond + GetInstanceID();
        // Every 3 seconds there is an even chance that firing pauses until the next decision.
        StopFiring = Random.Range(0, 2) == 0;
    }
    void Fire()
    {
        if (Gun.Bulletsleft > 0)
        {
            if (!StopFiring)
            {
                Gun.Fire();
                MakeNoise();
            }
        }
        else
        {
            // The flag stops a new reload from starting every frame during the 3 seconds.
            if (!Reloading)
                StartCoroutine("Reload");
        }
    }
    void MakeNoise() {
        foreach (GameObject Enemy in Enemies) {
            Enemy.GetComponent<NPCSight>().HeardSomething(transform);
        }
    }
    IEnumerator Reload()
    {
        Reloading = true;
        anim.SetTrigger("Reload");
        Gun.StartCoroutine("Reload");
        yield return new WaitForSeconds(3);
        Reloading = false;
    }
    void TakeCover()
    {
        // Only one cover move is made until ChangeAttackingPosition clears inCover.
        if (!inCover)
        {
            Move(cvr.FindCover(target));
            inCover = true;
        }
    }
    IEnumerator GetOutofCover()
    {
        yield return new WaitForSeconds(5f);
        ChangeAttackingPosition();
        inCover = false;
    }
    void ChangeAttackingPosition()
    {
        inCover = false;
        Move(attackingPositions[Random.Range(0, attackingPositions.Length)].transform.position);
    }

}
