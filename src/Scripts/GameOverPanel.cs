/*
 * Fades in the game-over screen after 0.2 s. Over 30 steps the text rises to nearly full opacity,
 * while the dark red background stops near 0.73 alpha because its divisor is 40.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
    [SerializeField] private Text text;

    public void Activate()
    {
        GetComponent<Image>().color = new Color(0.4f, 0, 0, 0);
        text.color = new Color(1,1,1,0);
        gameObject.SetActive(true);

        StartCoroutine(Activation());
    }

    IEnumerator Activation()
    {
        yield return new WaitForSeconds(0.2f);

        for(float i = 0; i < 30; i++)
        {
            text.color = new Color(1, 1, 1, i/30);
            GetComponent<Image>().color = new Color(0.4f, 0, 0, i/40);

            yield return new WaitForSeconds(0.002f);
        }
    }
}
