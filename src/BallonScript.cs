/*
 * Pools 25 balloon objects and drives them upward in a loop. Start parses the colour table,
 * instantiates each balloon under this object and initialises its BallonSelfScript. It then
 * deactivates this object, so Update only runs once the object is reactivated. Play scatters every
 * balloon below the view with random speed, scale and colour. Update moves them and respawns any
 * that pass maxGrid until Stop is called; after that they are hidden, and isPlaying turns false
 * once enough are inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallonScript : MonoBehaviour
{

    const int MAX_BALLONS = 25;
    /// <summary>
    /// The pool arrays are static, so every BallonScript instance shares them; index i in each
    /// array belongs to the same balloon.
    /// </summary>
    private static GameObject[] allBallons = new GameObject[MAX_BALLONS];
    private static Image[] allImages = new Image[MAX_BALLONS];
    private static float[] speed = new float[MAX_BALLONS];
    private static BallonSelfScript[] scripts = new BallonSelfScript[MAX_BALLONS];

    public Sprite sprBallon;

    public GameObject ballonPrefab;
    private GameObject _goTmp;
    private Image tmpImg;

    private int colorCount;
    Vector3 size1 = new Vector3(1.0f, 1.0f, 1.0f);
    Vector3 size2 = new Vector3(0.9f, 0.9f, 1.0f);
    Vector3 size3 = new Vector3(0.8f, 0.8f, 1.0f);
    Vector3 size4 = new Vector3(0.7f, 0.7f, 1.0f);
    Vector3 size5 = new Vector3(0.6f, 0.6f, 1.0f);

    Vector3 poppedVector = new Vector3(0, Screen.height, 0);

    private Color[] farby;
    float maxGrid = 6.5f;
    float speedFrom = 1.5f;
    float speedTo = 3.5f;
    float generatetPosY;

    string[] hexColors = new string[] { "#EB138EFF", "#D71F2BFF", "#FFC50AFF", "#73B806FF", "#6F2C8DFF", "#F0F0F0FF", "#0070B5FF", "#F05A21FF" };

    bool stop = false;
    public bool isPlaying = false;


    // Use this for initialization
    void Start()
    {


        farby = new Color[hexColors.Length];

        for (int i = 0; i < hexColors.Length; i++)
        {
            ColorUtility.TryParseHtmlString(hexColors[i], out farby[i]);
        }

        for (int i = 0; i < MAX_BALLONS; i++)
        {
            allBallons[i] = Instantiate(ballonPrefab);
            allBallons[i].transform.SetParent(transform);
            allImages[i] = allBallons[i].GetComponent<Image>();
            scripts[i] = allBallons[i].GetComponent<BallonSelfScript>();
            scripts[i].initBallon();
            scripts[i].setColor(farby[Random.Range(0, colorCount)]);

        }
        // From here on, Update and Play draw colours from indices 0 to colorCount - 1, so every
        // parsed colour can be chosen.
        colorCount = farby.Length;
        // Disabling the manager also hides its child balloons.
        gameObject.SetActive(false);
    }

    int iInactiveCounter = 0;

    int rand;

    // Update is called once per frame
    void Update()
    {
        iInactiveCounter = 0;

        for (int i = 0; i < MAX_BALLONS; i++)
        {
            // Inactive balloons, such as popped ones, still get moved, so they too eventually
            // cross maxGrid and are respawned.
            allBallons[i].transform.Translate(Vector3.up * Time.deltaTime * speed[i]);
            if (allBallons[i].transform.position.y > maxGrid)
            {
                if (!stop)
                {
                    generatetPosY = Random.Range(7f, 8.5f);
                    // Respawns between y -7 and -8.5 and between x -9 and 9. The z offset is 0.1
                    // per index, so balloon 4 sits 0.4 beyond this object's z and each balloon
                    // gets its own depth. About 14 units of travel at speed 1.5 to 3.5 takes
                    // roughly 4 to 10 seconds.
                    allBallons[i].transform.position = new Vector3(Random.Range(-9.0f, 9.0f), -generatetPosY, this.transform.position.z + (i * 0.1f));
                    speed[i] = Random.Range(speedFrom, speedTo);
                    scripts[i].reset();
                    scripts[i].setColor(farby[Random.Range(0, colorCount)]);
                    allBallons[i].SetActive(true);
                    allBallons[i].transform.localScale = getSizeVector();
                }
                else
                {
                    allBallons[i].SetActive(false);
                }

            }
            if (isPlaying && !allBallons[i].activeSelf)
            {
                iInactiveCounter++;
                // The counter restarts each frame, so isPlaying becomes false only when 24
                // balloons are found inactive in one pass; once it is false, counting stops.
                isPlaying = iInactiveCounter < 24;
            }
        }
    }

    /// <summary>
    /// Play must follow Start, since it uses the pooled objects and scripts created there; setIdx
    /// gives each balloon its pool index.
    /// </summary>
    public void Play()
    {
        stop = false;
        isPlaying = true;
        iInactiveCounter = 0;
        for (int i = 0; i < MAX_BALLONS; i++)
        {
            generatetPosY = Random.Range(7f, 8.5f);
            allBallons[i].transform.position = new Vector3(Random.Range(-9.0f, 9.0f), -generatetPosY, this.transform.position.z + (i * 0.1f));
            allBallons[i].transform.name = "Ballon_" + i;
            speed[i] = Random.Range(speedFrom, speedTo);
            scripts[i].reset();
            allBallons[i].SetActive(true);
            scripts[i].setIdx(i);
            allBallons[i].transform.localScale = getSizeVector();
            scripts[i].setColor(farby[Random.Range(0, colorCount)]);

        }
    }
    /// <summary>
    /// Only sets a flag; balloons keep rising and are hidden in Update as each one passes maxGrid.
    /// </summary>
    public void Stop()
    {
        stop = true;
    }

    /// <summary>
    /// Random.Range(0, 100) yields 0 to 99, giving 40% full size, 30% at 0.9, 15% at 0.8 and 15% at
    /// 0.7; for example, rand 72 returns size3.
    /// </summary>
    Vector3 getSizeVector()
    {
        rand = Random.Range(0, 100);
        if (rand < 40)
        {
            return size1;
        }
        if (rand < 70)
        {
            return size2;
        }
        if (rand < 85)
        {
            return size3;
        }
        return size4;
    }

}
