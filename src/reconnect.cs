/*
 * Loads the scene with build index 0 on the first click only; IO makes later clicks do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class reconnect : MonoBehaviour, IPointerClickHandler
{
    bool IO = true;
    public void OnPointerClick(PointerEventData eventData)
    {
        if(IO){
            SceneManager.LoadScene(0);
            IO = false;
        }
    }
}
