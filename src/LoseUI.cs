/*
 * Runs the game-over screen. show() darkens the screen and, in endless mode, saves and displays
 * the high score. It greys out the ad-revive button if that revive was already used, then starts a
 * coroutine that darkens the countdown background before sliding the score dialog in. Reviving by
 * life or by ad closes the screen and then calls board.revive(). Retry and menu stop the Animator
 * and hand control to the game controller or map selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoseUI : MonoBehaviour
{
    const int TotalTime = 5;
    internal static string kDontRemind = "freeReviveRemind";

    public GameObject fade;
    public GameObject countdownView;
    public GameObject dialog;            //显示游戏得分的对话框
    public GameObject endlessPanel;
    public GameObject stagePanel;

    private Animator anim;
    public Text heighScoreText;
    public Text scoreText;
    public GameObject freeReviveTooltip;
    public MainUI mainUI;
    public GameObject btnReview;
    public GameObject btnReviewByAd;
    public GameObject btnMenu;
    public GameObject btnRetry;
    public GameObject btnReviewHelp;
    public Sprite grayBtn;
    public Sprite grayHeart;

    void Awake()
    {
        // Moves menu and retry into the slots of the two revive buttons and hides those buttons,
        // so the dialog shows only menu and retry.
        btnMenu.transform.position = btnReviewByAd.transform.position;
        btnRetry.transform.position = btnReview.transform.position;
        btnReview.SetActive(false);
        btnReviewByAd.SetActive(false);
        btnReviewHelp.SetActive(false);
        freeReviveTooltip.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // show() and the button handlers use anim, so they depend on Start having run first.
        anim = GetComponent<Animator>();
    }

    public void close()
    {
        fade.SetActive(false);
        countdownView.SetActive(false);
        anim.enabled = false;
        dialog.SetActive(false);
    }

    public void show(int score)
    {
        fade.SetActive(true);
        SoundPlayer.sound.lose();
        PlayerUtils pu = new PlayerUtils();
        int hightScore = 0;
        if (GlobalInfo.currentMode == GameMode.Endless)
        {
            hightScore = pu.saveEndlessHightScore(score);
            heighScoreText.text = hightScore.ToString();
            scoreText.text = score.ToString();
            endlessPanel.SetActive(true);
            stagePanel.SetActive(false);
        }
        else
        {
            endlessPanel.SetActive(false);
            stagePanel.SetActive(true);
        }

        // Disables the Button component and swaps in grey sprites. onBtnReviveByViewAD also checks
        // this flag and returns early.
        if (GameController.game.model.alreadyReviveByAD)
        {
            Button btn = btnReviewByAd.GetComponent<Button>();
            btn.enabled = false;
            Image img = btnReviewByAd.GetComponent<Image>();
            img.overrideSprite = grayBtn;
            Transform t = btnReviewByAd.transform.Find("heart");
            Image himg = t.GetComponent<Image>();
            himg.overrideSprite = grayHeart;
            himg.color = Color.white;
        }
        countdownView.SetActive(true);
        StartCoroutine(dieYoung());
    }


    /// <summary>
    /// Alpha starts at 0.16. The loop runs TotalTime - 1 = 4 times, adding 0.07 every 0.1 s, so
    /// after about 0.4 s alpha is 0.44 and the dialog appears.
    /// </summary>
    IEnumerator dieYoung()
    {
        int leftTime = TotalTime;

        Image bg = countdownView.GetComponent<Image>();
        Color newColor = bg.color;
        newColor.a = 0.16f;
        bg.color = newColor;

        while (leftTime > 1)
        {
            yield return new WaitForSeconds(0.1f);
            leftTime--;
            newColor = bg.color;
            newColor.a += 0.07f;
            bg.color = newColor;
        }
        dialog.SetActive(true);
        anim.enabled = true;
        // Normalized time 0 restarts the clip from its first frame even if it played on an earlier
        // loss.
        anim.Play("LoseUIMoveIn", 0, 0);
    }

    public void onBtnRevive()
    {
        SoundPlayer.sound.click();
        // With no lives left, the shop opens and the lose screen stays up.
        if (ProductManager.pm.LifeCount > 0)
        {
            close();
            ProductManager.pm.LifeCount--;
            GameController.game.board.revive();
        }
        else
        {
            mainUI.onBtnShop(true);
        }
    }


    public void onBtnReviveByViewAD()
    {
        SoundPlayer.sound.click();
        if (GameController.game.model.alreadyReviveByAD)
        {
            return;
        }
        if (!UnityAdsHelper.isSupported)
        {
            return;
        }
        if (!UnityAdsHelper.isInitialized)
        {
            return;
        }
        if (UnityAdsHelper.isShowing)
        {
            return;
        }
        // Returns early while ads are unsupported, uninitialized or already showing. A finished ad
        // triggers showAdFinish, and the two failure callbacks report through MessageCenter.
        UnityAdsHelper.ShowAd(null, showAdFinish, null, showAdFail, null, showAdFail);
    }

    public void onBtnIKnew()
    {
        SoundPlayer.sound.click();
        freeReviveTooltip.SetActive(false);
    }

    void showAdFinish()
    {
        close();
        // Setting this flag makes the next show() grey out the ad button and makes this handler
        // refuse another ad revive.
        GameController.game.model.alreadyReviveByAD = true;
        GameController.game.board.revive();
    }

    void showAdFail()
    {
        MessageCenter.mc.notify(MessageCenter.Evt_ErrAdShowFail);
    }

    public void onBtnRetry()
    {
        SoundPlayer.sound.click();
        anim.enabled = false;
        GameController.game.reStart();
    }

    public void onBtnMenu()
    {
        SoundPlayer.sound.click();
        anim.enabled = false;
        ButtonActionController.click.SelectMap(GlobalInfo.currentMode);
    }
}
