/*
 * Handles one balloon. BallonScript calls initBallon once after instantiating it, then reset,
 * setColor and setIdx on each spawn. A click hides the sprite and collider and plays a particle
 * burst tinted and sized from the balloon; reset shows them again. FixedUpdate deactivates the
 * balloon when its pop object is active and the animator has left the "ballon_pop_2" state.
 */
using UnityEngine;

public class BallonSelfScript : MonoBehaviour
{
    public GameObject popAnimation;
    public ParticleSystem psExplosion;
    private Animator popAnimator;
    int ballonIdx;
    Vector3 vecDiff = new Vector3(0.5f, 0.5f, 0.5f);
    GameObject popAnim;
    SpriteRenderer sprBallon;
    SpriteRenderer sprExplosion;
    BoxCollider2D bc2;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Must run before reset and setColor; until then setColor ignores calls and FixedUpdate
    /// returns early.
    /// </summary>
    public void initBallon()
    {
        popAnim = Instantiate(popAnimation);
        popAnim.transform.SetParent(transform);
        popAnimator = popAnim.GetComponent<Animator>();
        sprBallon = GetComponent<SpriteRenderer>();
        bc2 = GetComponent<BoxCollider2D>();
        sprExplosion = popAnim.GetComponent<SpriteRenderer>();
    }

    void popBallon()
    {
        SoundManagerScript.instance.playSfxPop();
        // The burst is parented to the balloon and placed at local zero, so it appears at the
        // balloon's centre.
        ParticleSystem tmpPs = Instantiate(psExplosion, transform);
        tmpPs.gameObject.SetActive(true);
        tmpPs.transform.localPosition = Vector3.zero;
        var main = tmpPs.main;
        main.startColor = sprBallon.color;
        // Particle size is twice the balloon's x scale, so a balloon at scale 0.8 emits size 1.6.
        main.startSize = sprBallon.transform.localScale.x * 2;
        tmpPs.Play();
    }

    void FixedUpdate()
    {
        if (popAnim == null)
        {
            return;
        }
        if (popAnim.activeSelf)
        {
            if (!popAnimator.GetCurrentAnimatorStateInfo(0).IsName("ballon_pop_2"))
            {
                popAnimator.speed = 0;
                popAnim.SetActive(false);
                this.gameObject.SetActive(false);
            }

        }
    }
    public void setColor(Color c)
    {
        if (sprBallon == null)
        {
            return;
        }
        if (sprExplosion == null)
        {
            return;
        }
        sprBallon.color = c;
        sprExplosion.color = c;
        
    }

    void Update()
    {
    }
    public void setIdx(int idx)
    {
        ballonIdx = idx;
    }
    public int getIdx()
    {
        return ballonIdx;
    }

    void OnMouseDown()
    {
        tmpDestroy();
        popBallon();
    }

    void tmpDestroy()
    {
        sprBallon.enabled = false;
        // With the collider off, OnMouseDown no longer fires, so a popped balloon cannot be popped
        // again before reset.
        bc2.enabled = false;
    }

    public void reset()
    {
        sprBallon.enabled = true;
        bc2.enabled = true;
    }
}
