/*
 * Runs the game's fixed sequence of enemy waves as one chain of coroutines. Start begins Wave01,
 * and each wave method spawns Enemy prefabs at set positions, waits until the GameManager's enemy
 * field reads zero, then yields into the next wave. Every wave first runs WaveStart, which plays a
 * sound, fades a "WAVE NN" label in and out, and passes that wave's spawn total to
 * GameManager.NextWave. The chain ends in Wave10, which swaps the music for boss music, spawns a
 * single enemy05 and calls GameManager.Victory once it is cleared.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WavesManager : MonoBehaviour
{
    [SerializeField] AudioSource startSound;
    [SerializeField] AudioSource nextSound;
    [SerializeField] AudioSource music;
    [SerializeField] AudioSource bossMusic;
    [SerializeField] AudioSource bossSound;
    [SerializeField] Text waveIndicator;
    [SerializeField] Enemy enemy01;
    [SerializeField] Enemy enemy02;
    [SerializeField] Enemy enemy03;
    [SerializeField] Enemy enemy04;
    [SerializeField] Enemy enemy05;
   

    /// <summary>
    /// Found by name in Start before the first coroutine begins, since WaveStart and every wave's
    /// WaitUntil read it.
    /// </summary>
    GameManager gameManager;
    
    // Enemies X spawn position
    float startX = -11;

    /// <summary>
    /// Counts WaveStart calls, not wave methods, and sets both the sound choice and the label
    /// number, so Wave10 reached straight from Wave07 is shown as WAVE 08.
    /// </summary>
    int waveCount = 0;

    private void Start()
    {
        music.Play();
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        StartCoroutine(Wave01());
    }

    IEnumerator WaveStart(int enemyCount)
    {
        waveCount++;
        if (waveCount == 1) startSound.Play(); else nextSound.Play();
        // Format "00" pads to two digits, so 3 gives "WAVE 03".
        waveIndicator.text = "WAVE " + waveCount.ToString("00");

        // Hide/unhide WAVE XX
        yield return new WaitForSeconds(1);
        // Fades the label in: alpha goes 0.1, 0.2 ... 1.0 in ten 0.1-second steps, keeping the
        // current RGB.
        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.1f);
            waveIndicator.color = new Color(waveIndicator.color.r, waveIndicator.color.g, waveIndicator.color.b, i * 0.1f);
        }
        yield return new WaitForSeconds(1);

        // The count passed here equals what the caller spawns right after, e.g. Wave01 passes 6
        // for its three enemy01 and three enemy02.
        gameManager.NextWave(enemyCount);

        // The fade-out runs before WaveStart returns, so spawning begins only once alpha has
        // stepped 0.8, 0.6 ... down to about 0 over half a second.
        for (int i = 1; i <= 5; i++)
        {
            yield return new WaitForSeconds(0.1f);
            waveIndicator.color = new Color(waveIndicator.color.r, waveIndicator.color.g, waveIndicator.color.b, 1 - (i * 0.2f));
        }
    }

    /// <summary>
    /// Spawns a prefab with no rotation. The inner call has three arguments, so it resolves to
    /// Unity's Object.Instantiate rather than to this method, and the Vector2 becomes a Vector3
    /// with z of 0.
    /// </summary>
    private Enemy Instantiate(Enemy prefab, Vector2 position)
    {
        return Instantiate(prefab, position, Quaternion.identity);
    }

    IEnumerator Wave01()
    {
        yield return new WaitForSeconds(3);

        yield return WaveStart(6);

        Instantiate(enemy01, new Vector2(startX,0));
        Instantiate(enemy01, new Vector2(startX - 0.5f, 2));
        Instantiate(enemy01, new Vector2(startX - 0.5f, -2));

        yield return new WaitForSeconds(4);

        Instantiate(enemy02, new Vector2(startX, 0));
        Instantiate(enemy02, new Vector2(startX, -1));
        Instantiate(enemy02, new Vector2(startX, 1));

        // Each wave ends this way and then yields into the next one, so the whole run stays inside
        // the single coroutine started in Start.
        yield return new WaitUntil(() => gameManager.enemy == 0);

        yield return Wave02();
    }  

    IEnumerator Wave02()
    {
        yield return WaveStart(13);
        
        Instantiate(enemy01, new Vector2(startX, 0));
        Instantiate(enemy01, new Vector2(startX, -2));
        Instantiate(enemy01, new Vector2(startX, 2));

        Instantiate(enemy02, new Vector2(startX - 1, -1));
        Instantiate(enemy02, new Vector2(startX - 1, 1));

        yield return new WaitForSeconds(3);

        // A diagonal line of eight: i = 0 puts one at (startX, 2) and i = 7 puts one at (startX -
        // 7, -5); with the five above, that makes the 13 announced.
        for (int i = 0; i < 8; i++)
            Instantiate(enemy01, new Vector2(startX - i, 2 - i));    
           
        yield return new WaitUntil(() => gameManager.enemy == 0);

        yield return Wave03();
    }

    IEnumerator Wave03()
    {
        yield return WaveStart(8);

        Instantiate(enemy03, new Vector2(startX, -2));
        Instantiate(enemy03, new Vector2(startX, -3.5f));

        yield return new WaitForSeconds(6);

        Instantiate(enemy03, new Vector2(startX, 3));
        Instantiate(enemy03, new Vector2(startX, 1.5f));
        Instantiate(enemy03, new Vector2(startX, 0));

        Instantiate(enemy01, new Vector2(startX - 1, 3));
        Instantiate(enemy01, new Vector2(startX - 1, 1.5f));        
        Instantiate(enemy01, new Vector2(startX - 1, 0));

        yield return new WaitUntil(() => gameManager.enemy == 0);

        yield return Wave04();
    }

    IEnumerator Wave04()
    {
        yield return WaveStart(19);

        Instantiate(enemy03, new Vector2(startX, 3));
        Instantiate(enemy03, new Vector2(startX, 1.5f));
        Instantiate(enemy03, new Vector2(startX, 0));

        Instantiate(enemy02, new Vector2(startX - 1, 3));
        Instantiate(enemy02, new Vector2(startX - 1, 1.5f));
        Instantiate(enemy02, new Vector2(startX - 1, 0));

        yield return new WaitForSeconds(5);

        Instantiate(enemy03, new Vector2(startX, 0));
        Instantiate(enemy03, new Vector2(startX, -1.5f));
        Instantiate(enemy03, new Vector2(startX, -3));

        Instantiate(enemy01, new Vector2(startX - 1, 0));
        Instantiate(enemy01, new Vector2(startX - 1, -1.5f));
        Instantiate(enemy01, new Vector2(startX - 1, -3));

        yield return new WaitForSeconds(5);

        Instantiate(enemy03, new Vector2(startX, -2.5f));
        Instantiate(enemy03, new Vector2(startX, 2.5f));
        Instantiate(enemy03, new Vector2(startX, 0));

        Instantiate(enemy02, new Vector2(startX - 1, -1.25f));
        Instantiate(enemy02, new Vector2(startX - 1, 1.25f));
        Instantiate(enemy02, new Vector2(startX - 1, -2.75f));
        Instantiate(enemy02, new Vector2(startX - 1, 2.75f));

        yield return new WaitUntil(() => gameManager.enemy == 0);

        yield return Wave05();
    }

    IEnumerator Wave05()
    {
        yield return WaveStart(13);

        Instantiate(enemy04, new Vector2(startX, 0));

        yield return new WaitForSeconds(2);

        Instantiate(enemy04, new Vector2(startX, 2));

        yield return new WaitForSeconds(2);

        Instantiate(enemy04, new Vector2(startX, -2));

        yield return new WaitForSeconds(1);

        // Ten enemy04 spawn at the same point, 0.2 seconds apart; with the three above, that makes
        // the 13 announced.
        for (int i = 0; i < 10; i++)
        {
            Instantiate(enemy04, new Vector2(startX, 1));
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitUntil(() => gameManager.enemy == 0);

        yield return Wave06();
    }

    IEnumerator Wave06()
    {
        yield return WaveStart(27);
        // i takes nine values, -5, -3.8 ... 4.6, and each row spawns three enemies, giving the 27
        // announced.
        for (float i = -5; i <= 5; i += 1.2f)
        {
            Instantiate(enemy03, new Vector2(startX, i));
            Instantiate(enemy01, new Vector2(startX - 1, i));
            Instantiate(enemy01, new Vector2(startX - 2, i));
        }

        yield return new WaitUntil(() => gameManager.enemy == 0);

        yield return Wave07();
    }

    IEnumerator Wave07()
    {
        yield return WaveStart(25);
        // Five rows (y from -2 to 2) of five columns give 25. The top row is all enemy03; the
        // other rows put enemy02 in even columns and enemy01 in odd ones.
        for (float i = -2; i <= 2; i++)
        {
            for (float j = 0; j < 5; j++)
            {
                if (i == 2)
                    Instantiate(enemy03, new Vector2(startX - j, i));
                else if (j % 2 == 0)
                    Instantiate(enemy02, new Vector2(startX - j, i));
                else
                    Instantiate(enemy01, new Vector2(startX - j, i));

            }            
        }

        yield return new WaitUntil(() => gameManager.enemy == 0);

        yield return Wave10();
    }

    IEnumerator Wave08()
    {
        yield return WaveStart(0);

        yield return new WaitUntil(() => gameManager.enemy == 0);

        yield return Wave09();
    }

    IEnumerator Wave09()
    {
        yield return WaveStart(0);

        yield return new WaitUntil(() => gameManager.enemy == 0);

        yield return Wave10();
    }

    IEnumerator Wave10()
    {
        // Fades the wave music out: volume drops by 0.05 every 0.1 seconds from 1, taking about
        // two seconds before the boss music starts.
        float countDown = 1;
        while (countDown >= 0)
        {
            yield return new WaitForSeconds(0.1f);
            music.volume = countDown;
            countDown -= 0.05f;
        }

        music.Stop();
        bossMusic.Play();
        bossSound.Play();

        yield return WaveStart(1);
        
        Instantiate(enemy05, new Vector2(startX, 0));

        // Wait until boss has been defeated
        yield return new WaitUntil(() => gameManager.enemy == 0);

        // Called as soon as the boss wave clears; after it, the boss sound stops and the boss
        // music fades the same way.
        gameManager.Victory();

        bossSound.Stop();

        countDown = 1;
        while(countDown >= 0)
        {
            yield return new WaitForSeconds(0.1f);
            bossMusic.volume = countDown;
            countDown -= 0.05f;
        }
    }

    // ENDLESS MODE, NOT USED
    IEnumerator WaveXX()
    {
        // Each cycle announces a wave with a count of 0 and spawns nothing, then yields into a new
        // WaveXX once the enemy field is zero.
        yield return WaveStart(0);

        yield return new WaitUntil(() => gameManager.enemy == 0);

        yield return WaveXX();
    }
}
