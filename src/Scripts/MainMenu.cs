/*
 * Drives the title screen: a timed intro, a press-any-key panel, a menu whose entries 0 to 2 start
 * the game, show high scores or quit, and a high-score view. Fades on the shared beforeGamePanel
 * overlay move the screen between these states. controlsLocked stays true while the intro,
 * game-start and high-score fades run, and Update picks its branch from whichever panel is active.
 * currentIndex is only changed through ChangeIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject pressButtonPanel;
    [SerializeField] private GameObject mainMenuPanel;
    [SerializeField] private GameObject highScorePanel;
    [SerializeField] private GameObject beforeGamePanel;
    [SerializeField] private AudioSource music;
    [SerializeField] private AudioSource validate;
    [SerializeField] private AudioSource select;

    [SerializeField] private Button[] menuButtons;
    [SerializeField] private GameObject cursor;
    [SerializeField] private GameObject pressStart;
    [SerializeField] private GridLayoutGroup highScoreGroup;
    [SerializeField] private Text[] scores;
    private int currentIndex = 0;
    private Color activeMenuColor = new Color(131f / 255, 1, 230f / 255);
    private Color unactiveMenuColor = new Color(199f / 255, 196f / 255, 182f / 255);

    /// <summary>
    /// Starts true so no input is read until the first fade-in finishes.
    /// </summary>
    private bool controlsLocked = true;
    private bool firstAnimation = true;
    /// <summary>
    /// Set when a key skips the intro, so the 20-second timer does not run EndIntro a second time.
    /// </summary>
    private bool interuptedIntro = false;
    /// <summary>
    /// Makes a held stick move the selection only one step; it is cleared only when the P1 vertical
    /// axis reads exactly 0.
    /// </summary>
    private bool gamePadUsed = false;

    void Start()
    {
        StartCoroutine(StartingScene());
    }

    IEnumerator StartingScene()
    {
        yield return new WaitForSeconds(0.5f);

        // Brightens the overlay from black to near white in 50 steps of 0.03 s, about 1.5 s; the
        // last step is 49/50, not full white.
        for (float i = 0; i < 50; i++)
        {
            beforeGamePanel.GetComponent<Image>().color = new Color(i / 50, i / 50, i / 50);
            yield return new WaitForSeconds(0.03f);
        }

        controlsLocked = false;

        yield return new WaitForSeconds(20f);

        if (!interuptedIntro)
            StartCoroutine(EndIntro());
    }

    IEnumerator EndIntro()
    {
        controlsLocked = true;

        // Waits of 0.001 s are shorter than a frame, so each of these 100-step fades advances at
        // most one step per frame.
        for (float i = 100; i > 0; i--)
        {
            beforeGamePanel.GetComponent<Image>().color = new Color(i / 100, i / 100, i / 100);
            yield return new WaitForSeconds(0.001f);
        }

        for (float i = 0; i < 100; i++)
        {
            beforeGamePanel.GetComponent<Image>().color = new Color(0, 0, 0, 1 - (i / 100));
            yield return new WaitForSeconds(0.001f);
        }

        ChangeIndex(0, false);
        pressStart.SetActive(true);
        beforeGamePanel.SetActive(false);

        controlsLocked = false;
    }

    void Update()
    {
        if (controlsLocked)
            return;

        // Branch order follows which panel is showing; the overlay is checked first, so a key
        // pressed during the intro only skips it.
        if (beforeGamePanel.activeSelf && Input.anyKeyDown)
        {
            interuptedIntro = true;
            StartCoroutine(EndIntro());
        }
        else if (highScorePanel.activeSelf && Input.anyKeyDown)
        {
            validate.Play();
            StartCoroutine(ShowHighScore(false));
        }
        else if (pressButtonPanel.activeSelf && Input.anyKeyDown)
        {
            validate.Play();
            pressButtonPanel.SetActive(false);
            mainMenuPanel.SetActive(true);
        }
        else if (mainMenuPanel.activeSelf)
        {
            // Keyboard keys act on every press, while the stick acts only when gamePadUsed is
            // clear; a key press also sets the flag, which the axis check below clears in the same
            // frame if the stick is centred.
            if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow) || (Input.GetAxis("Vertical P1") < 0 && !gamePadUsed))
            {
                ChangeIndex(currentIndex + 1);
                gamePadUsed = true;
            }

            else if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow) || (Input.GetAxis("Vertical P1") > 0 && !gamePadUsed))
            {
                ChangeIndex(currentIndex - 1);
                gamePadUsed = true;
            }

            else if (Input.GetButtonDown("Action P1") || Input.GetButtonDown("Action P2"))
            {
                ActiveSelectedMenu();
            }

            if (Input.GetAxis("Vertical P1") == 0)
            {
                gamePadUsed = false;
            }
        }
    }


    private void ActiveSelectedMenu()
    {
        validate.Play();
        switch (currentIndex)
        {
            case 0:
                Play();
                break;

            case 1:
                HighScore();
                break;

            case 2:
                Quit();
                break;
        }
    }

    public void ChangeIndex(int idx, bool playSound = true)
    {
        if(playSound)
            select.Play();

        // Clamps instead of wrapping: with three buttons, moving down from index 2 asks for 3 and
        // stays at 2, and moving up from 0 stays at 0.
        if (idx < 0)
            idx = 0;
        if (idx >= menuButtons.Length)
            idx = menuButtons.Length-1;

        // The old entry is greyed before currentIndex changes; doing these steps the other way
        // round would leave the old entry highlighted.
        menuButtons[currentIndex].GetComponentInChildren<Text>().color = unactiveMenuColor;
        currentIndex = idx;
        menuButtons[currentIndex].GetComponentInChildren<Text>().color = activeMenuColor;
        cursor.transform.position = new Vector3(cursor.transform.position.x, menuButtons[currentIndex].transform.position.y, 0);
    }

    public void Play()
    {
        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        controlsLocked = true;

        beforeGamePanel.SetActive(true);
        for (float i = 0; i < 100; i++)
        {
            // Music fades out as the overlay fades to black over 100 steps, then the Game scene
            // loads; controlsLocked is not released here.
            music.volume = 1 - (i / 100);
            beforeGamePanel.GetComponent<Image>().color = new Color(0, 0, 0, i / 100);
            yield return new WaitForSeconds(0.002f);
        }

        SceneManager.LoadScene("Game");
    }

    public void Quit()
    {
        StartCoroutine(QuitAnime());
    }

    IEnumerator QuitAnime()
    {
        beforeGamePanel.SetActive(true);
        for (float i = 0; i < 30; i++)
        {
            beforeGamePanel.GetComponent<Image>().color = new Color(0, 0, 0, i / 30);
            yield return new WaitForSeconds(0.002f);
        }

        Application.Quit();
    }

    public void HighScore()
    {
        StartCoroutine(ShowHighScore(true));
    }

    /// <summary>
    /// Serves both directions: show true swaps to the score list and false swaps back to the main
    /// menu, with the swap done while the overlay is near opaque.
    /// </summary>
    IEnumerator ShowHighScore(bool show)
    {
        controlsLocked = true;

        beforeGamePanel.SetActive(true);
        for (float i = 0; i < 30; i++)
        {
            beforeGamePanel.GetComponent<Image>().color = new Color(0, 0, 0, i / 30);
            yield return new WaitForSeconds(0.002f);
        }

        mainMenuPanel.SetActive(!show);
        highScorePanel.SetActive(show);
        UpdateHighScoreList();

        // Counts down to 0 inclusive so the overlay ends fully transparent before it is hidden.
        for (float i = 30; i >= 0; i--)
        {
            beforeGamePanel.GetComponent<Image>().color = new Color(0, 0, 0, i / 30);
            yield return new WaitForSeconds(0.002f);
        }

        beforeGamePanel.SetActive(false);
        controlsLocked = false;
    }

    public void UpdateHighScoreList()
    {
        HighScores hs = HighScores.Load();

        // Points print as eight zero-padded digits, so 1234 becomes 00001234; rows past the stored
        // count, up to five, get the placeholder line.
        for (int i = 0; i < hs.scores.Count; i++)
            scores[i].text = hs.scores[i].tag + " .... " + hs.scores[i].points.ToString("00000000");

        for (int i = hs.scores.Count; i < 5; i++)
            scores[i].text = "AAA .... 00000000";
    }
}
