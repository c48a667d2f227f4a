/*
 * Routes numeric event IDs to handlers chosen by ID range. IDs 1001–1999 show a help tip once per
 * player, 2001–2999 show notices, and 8001–8999 show localized purchase error messages. Everything
 * else goes to a handler that knows only the screen capture event. The handlers reach the UI
 * through GameController.game, which must be set when notify runs.
 */
using UnityEngine;
using System;

public class MessageCenter : MonoBehaviour {
	
	//游戏事件
	public const int Evt_PlayRule = 1001;
	public const int Evt_NewLockPiece = 1002;
	public const int Evt_NewDirPiece = 1003;
	public const int Evt_NewIronPiece = 1004;
	public const int Evt_NewIcePiece = 1005;
    public const int Evt_UseHammer = 1006;
    public const int Evt_UseBoom = 1007;
    public const int Evt_UseRevive = 1008;


    //通知
	public const int Evt_ErrAdShowFail = 2001;
	

	//IAP
	public const int Evt_InternetNotReachable = 8001;
	public const int Evt_IAPInitFail = 8002;
	public const int Evt_IAPPurchaseFailed = 8003;
	public const int Evt_IAPPurchaseValidFailed = 8004;
	public const int Evt_IAPNotInit = 8005;
	public const int Evt_IAPNoProduct = 8006;

    //功能事件

    public const int Evt_FunCaptureScreen = 9001;

    //功能事件编号
    public struct MessageID
    {
        // The board was cleared; nothing handles it yet.
        public const int clearBoard = 9002;
    }

    public static MessageCenter mc;

	public void notify(int eventID)
	{
		// The range bounds are exclusive, so IDs such as 1000, 2000 or 5000 fall through to
		// funOnNotify, which ignores them.
		if ((eventID > 1000) && (eventID < 2000))
			helpSystemOnNotify(eventID);
		else if ((eventID > 2000) && (eventID < 3000))
			msgOnNotify(eventID);

        else if ((eventID > 8000) && (eventID < 9000))
            IAP_onNotify(eventID);

        else
            funOnNotify(eventID);
	}

	void helpSystemOnNotify(int eventID)
	{

		// A flag per ID in PlayerPrefs limits each tip to one showing. The flag is set only after
		// a matching case, so an ID without a case, such as Evt_UseRevive, is checked on every
		// call and never marked.
		int hadRun = PlayerPrefs.GetInt("helpHadShow_" + eventID.ToString(), 0);
		if(hadRun > 0)
			return;
		switch(eventID)
		{
		case Evt_NewDirPiece:
			GameController.game.helpTipUi.showDirTip();
			break;
		case Evt_NewIcePiece:
			GameController.game.helpTipUi.showIceTip();
			break;
		case Evt_NewIronPiece:
			GameController.game.helpTipUi.showIronTip();
			break;
		case Evt_NewLockPiece:
			GameController.game.helpTipUi.showLockTip();
			break;
		case Evt_PlayRule:
			GameController.game.helpTipUi.showRule();
			break;
                case Evt_UseBoom:
                    GameController.game.helpTipUi.showBoomTip();
                    break;
                case Evt_UseHammer:
                    GameController.game.helpTipUi.showHammerTip();
                    break;
                default:
			return;
		}
		PlayerPrefs.SetInt("helpHadShow_" + eventID.ToString(), 1);
	}
	
	void msgOnNotify(int eventID)
	{
		switch(eventID)
		{
		case Evt_ErrAdShowFail:
			GameController.game.helpTipUi.showAdFailTip();
			break;
		default:
			return;
		}
	}

	void IAP_onNotify(int eventID)
	{
		MessageBox msg = GameController.game.msgbox;
		string text = null;
		
		// Evt_IAPPurchaseFailed has no case here and shows nothing.
		switch(eventID)
		{
		case Evt_InternetNotReachable:
			text = LocalizationManager.mgr.GetValue("iapInternetErr");
			msg.show(text);
			break;
		case Evt_IAPInitFail:
			text = LocalizationManager.mgr.GetValue("iapInitErr");
			msg.show(text);
			break;
		case Evt_IAPPurchaseValidFailed:
			text = LocalizationManager.mgr.GetValue("iapPurchaseValidateErr");
			msg.show(text);
			break;
		case Evt_IAPNotInit:
			text = LocalizationManager.mgr.GetValue("iapNoInitErr");
			msg.show(text);
			break;
		case Evt_IAPNoProduct:
			text = LocalizationManager.mgr.GetValue("iapNoProductErr");
			msg.show(text);
			break;
		default:
			return;
		}
	}

    void funOnNotify(int eventID)
    {
        switch (eventID)
        {
            case Evt_FunCaptureScreen:
                captureScreen();
                break;
            default:
                return;
        }
    }

    void captureScreen()
    {
        // The screenshot goes into the application's data folder under a timestamped name.
        string path = Application.dataPath + "/";
        // fileName 通过工程路径和当前时间构成  
        string fileName = string.Format("{0:yyyy-MM-dd HH-mm-ss}.png", DateTime.Now);
        Application.CaptureScreenshot( path + fileName);
        Debug.Log("Screen capture at " + path + fileName + ".");
    }

    void Awake()
    {
        // Here the newest instance wins: the earlier one's whole object is destroyed.
        if (!(mc == this) && mc != null)
        {
            Destroy(mc.gameObject);
        }
        mc = this;
    }

}
