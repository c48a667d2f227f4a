/*
 * Shows one level cell from its LevelInfo and, when the cell's button is used, asks
 * ButtonActionController to open that level. setMapInfo must run after li and isCurrent are set,
 * and it reads the gray and current sprites from the static LevelListLoader.loader.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapItem : MonoBehaviour
{
    public Image img;
    public Image lockImg;
    public Image passImg;
    public Image currentImg;
    public Image star1;
    public Image star2;
    public Image star3;

    public Text levelID;
    public LevelInfo li;
    public bool isCurrent = false;

    public void go() {

        ButtonActionController.click.StageScene(li);
        
    }

    public void setMapInfo()
    {
        var btn = gameObject.GetComponent<Button>();
        // Locked levels get a disabled button, so clicking cannot reach go for them.
        btn.enabled = !this.li.Locked;

        if (li.Locked)
        {
            // sprites
            img.overrideSprite = LevelListLoader.loader.grayLevelItem;

            // text
            levelID.text = string.Empty;
            levelID.enabled = false;

            // stars
            star1.sprite = null;
            star1.enabled = false;
            star2.sprite = null;
            star2.enabled = false;
            star3.sprite = null;
            star3.enabled = false;

            // locked img
            lockImg.enabled = true;

            // pass img
            passImg.enabled = false;
            return;
        }

        // The current-level sprite goes through overrideSprite, leaving img.sprite as it is.
        if (isCurrent)
        {
            // sprites
            img.overrideSprite = LevelListLoader.loader.currentLevelItem;
            currentImg.enabled = true;
        }

        // locked img
        lockImg.enabled = false;

        levelID.text = li.Name;
        levelID.enabled = true;

        // Any star count above zero shows the passed mark.
        if (li.Stars > 0)
        {
            passImg.enabled = true;
            return;
        }
    }
}
