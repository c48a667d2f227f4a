/*
 * Runs the map scene: it exposes itself through a static manager, returns home on the Android back
 * key, and shows the level popup. Click blocking uses the fade object's CanvasGroup. showPopup
 * turns blocking on, and PreparUI.close turns it off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapSceneManager : MonoBehaviour
{
    public static MapSceneManager manager;

    public GameObject fade;
    public GameObject popup;

    void Awake()
    {
        manager = this;
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android
                    && Input.GetKey(KeyCode.Escape))
        {
            ButtonActionController.click.HomeScene();
        }
    }

    public void stopAcceptClick()
    {
        CanvasGroup group = fade.GetComponent<CanvasGroup>();
        // Blocking raycasts on the fade layer stops clicks from reaching the map behind it.
        group.blocksRaycasts = true;
    }

    public void acceptClick()
    {
        CanvasGroup group = fade.GetComponent<CanvasGroup>();
        group.blocksRaycasts = false;
    }

    public void showPopup(LevelInfo li)
    {
        Animation anim = popup.GetComponent<Animation>();
        PreparUI pui = popup.GetComponent<PreparUI>();
        // The popup keeps this level so its OK button can open it.
        pui.li = li;

        this.stopAcceptClick();

        anim.enabled = true;
        popup.SetActive(true);
    }

    public void onBtnGoHome()
    {
        ButtonActionController.click.HomeScene();
    }

    public void onBtnNext()
    {
        SoundPlayer.sound.click();
    }

    public void onBtnPrev()
    {
        SoundPlayer.sound.click();
    }
}
