/*
 * Runs one play session. It fades the scene in, keeps the score, wave and enemy HUD up to date,
 * drives the pause menu, and plays the defeat and victory sequences. Most screen changes are
 * coroutines that step hidePanel's alpha, so transitions run alongside the rest of the game. The
 * static gamePaused flag is raised at start, on victory, on defeat and while the menu is open. It
 * is cleared after the intro and whenever the menu closes. After the victory credits, a key press
 * checks the score against the saved high scores before leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{


    /// <summary>
    /// Static, so it is shared by every instance and other scripts can read it without a reference.
    /// </summary>
    public static bool gamePaused = false;
    [SerializeField] private Image hidePanel;
    [SerializeField] private Image credits;
    public GameObject explosion;
    public GameObject bigExplosion;
    public AudioSource explosionSound;
    [SerializeField] private AudioSource music;
    [SerializeField] private AudioSource victoryMusic;
    [SerializeField] private AudioSource selectSound;
    [SerializeField] private AudioSource openMenuSound;

    [SerializeField] private NewHighScorePanel newScorePanel;
    [SerializeField] private GameOverPanel gameOverPanel;
    [SerializeField] private GameObject menu;

    [SerializeField] private Score scoreUp;
    [SerializeField] private Text scoreHUD;
    public int score;

    [SerializeField] private Text enemyHUD;
    public int enemy;

    [SerializeField] private Text waveHUD;
    public int wave;


    [SerializeField] private GameObject[] playerIndicators;
    [SerializeField] private Button[] menuButtons;
    [SerializeField] private GameObject cursor;

    /// <summary>
    /// Index into menuButtons of the highlighted entry; ChangeMenu keeps it inside the array.
    /// </summary>
    private int selectedMenu = 0;
    /// <summary>
    /// Set after one stick move so that holding the stick moves the selection only once; it is
    /// cleared when the axis reads exactly zero.
    /// </summary>
    private bool gamePadUsed = false;

    /// <summary>
    /// Lets CheckForPoints run its body once, even though Update starts it on every frame a key is
    /// held over the credits.
    /// </summary>
    private bool pointsChecked = false;
    private void Start()
    {
        // Paused before the first frame so gamePaused stays true for the whole intro; StartGame
        // clears it at the end.
        GameManager.gamePaused = true;
        StartCoroutine(StartGame());

    }

    /// <summary>
    /// Resets the counters and fades the black panel from opaque to clear over 30 steps. It then
    /// waits half a second, hides both player indicators and unpauses. Each WaitForSeconds resumes
    /// no sooner than the next frame, so the fade lasts about 30 frames rather than 0.06 seconds.
    /// </summary>
    IEnumerator StartGame()
    {
        
        score = 0;
        enemy = 0;
        wave = 0;
        UpdateTexts();

        hidePanel.gameObject.SetActive(true);
        for (float i = 0; i < 30; i++)
        {
            hidePanel.GetComponent<Image>().color = new Color(0, 0, 0, 1 - (i / 30));
            yield return new WaitForSeconds(0.002f);
        }

        hidePanel.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        playerIndicators[0].SetActive(false);
        playerIndicators[1].SetActive(false);

        GameManager.gamePaused = false;

    }

    
    /// <summary>
    /// Clamps idx to the button range, so moving up from 0 stays at 0 and the sound still plays. It
    /// then restores the old button's text colour, highlights the new one and moves the cursor to
    /// the new button's height, keeping the cursor's x.
    /// </summary>
    void ChangeMenu(int idx)
    {
        selectSound.Play();
        if (idx < 0)
            idx = 0;
        if (idx >= menuButtons.Length)
            idx = menuButtons.Length - 1;

        menuButtons[selectedMenu].GetComponentInChildren<Text>().color = new Color(199f / 255, 196f / 255, 182f / 255);
        selectedMenu = idx;
        menuButtons[selectedMenu].GetComponentInChildren<Text>().color = new Color(131f / 255, 1, 230f / 255);
        cursor.transform.position = new Vector3(cursor.transform.position.x, menuButtons[selectedMenu].transform.position.y, 0);
        
    }

    private void Update()
    {
        if (menu.activeSelf)
        {
            if(Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                ChangeMenu(selectedMenu + 1);
            }
            else if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                ChangeMenu(selectedMenu - 1);
            }
            else if (Input.GetButtonDown("Action P1") || Input.GetButtonDown("Action P2"))
            {
                ActiveSelectedMenu();
            }

            // A stick pushed down reads negative and moves the selection down one entry, the same
            // as S.
            if(Input.GetAxis("Vertical P1") < 0 && !gamePadUsed)
            {
                ChangeMenu(selectedMenu+1);
                gamePadUsed = true;
            }
            else if (Input.GetAxis("Vertical P1") > 0 && !gamePadUsed)
            {
                ChangeMenu(selectedMenu - 1);
                gamePadUsed = true;
            }
            else if(Input.GetAxis("Vertical P1") == 0)
            {
                gamePadUsed = false;
            }
        }

        if (credits.gameObject.activeSelf && Input.anyKey)
        {
            StartCoroutine(CheckForPoints());
        }

        BackToMainMenu();

        if (Input.GetButtonDown("Start"))
        {
            OpenCloseMenu();
        }
    }

    void ActiveSelectedMenu()
    {
        // Cases must match the order of menuButtons: 0 resumes, 1 restarts and 2 quits; any other
        // index does nothing.
        switch (selectedMenu)
        {
            case 0:
                OpenCloseMenu();
                break;

            case 1:
                Retry();
                break;

            case 2:
                Quit();
                break;
        }
    }
    /// <summary>
    /// Acts only while the game-over panel is visible; a left click fades out to the Menu scene.
    /// </summary>
    private void BackToMainMenu()
    {
        if (gameOverPanel.gameObject.activeSelf == true)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                StartCoroutine(BackToMenuAnim());
            }
        }
    }
    /// <summary>
    /// Reverse of the intro fade: alpha rises from 0 to 29/30 over 30 steps, then the Menu scene is
    /// loaded.
    /// </summary>
    public IEnumerator BackToMenuAnim()
    {
        hidePanel.gameObject.SetActive(true);
        for (float i = 0; i < 30; i++)
        {
            hidePanel.GetComponent<Image>().color = new Color(0, 0, 0, i / 30);
            yield return new WaitForSeconds(0.002f);
        }
        SceneManager.LoadScene("Menu");
    }

    #region Victories

    public void Victory()
    {
        StartCoroutine(VictoryAnim());
    }

    /// <summary>
    /// Fades to black over 100 steps, turns on the credits behind the panel, then fades back in to
    /// reveal them; gamePaused is left true.
    /// </summary>
    IEnumerator VictoryAnim()
    {
        victoryMusic.Play();
        GameManager.gamePaused = true;

        hidePanel.gameObject.SetActive(true);
        for (float i = 0; i < 100; i++)
        {
            hidePanel.GetComponent<Image>().color = new Color(0, 0, 0, i / 100);
            yield return new WaitForSeconds(0.002f);
        }

        credits.gameObject.SetActive(true);
        for (float i = 0; i < 100; i++)
        {
            hidePanel.GetComponent<Image>().color = new Color(0, 0, 0, 1-(i / 100));
            yield return new WaitForSeconds(0.002f);
        }
        hidePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades out, then compares score with the saved list. For saved points [900, 500] and a score
    /// of 700, IsScoreBetter gives index 1, so the credits give way to the new-high-score panel at
    /// that slot. A score that beats nothing in a full list of five loads the Menu scene instead.
    /// </summary>
    IEnumerator CheckForPoints()
    {
        if(pointsChecked == false)
        {
            pointsChecked = true;

            hidePanel.gameObject.SetActive(true);
            for(float i = 0; i < 100; i++)
            {
                hidePanel.GetComponent<Image>().color = new Color(0, 0, 0, i / 100);
                yield return new WaitForSeconds(0.002f);
            }

            HighScores loadingScores = HighScores.Load();
            int index;
            if(loadingScores.IsScoreBetter(score, out index))
            {
                credits.gameObject.SetActive(false);
                newScorePanel.gameObject.SetActive(true);
                newScorePanel.Initialize(index, score, loadingScores);
            }
            else
            {
                SceneManager.LoadScene("Menu");
            }
            for (float i = 0; i < 100; i++)
            {
                hidePanel.GetComponent<Image>().color = new Color(0, 0, 0, 1-(i / 100));
                yield return new WaitForSeconds(0.002f);
            }
        }
        yield return null;
    }


    #endregion

    #region Loose animation

    public void GameOver()
    {
        GameManager.gamePaused = true;
        StartCoroutine(LooseAnimation());
    }

    /// <summary>
    /// Stops the music and shows the game-over panel. It then plays ten small explosions, each 0.25
    /// s, at random points with x from 4 to 10 and y from -3 to 3. A one-second big explosion at
    /// (7, 0) follows.
    /// </summary>
    IEnumerator LooseAnimation()
    {
        music.Stop();

        gameOverPanel.Activate();

        for(int i = 0; i < 10; i++)
        {
            // Yielding the nested coroutine makes each explosion finish before the next one
            // starts.
            yield return ExplosionAnimation(new Vector3(7 + Random.Range(-3f, 3f), Random.Range(-3f, 3f), 0));
        }
        yield return BigExplosionAnimation(new Vector3(7, 0, 0));
        yield return new WaitForSeconds(1);

    }

    #endregion


    #region Score

    /// <summary>
    /// Called for each defeated enemy. The explosion runs in parallel, a floating Score shows the
    /// enemy's value, and the value is added to the total while the remaining count drops by one.
    /// </summary>
    public void AddScore(Enemy e)
    {
        StartCoroutine(ExplosionAnimation(e.transform.position));
        Instantiate(scoreUp, e.transform.position, Quaternion.identity).Init(e.value);
        score += e.value;
        enemy--;
        UpdateTexts();
    }

    public IEnumerator ExplosionAnimation(Vector3 position)
    {
        explosionSound.Play();
        // The int overload of Random.Range excludes its maximum, so the z rotation is 0 to 359
        // degrees.
        GameObject e = Instantiate(explosion, position, Quaternion.Euler(new Vector3(0,0,Random.Range(0, 360))));
        yield return new WaitForSeconds(0.25f);
        Destroy(e);
    }
    public IEnumerator BigExplosionAnimation(Vector3 position)
    {
        explosionSound.Play();
        GameObject e = Instantiate(bigExplosion, position, Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 360))));
        yield return new WaitForSeconds(1);
        Destroy(e);
    }

    /// <summary>
    /// Zero-padded fixed widths: score 1234 shows as 00001234, wave 3 as 03 and enemy 7 as 007;
    /// longer numbers print in full.
    /// </summary>
    private void UpdateTexts()
    {
        scoreHUD.text = score.ToString("00000000");
        waveHUD.text = wave.ToString("00");
        enemyHUD.text = enemy.ToString("000");
    }
    /// <summary>
    /// Wave numbering starts at 1 on the first call; the new enemy count replaces the old one, and
    /// AddScore then counts it down.
    /// </summary>
    public void NextWave(int enemyCount)
    {
        wave++;
        enemy = enemyCount;
        UpdateTexts();
    }

    #endregion


    #region Menu

    /// <summary>
    /// Toggles the menu and sets scaled time to 0 while it is open, which also suspends
    /// WaitForSeconds in running coroutines; gamePaused follows the menu state.
    /// </summary>
    public void OpenCloseMenu()
    {
        openMenuSound.Play();
        menu.SetActive(!menu.activeSelf);
        Time.timeScale = menu.activeSelf ? 0 : 1;

        gamePaused = menu.activeSelf;
    }

    /// <summary>
    /// From the open menu, OpenCloseMenu closes it and restores Time.timeScale to 1, which would
    /// otherwise carry over into the reloaded scene.
    /// </summary>
    public void Retry()
    {
        OpenCloseMenu();
        SceneManager.LoadScene("Game");
    }
    /// <summary>
    /// The menu closes before the fade starts, because with timeScale at 0 the fade's
    /// WaitForSeconds would never elapse.
    /// </summary>
    public void Quit()
    {
        OpenCloseMenu();
        StartCoroutine(BackToMenuAnim());
    }

    #endregion
}
