/*
 * Shows each sprite in screens on the screen Image in list order, holding each for four seconds,
 * then leaves the last one showing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
public class SlideShow : MonoBehaviour
{
    [SerializeField]
    public List<Sprite> screens;
    [SerializeField]
    public Image screen;
    int screenIndex = 0;	
    
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(Display(screenIndex, 4));
	    
	}
	
	// Update is called once per frame
	void Update ()
    {

	
	}
    IEnumerator Display(int index , float time)
    {
        // index is passed by value, so screenIndex stays 0; an empty list shows nothing.
        while (index < screens.Count)
        {
            screen.sprite = screens[index++];
            yield return new WaitForSeconds(time);
        }
    }
}
