/*
 * Drives a three-button mode picker. Each child of this object holds the button image at child 0
 * and a marker at child 1. Start caches those and highlights the mode stored in GameDataManager,
 * which must already exist. mode3x2, mode4x3 and mode6x3 store 0, 1 or 2 there and redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonsScript : MonoBehaviour
{
    public Sprite star1;
    public Sprite star2;

    public Sprite buttonSprite1;
    public Sprite buttonSprite2;

    Image img1;
    Image img2;
    Image img3;
    Vector3 selectedSize = new Vector3(1.1f, 1.1f, 1.1f);

    GameObject[] buttons = new GameObject[3];
    float scale;
    // Use this for initialization
    void Start()
    {

        img1 = transform.GetChild(0).transform.GetChild(0).GetComponent<Image>();
        img2 = transform.GetChild(1).transform.GetChild(0).GetComponent<Image>();
        img3 = transform.GetChild(2).transform.GetChild(0).GetComponent<Image>();
        buttons[0] = transform.GetChild(0).transform.GetChild(0).gameObject;
        buttons[1] = transform.GetChild(1).transform.GetChild(0).gameObject;
        buttons[2] = transform.GetChild(2).transform.GetChild(0).gameObject;
        setButtonSprite(GameDataManager.instance.iSelectedMode);
    }


    /// <summary>
    /// Resets all three buttons to unit scale and buttonSprite2, hides every marker, then shows
    /// only the one at idx. idx must be 0 to 2, or GetChild throws; for mode 1 the second child's
    /// marker is shown.
    /// </summary>
    void setButtonSprite(int idx)
    {
        buttons[0].transform.localScale = Vector3.one;
        buttons[1].transform.localScale = Vector3.one;
        buttons[2].transform.localScale = Vector3.one;
        img1.sprite = buttonSprite2;
        img2.sprite = buttonSprite2;
        img3.sprite = buttonSprite2;
        transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
        transform.GetChild(idx).GetChild(1).gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns early when the mode is already selected, so repeated taps play no click and skip the
    /// redraw.
    /// </summary>
    public void mode3x2()
    {
        if (GameDataManager.instance.iSelectedMode == 0)
        {
            return;
        }
        SoundManagerScript.instance.playSfxClick();
        GameDataManager.instance.iSelectedMode = 0;
        setButtonSprite(GameDataManager.instance.iSelectedMode);
    }
    public void mode4x3()
    {
        if (GameDataManager.instance.iSelectedMode == 1)
        {
            return;
        }
        SoundManagerScript.instance.playSfxClick();
        GameDataManager.instance.iSelectedMode = 1;
        setButtonSprite(GameDataManager.instance.iSelectedMode);
    }
    public void mode6x3()
    {
        if (GameDataManager.instance.iSelectedMode == 2)
        {
            return;
        }
        SoundManagerScript.instance.playSfxClick();
        GameDataManager.instance.iSelectedMode = 2;
        setButtonSprite(GameDataManager.instance.iSelectedMode);
    }
}
