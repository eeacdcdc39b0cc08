/*
 * Lets a player enter a three-letter tag for a new high score by moving a cursor over a letter
 * grid and two buttons. cursorIndex 0 to 12 and 13 to 25 are the two letter rows, 26 clears the
 * current slot and steps back, and 27 confirms; currentEdit is the tag slot being filled. Each
 * frame Update applies input, moves the cursor and writes the letter under it into the current
 * slot as a preview. Confirming passes the tag, score and rank from Initialize to PlaceScore, then
 * returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewHighScorePanel : MonoBehaviour
{
    [SerializeField] private Text score;
    [SerializeField] private Text value;
    [SerializeField] private GameObject cursor;
    [SerializeField] private Text[] registerLetters;
    [SerializeField] private GameObject[] letters;

    private int scoreValue;
    private HighScores hs;
    private int rank;

    private int currentEdit = 0;
    private int cursorIndex = 0;
    private bool joyMoved = false;

    void Start()
    {
        
    }

    public void Initialize(int r, int s, HighScores _hs)
    {
        rank = r;
        hs = _hs;
        scoreValue = s;

        score.text = scoreValue.ToString("00000000");
    }

    void Update()
    {
        if(Input.GetButtonDown("Action P1") || Input.GetButtonDown("Action P2"))
        {
            // Choosing a letter commits it by moving to the next slot; after the third letter,
            // currentEdit stays at 2 and the cursor jumps to confirm.
            if(cursorIndex < 26)
            {
                currentEdit++;
                if(currentEdit == 3)
                {
                    currentEdit = 2;
                    cursorIndex = 27;
                }
            }
            else if (cursorIndex == 27)
            {
                string tag = registerLetters[0].text + registerLetters[1].text + registerLetters[2].text;
                hs.PlaceScore(tag, scoreValue, rank);
                GameObject.Find("Game Manager").GetComponent<GameManager>().StartCoroutine(GameObject.Find("Game Manager").GetComponent<GameManager>().BackToMenuAnim());
            }
            else
            {
                // On the first slot this does nothing; otherwise the slot is emptied and editing
                // moves back one.
                if(currentEdit > 0)
                {
                    registerLetters[currentEdit].text = "";
                    currentEdit--;
                }
            }
        }

        // && binds tighter than ||, so keys fire on every press while each stick needs joyMoved to
        // be clear.
        if ((Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || (Input.GetAxis("Horizontal P1") > 0) && !joyMoved || (Input.GetAxis("Horizontal P2") > 0) && !joyMoved))
        {
            joyMoved = true;
            cursorIndex++;
            // Right wraps within a row: 12 goes to 0, 25 to 13, and 27 back to 26.
            if (cursorIndex == 13)
                cursorIndex = 0;
            else if (cursorIndex == 26)
                cursorIndex = 13;
            else if (cursorIndex == 28)
                cursorIndex = 26;
        }

        if ((Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || (Input.GetAxis("Horizontal P1") < 0) && !joyMoved || (Input.GetAxis("Horizontal P2") < 0) && !joyMoved))
        {
            joyMoved = true;
            cursorIndex --;
            if (cursorIndex == -1)
                cursorIndex = 12;
            else if (cursorIndex == 12)
                cursorIndex = 25;
        }

        if ((Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) || (Input.GetAxis("Vertical P1") < 0) && !joyMoved || (Input.GetAxis("Vertical P2") < 0) && !joyMoved))
        {
            joyMoved = true;
            // Down moves the top row 13 places to the same column, columns 13 to 18 go to 26, 19
            // to 25 go to 27, and the buttons wrap to 0 and 12; from 20, down gives 27 and then
            // 12.
            if (cursorIndex < 13)
                cursorIndex += 13;
            else if (cursorIndex < 19)
                cursorIndex = 26;
            else if (cursorIndex < 26)
                cursorIndex = 27;
            else if (cursorIndex == 26)
                cursorIndex = 0;
            else if (cursorIndex == 27)
                cursorIndex = 12;
        }

        if ((Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || (Input.GetAxis("Vertical P1") > 0) && !joyMoved || (Input.GetAxis("Vertical P2") > 0) && !joyMoved))
        {
            joyMoved = true;
            if (cursorIndex == 26)
                cursorIndex = 13;
            else if (cursorIndex == 27)
                cursorIndex = 25;
            else if (cursorIndex > 12)
                cursorIndex -= 13;
            else if (cursorIndex < 6)
                cursorIndex = 26;
            else if (cursorIndex < 13)
                cursorIndex = 27;
        }

        cursor.transform.position = letters[cursorIndex].transform.position;

        // On a button the cursor widens and the slot keeps its last preview letter.
        if(cursorIndex < 26)
        {
            registerLetters[currentEdit].text = letters[cursorIndex].GetComponent<Text>().text;
            cursor.transform.localScale = new Vector3(1, 1, 1);
        }
        else
            cursor.transform.localScale = new Vector3(2, 1, 1);

        // joyMoved clears only when all four axes read exactly 0.
        if ((Input.GetAxis("Vertical P1") == 0 && Input.GetAxis("Vertical P2") == 0 && Input.GetAxis("Horizontal P1") == 0 && Input.GetAxis("Horizontal P2") == 0))
        {
            joyMoved = false;
        }

    }
}
