/*
 * Animates the sprites in hbSprites. Start parks them above the top of the screen, Play drops each
 * to local y 0 with staggered LeanTween moves, and Stop fades them out with staggered coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HamburgerScript : MonoBehaviour
{
    public SpriteRenderer[] hbSprites;

    float runT = 0.25f;
    float delayT = 0.125f;

    public bool isPlaying;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < hbSprites.Length; i++)
        {
            // Screen.height + 300 pixels is converted to world space, placing each sprite beyond
            // the top edge.
            float posY = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height + 300, 0)).y;
            hbSprites[i].transform.localPosition = new Vector3(0, posY, 0);
        }
    }

    private IEnumerator Fade(int idx, float time, float delay)
    {
        float timeForFade = time;
        Color color = Color.white;

        yield return new WaitForSeconds(delay);
        while (timeForFade > 0f)
        {
            // Alpha is the remaining share of time: halfway through a 0.25 s fade it is 0.5.
            color.a = timeForFade / time;
            hbSprites[idx].color = color;
            timeForFade -= Time.deltaTime;
            yield return null;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Play()
    {
        for (int i = 0; i < hbSprites.Length; i++)
        {
            hbSprites[i].color = Color.white;
            // Sprite i starts after 1.5 + 0.125·i seconds and moves for 0.25 s, so sprite 2 starts
            // at 1.75 s.
            LeanTween.moveLocalY(hbSprites[i].gameObject, 0, runT).setDelay(i * delayT + 1.5f);
        }
        isPlaying = true;
    }

    public void Stop()
    {
        for (int i = 0; i < hbSprites.Length; i++)
        {
            StartCoroutine(Fade(i, runT, i * delayT));
        }
        isPlaying = false;
    }

}
