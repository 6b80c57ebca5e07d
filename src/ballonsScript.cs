/*
 * Loops one animation. Start shows goAnimation at a random spot; Update, once the animator leaves
 * the "test4" state, hides it and replays it elsewhere at 0.4 speed.
 */
using UnityEngine;

public class ballonsScript : MonoBehaviour
{
    public GameObject goAnimation;
    private Animator animator;

    // Use this for initialization
    void Start()
    {
        goAnimation.SetActive(true);
        animator = goAnimation.GetComponent<Animator>();
        callAnimation();
    }

    void callAnimation()
    {
        // The int overload of Random.Range gives whole-number positions from -4 to 3.
        goAnimation.transform.position = new Vector3(Random.Range(-4, 4), Random.Range(-4, 4), 0);
        goAnimation.SetActive(true);
        animator.speed = 0.4f;
    }

    // Update is called once per frame
    void Update()
    {
        if (goAnimation.activeSelf)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("test4"))
            {
                animator.speed = 0;
                goAnimation.SetActive(false);
                callAnimation();
            }

        }
    }
}
