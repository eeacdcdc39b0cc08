/*
 * Floating score label: on spawn it flies up and left at (-10, 10), shows the number given to
 * Init, and destroys itself after 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Score : MonoBehaviour
{
    void Start ()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(-10, 10);
        StartCoroutine(WaitToDestroy());
    }

    public void Init (int value) {
        GetComponent<TextMesh>().text = value.ToString();
    }

    IEnumerator WaitToDestroy () {
        yield return new WaitForSeconds(.2f);
        Destroy(gameObject);
    }
}
