/*
 * Moves and animates a player character each frame from ControlFreak2 input, and spawns timed
 * attack copies. Both attacks share one pair of flags, so firing either one blocks both for 3
 * seconds until AllowAttack clears them. GetHit lowers health by 0.05 per call and tweens the
 * filled health image. When health first reaches zero, it plays the death clip, disables this
 * component, hides the GameManager's dailGamePlay object and calls GameOver 4 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ControlFreak2;

public class MermaidCntrols : MonoBehaviour
{

    /// <summary>
    /// The two flags are always set and cleared together, so either attack locks out the other.
    /// </summary>
    bool attack1Allow=true, attack2Allow = true;
    public Animation anim;
    public AnimationClip swimIdle;
    public AnimationClip swimForward;
    public AnimationClip swimBackWard;
    public AnimationClip attack3;
    public AnimationClip castSpell;
    public AnimationClip getHit;
    public AnimationClip death;
    /// <summary>
    /// Turn rate in degrees per second about the Y axis, scaled by Time.deltaTime in each frame a
    /// turn key is held.
    /// </summary>
    Vector3 m_EulerAngleVelocity;


    public Rigidbody rb;

    [Header("Health Image Must Be Type Of Filled")]
    public Image healthImage;
    float health = 1;
    [Header("Attacks Game Object")]
    public GameObject attack1;
    public GameObject attack2;
    bool isdead = false;

    void Start()
    {
        // Overwrites any inspector values and expects the Animation component on the first child.
        anim = transform.GetChild(0).GetComponent<Animation>();
        rb = GetComponent<Rigidbody>();
        m_EulerAngleVelocity = new Vector3(0, 100, 0);
    }

    public void Attack1()
    {
        if (attack1Allow && attack2Allow)
        {
            // Clones the scene template as a child of this character at the template's world pose,
            // then activates the clone.
            GameObject atc = Instantiate(attack1, attack1.transform.position, attack1.transform.rotation, transform);
            atc.SetActive(true);
            StartCoroutine(GrowColliderRadius(atc.GetComponent<CapsuleCollider>(), 0));

            // The clone lives 3 s, the same delay after which AllowAttack re-enables both attacks.
            Destroy(atc, 3);
            attack1Allow = false;
            attack2Allow = false;
            Invoke("AllowAttack", 3);
        }

    }
    private void AllowAttack()
    {

        attack1Allow = true;
        attack2Allow = true;
    }
    /// <summary>
    /// Radius grows 0.4 every 0.1 s, so it reaches 10 after 25 steps (2.5 s) of the copy's 3 s
    /// life, then drops to 0 and grows again. Each step starts the next as a new coroutine, until
    /// the copy is destroyed.
    /// </summary>
    IEnumerator GrowColliderRadius(CapsuleCollider cd, float radius)
    {
        if (radius >= 10)
        {
            radius = 0;
            cd.radius = radius;
            // Waits one frame after the reset; the radius then grows from 0.4 again.
            yield return null;
        }
        radius += .4f;
        if (cd != null)
        {
            cd.radius = radius;
        }
        yield return new WaitForSeconds(0.1f);
        if (cd != null)
        {
            StartCoroutine(GrowColliderRadius(cd, radius));
        }
    }
    public void Attack2()
    {
        if (attack1Allow && attack2Allow)
        {
            GameObject atc = Instantiate(attack2, attack2.transform.position, attack2.transform.rotation, transform);
            atc.SetActive(true);
            Destroy(atc, 3);
            attack1Allow = false;
            attack2Allow = false;
            Invoke("AllowAttack", 3);
        }

    }

    public void GetHit()
    {
        health -= 0.05f;
        // The isdead check makes this branch run only once, even if hits keep arriving.
        if (health <= 0 && !isdead)
        {
            isdead = true;
            healthImage.DOFillAmount(0, 1).SetEase(Ease.Linear);
            Death();
            GameManager.instance.dailGamePlay.SetActive(false);
            StartCoroutine(LateEnd());

        }
        // Runs on every hit, including the fatal one.
        healthImage.DOFillAmount(health, 1).SetEase(Ease.Linear);
    }
    IEnumerator LateEnd()
    {
        // GameOver is called 4 s after the death clip starts.
        yield return new WaitForSeconds(4f);
        GameManager.instance.GameOver();
    }
    void Death()
    {

        if (isdead)
        {
            anim.clip = death;
            anim.Play();
            rb.useGravity = true;
            this.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isdead)
        {
            return;
        }
        // Only one branch of this chain runs per frame. For example, holding W and L together
        // moves the character but never attacks.
        if (CF2Input.GetKey(KeyCode.W))
        {
            // Moves 3 units per second by writing rb.position directly.
            rb.position += transform.forward * Time.deltaTime * 3;

            anim.clip = swimForward;
            anim.Play();
        }
        else if (CF2Input.GetKey(KeyCode.S))
        {
            rb.position -= transform.forward * Time.deltaTime * 3;
            anim.clip = swimBackWard;
            anim.Play();
        }
        else if (CF2Input.GetKey(KeyCode.L))
        {
            anim.clip = attack3;
            anim.Play();
            // This runs every frame L is held, but Attack1 only spawns when both flags allow it.
            // The clip plays either way.
            Attack1();

        }
        else if (CF2Input.GetKey(KeyCode.K))
        {
            anim.clip = castSpell;
            anim.Play();
            Attack2();
        }
        else
        {
            anim.clip = swimIdle;
            anim.Play();
        }
        // The turn checks sit outside the chain above, so turning works while moving or attacking.
        // With A and D both held, the two rotations cancel each other.
        if (CF2Input.GetKey(KeyCode.D) || CF2Input.GetAxis("Mouse X") > 0)
        {
            Quaternion deltaRotation = Quaternion.Euler(m_EulerAngleVelocity * Time.deltaTime);
            rb.rotation *= deltaRotation;
        }
        if (CF2Input.GetKey(KeyCode.A) || CF2Input.GetAxis("Mouse X") < 0)
        {
            Quaternion deltaRotation = Quaternion.Euler(-m_EulerAngleVelocity * Time.deltaTime);
            rb.rotation *= deltaRotation;
        }
        if (CF2Input.GetKey(KeyCode.LeftShift))
        {
           // Left Shift rises and Space sinks, each at 3 units per second along the local up axis.
           rb.position +=transform.up*Time.deltaTime*3;
        }
        if (CF2Input.GetKey(KeyCode.Space))
        {
            rb.position -=transform.up*Time.deltaTime*3;
        }
    }
}
