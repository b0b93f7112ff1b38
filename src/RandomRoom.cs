/*
 * Forwards a click on this UI element to RandomRoom on the Play component of GameObject/peoplo,
 * found in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
public class RandomRoom : MonoBehaviour, IPointerClickHandler
{
    Play PLAY;
    public void OnPointerClick(PointerEventData eventData)
    {
        PLAY.RandomRoom();
    }
    void Start()
    {
        PLAY = GameObject.Find("GameObject/peoplo").GetComponent<Play>();
    }
}
