using UnityEngine;

/// <summary>
/// Serves the flags that the buttons and scripts raise: play, pause, game over, reset, the
/// panels, quit, the powers' duration and the game's sounds.
/// </summary>
[System.Serializable]
public class controllerScript : MonoBehaviour
{
    [System.NonSerialized]
    public static bool play;
    [System.NonSerialized]
    public static bool pause;
    [System.NonSerialized]
    public static bool quit;
    [System.NonSerialized]
    public static bool scores;
    [System.NonSerialized]
    public static bool tutorials;
    [System.NonSerialized]
    public static bool reset;
    [System.NonSerialized]
    public static int resetcount;
    [System.NonSerialized]
    public static bool startLoaddingg;
    [System.NonSerialized]
    public static int loaddinggCount;
    [System.NonSerialized]
    public static bool repositionCoinsAndCar;
    [System.NonSerialized]
    public static bool destroyAllCars;
    [System.NonSerialized]
    public static bool gameOverDonnn;
    [System.NonSerialized]
    public static float gameOverTimee;
    [System.NonSerialized]
    public static int totalGasPoints = 8;
    [System.NonSerialized]
    public static bool fullMeter;
    [System.NonSerialized]
    public static bool powernos;
    [System.NonSerialized]
    public static bool powerfly;
    [System.NonSerialized]
    public static bool powerhide;
    [System.NonSerialized]
    public static bool powerdestroy;
    [System.NonSerialized]
    public static bool powerdestroyer;
    [System.NonSerialized]
    public static bool powerjump;
    [System.NonSerialized]
    static controllerScript current;

    public GameObject gameOverPanel;
    public GameObject scoresPanel;
    public GameObject tutorialsPanel;
    public GameObject NOSEffect;
    public GameObject FLYEffect;
    public GameObject InvisibleEffect;
    public GameObject DestroyEffect;
    public AudioClip coinSound;
    public AudioClip crashSound;
    public AudioClip nosSound;
    public AudioClip gameOverSound;
    public AudioClip levelCompleteSound;
    /// <summary>Seconds of running play that a power lasts.</summary>
    public float powerDuration = 5;
    float[] powerTimes = new float[4];

    public virtual void Start()
    {
        current = this;
        startLoaddingg = true;
    }

    public virtual void Update()
    {
        if (play && roadmove.loaddingDone)
        {
            play = false;
            Time.timeScale = 1;
            roadmove.start_wait = 2;
            gameOverPanel.SetActive(false);
        }
        // Pause is a phase of its own, 1, so that nothing that runs in 2 moves.
        if (pause && roadmove.start_wait == 2)
            roadmove.start_wait = 1;
        else if (!pause && roadmove.start_wait == 1)
            roadmove.start_wait = 2;
        if (roadmove.start_wait == 3 && !gameOverDonnn)
        {
            gameOverTimee += Time.deltaTime;
            if (gameOverTimee > 2)
            {
                gameOverPanel.SetActive(true);
                gameOverDonnn = true;
            }
        }
        // levelBar and positioning each count a frame they saw reset; timeshow saw it then too.
        if (reset && resetcount >= 2)
        {
            reset = false;
            resetcount = 0;
        }
        if (scores)
        {
            scores = false;
            scoresPanel.SetActive(true);
        }
        if (tutorials)
        {
            tutorials = false;
            tutorialsPanel.SetActive(true);
        }
        if (quit)
        {
            quit = false;
            Application.Quit();
        }
        if (powerjump)
        {
            powerjump = false;
            carLaneChange.jump = true;
        }
        powernos = PowerLasts(powernos, 0, NOSEffect);
        powerfly = PowerLasts(powerfly, 1, FLYEffect);
        powerhide = PowerLasts(powerhide, 2, InvisibleEffect);
        powerdestroy = PowerLasts(powerdestroy, 3, DestroyEffect);
        if (!powernos)
            fullMeter = false;
    }

    /// <summary>
    /// Counts a power's running time; once past powerDuration it ends, and an ended power's
    /// effect is hidden.
    /// </summary>
    public virtual bool PowerLasts(bool on, int index, GameObject effect)
    {
        if (on && roadmove.start_wait == 2)
        {
            powerTimes[index] += Time.deltaTime;
            on = powerTimes[index] <= powerDuration;
        }
        if (!on)
        {
            powerTimes[index] = 0;
            effect.SetActive(false);
        }
        return on;
    }

    /// <summary>
    /// Plays the clip the pair stands for: (5, 5) coin or pickup, (100, 100) crash, (0, 100) NOS,
    /// (2, 0) game over, (2, 10) level complete.
    /// </summary>
    public static void stateChnageSoundChange(float a, float b)
    {
        AudioClip clip = null;
        if (a == 5 && b == 5)
            clip = current.coinSound;
        else if (a == 100 && b == 100)
            clip = current.crashSound;
        else if (a == 0 && b == 100)
            clip = current.nosSound;
        else if (a == 2 && b == 0)
            clip = current.gameOverSound;
        else if (a == 2 && b == 10)
            clip = current.levelCompleteSound;
        if (clip != null)
            current.audio.PlayOneShot(clip);
    }
}
