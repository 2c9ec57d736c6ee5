/*
 * Shows a "+"-prefixed number that fades by 0.1 alpha every 0.2 seconds and destroys itself once
 * transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadingNumberScript : MonoBehaviour {
  private Text text;
  private Color color;
  // Use this for initialization
  void Start () {
    text = GetComponent<Text>();
    color = text.color;
  }

  public void setString(string info){
    text = GetComponent<Text>();
    color = text.color;
    text.text = "+" + info;
    StartCoroutine(countDown());
  }

  /// <summary>
  /// From alpha 1 this takes about ten steps, roughly two seconds. Each step starts a fresh
  /// coroutine instead of looping.
  /// </summary>
  IEnumerator countDown(){
    color.a -= 0.1f;
    text.color = color;
    if (color.a <= 0){
      Destroy(gameObject);
    }
    yield return new WaitForSeconds(0.2f);
    StartCoroutine(countDown());
  }
}
