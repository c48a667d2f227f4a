/*
 * Level popup: OK opens the stored level, and close re-enables map clicks and hides the popup.
 */
using UnityEngine;

public class PreparUI : MonoBehaviour
{
    public LevelInfo li;
    public void btnOKClick()
    {
        ButtonActionController.click.StageScene(li);
    }

    public void close()
    {
        MapSceneManager.manager.acceptClick();
        gameObject.SetActive(false);
    }

}
