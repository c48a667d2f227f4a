// The host's part of the scenes: Unity would load them from scene files; here each is built in code
// from the game's own classes, with every field that the scripts read wired, and blank named
// placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>What Unity's layout groups do for the UI: the children stand in rows of a number of columns.</summary>
public class GridLayout : MonoBehaviour
{
	/// <summary>
	/// Must be positive, because Update takes both the remainder and the quotient of the child
	/// index by it.
	/// </summary>
	public int columns;
	/// <summary>
	/// cell is the step from one column to the next (x) and from one row to the next (y); first is
	/// the local position of child 0.
	/// </summary>
	public Vector2 cell, first;

	/// <summary>
	/// Children are placed again every frame, so a child added at any time joins the grid with no
	/// extra call. Example with columns 4, cell (1.4, 1.6) and first (-2.1, 2.4): child 5 has
	/// column 1 and row 1, so it lands at (-0.7, 0.8). Rows run downward because the row offset is
	/// subtracted.
	/// </summary>
	void Update()
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).localPosition = new Vector3(first.x + i % columns * cell.x, first.y - i / columns * cell.y, 0);
	}
}

/// <summary>What the lose panel's move-in clip animates besides its motion: it brings in the revive buttons.</summary>
public class MoveInClip : MonoBehaviour
{
	/// <summary>
	/// The objects switched on when the move-in clip fires; Play fills this with the two revive
	/// buttons.
	/// </summary>
	public GameObject[] shown;

	/// <summary>
	/// This name is passed as a string to the Animator's AddEvent in Play, so renaming it breaks
	/// the link.
	/// </summary>
	void onMoveIn()
	{
		foreach (var go in shown) go.SetActive(true);
	}
}

/// <summary>
/// Register puts one builder per scene name into EngineHost.scenes; each builder creates its
/// scene's objects and wires their fields.
/// </summary>
public static class Scenes
{
	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	/// <summary>
	/// Program.Start calls this before EngineHost.Start opens the loading scene.
	/// </summary>
	public static void Register()
	{
		// The loading scene holds only the LoadWaiting object. Its Start moves on to home, or to
		// the scene asked for through LoadScene.
		EngineHost.scenes[SceneName.loading] = () => Obj("loading").AddComponent<LoadWaiting>();
		EngineHost.scenes[SceneName.home] = Home;
		EngineHost.scenes[SceneName.map] = Map;
		EngineHost.scenes[SceneName.play] = Play;
	}

	// ---- building blocks ----

	static Sprite Sp(string name)
	{
		// A sprite is created on the first request for its name. Later requests return the same
		// instance, so loader.star and the three MapItem stars are one object.
		if (!sprites.ContainsKey(name)) sprites[name] = new Sprite(name);
		return sprites[name];
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		// Every object gets a RectTransform, so UI and world objects are built the same way and
		// Map can cast transform to RectTransform.
		var go = new GameObject(name, typeof(RectTransform));
		// worldPositionStays false keeps the coordinates local, so x and y below are offsets from
		// the parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		// Activation is set last. An inactive parent, such as a prefabs root, hides all of its
		// children from Program.Named and Program.Show, because both keep only objects that are
		// activeInHierarchy.
		go.SetActive(active);
		return go;
	}

	static SpriteRenderer Spr(string name, GameObject parent, string sprite, float x = 0, float y = 0)
	{
		var r = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
		r.sprite = Sp(sprite);
		return r;
	}

	static Image Img(string name, GameObject parent, string sprite, float x = 0, float y = 0, bool active = true)
	{
		var i = Obj(name, parent, x, y, active).AddComponent<Image>();
		// A null name leaves the image without a sprite, and Program.Show lists an Image only when
		// it has a sprite.
		i.sprite = sprite == null ? null : Sp(sprite);
		return i;
	}

	static Text Txt(string name, GameObject parent, float x = 0, float y = 0, string text = "")
	{
		var t = Obj(name, parent, x, y).AddComponent<Text>();
		// An empty text is still printed by Show, as "" while the Text is enabled.
		t.text = text;
		return t;
	}

	static Button Btn(string name, GameObject parent, UnityAction call, float x = 0, float y = 0)
	{
		// The button's image uses a sprite named after the button, so a button named retry shows
		// as [retry] in Show's output.
		var b = Img(name, parent, name, x, y).gameObject.AddComponent<Button>();
		// With a null call the button gets no listener here; the host's click command then invokes
		// an empty onClick.
		if (call != null) b.onClick.AddListener(call);
		return b;
	}

	static void Layout(GameObject go, int columns, float x, float y, float firstX = 0, float firstY = 0)
	{
		var l = go.AddComponent<GridLayout>();
		l.columns = columns;
		l.cell = new Vector2(x, y);
		l.first = new Vector2(firstX, firstY);
	}

	/// <summary>
	/// Each call makes a new clip; unlike Sp, clips are not cached.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip(name); }

	/// <summary>
	/// Program.Show measures the visible half-extents from this camera's viewport corner, so
	/// objects beyond them are left out of its listing.
	/// </summary>
	static Camera MainCamera(float size)
	{
		var cam = Obj("Main Camera").AddComponent<Camera>();
		cam.orthographicSize = size;
		cam.transform.localPosition = new Vector3(0, 0, -10);
		return cam;
	}

	// ---- homeScene ----

	static void Home()
	{
		MainCamera(7);
		Obj("ButtonActionController").AddComponent<ButtonActionController>();

		var sound = Obj("SoundPlayer");
		sound.AddComponent<AudioSource>();
		var sp = sound.AddComponent<SoundPlayer>();
		sp.clickClip = Clip("click");
		sp.beganDragClip = Clip("beganDrag");
		sp.canNotPutClip = new[] { Clip("canNotPut1"), Clip("canNotPut2") };
		sp.putClip = new[] { Clip("put1"), Clip("put2") };
		sp.dispelClip = Clip("dispel");
		sp.winClip = Clip("win");
		sp.loseClip = Clip("lose");
		sp.buySuccessClip = Clip("buySuccess");
		sp.boomExplosionClip = Clip("boomExplosion");
		sp.hammerHitClip = Clip("hammerHit");
		sp.reviveClip = Clip("revive");
		sp.propFailClip = Clip("propFail");

		var music = Obj("BackGroundMusic");
		// The AudioSource is added before BackGroundMusic because its Awake fetches the source
		// with GetComponent. Awake keeps the first instance across scene loads with
		// DontDestroyOnLoad, and a copy built by a later Home is destroyed.
		music.AddComponent<AudioSource>().clip = Clip("bgm");
		music.AddComponent<BackGroundMusic>();

		Spr("background", null, "homeBackground").gameObject.AddComponent<MultiResolution>();
		var cloud = Spr("cloud", null, "cloud", 0, 4).gameObject.AddComponent<YunMove>();
		cloud.xSpeed = -0.01f;
		cloud.hideTime = 3;

		var ui = Obj("homeUI");
		var smb = ui.AddComponent<SoundMusicButtonCtroller>();
		// The method group binds the listener to this smb instance; the image and sprite fields
		// are filled on the lines after.
		smb.MusicBtnImg = Btn("music", ui, smb.onBtnMusic, -1, -5).GetComponent<Image>();
		smb.SoundBtnImg = Btn("sound", ui, smb.onBtnSound, 1, -5).GetComponent<Image>();
		smb.musicOnPic = Sp("musicOn");
		smb.musicOffPic = Sp("musicOff");
		smb.soundOnPic = Sp("soundOn");
		smb.soundOffPic = Sp("soundOff");
		// The lambda reads ButtonActionController.click when the button is pressed, not while the
		// scene is built.
		Btn("endless", ui, () => ButtonActionController.click.EndlessScene(), 0, 0);
		Btn("stage", ui, () => ButtonActionController.click.MapScene(), 0, -2);
	}

	// ---- mapScene ----

	static void Map()
	{
		MainCamera(7);
		// Templates sit under this inactive root, so they stay hidden and the host's click and
		// show commands skip them.
		var prefabs = Obj("prefabs", null, 0, 0, false);
		var ui = Obj("mapUI");

		var scroll = Obj("scrollView", ui);
		var view = (RectTransform)scroll.transform;
		// View and content are both 6 wide. The content layout below sets pages 6 apart, one view
		// width each: with 4 columns, page i goes to x = 6 * (i % 4), so the second page is at x
		// 6.
		view.sizeDelta = new Vector2(6, 8);
		var content = (RectTransform)Obj("content", scroll).transform;
		content.sizeDelta = new Vector2(6, 8);
		var sr = scroll.AddComponent<ScrollRect>();
		sr.content = content;
		// The helper is given the same ScrollRect; the host's swipe command finds this ScrollRect
		// by the object name scrollView.
		var srh = scroll.AddComponent<ScrollRectHelper>();
		srh.sRect = sr;

		var loader = Obj("LevelListLoader", ui).AddComponent<LevelListLoader>();
		loader.scrollView = view;
		loader.contentView = content;
		loader.pageButtonRoot = Obj("pageButtons", ui, 0, -5);
		// Four columns 0.8 apart from x -1.2 put the first four page buttons at -1.2, -0.4, 0.4
		// and 1.2. The row step is 0.
		Layout(loader.pageButtonRoot, 4, 0.8f, 0, -1.2f);
		loader.PagePrefab = Obj("page", prefabs);
		// Each page sets its level items four across, 1.4 apart from x -2.1, with rows 1.6 apart
		// going down from y 2.4; the first row spans -2.1 to 2.1.
		Layout(loader.PagePrefab, 4, 1.4f, 1.6f, -2.1f, 2.4f);
		Layout(content.gameObject, 4, 6, 0);
		var pageButton = Btn("pageButton", prefabs, null);
		// The listener is bound to the PageButton component added to this template object.
		pageButton.onClick.AddListener(pageButton.gameObject.AddComponent<PageButton>().showPage);
		loader.pageButtonPrefab = pageButton.gameObject;

		var item = Img("levelItem", prefabs, "levelItem");
		var mi = item.gameObject.AddComponent<MapItem>();
		// The Button is added directly because Img has already made the image; a click calls
		// MapItem.go.
		item.gameObject.AddComponent<Button>().onClick.AddListener(mi.go);
		mi.img = item;
		mi.lockImg = Img("lock", item.gameObject, "lock");
		mi.passImg = Img("pass", item.gameObject, "pass");
		mi.currentImg = Img("current", item.gameObject, "current");
		mi.star1 = Img("star1", item.gameObject, "star");
		mi.star2 = Img("star2", item.gameObject, "star");
		mi.star3 = Img("star3", item.gameObject, "star");
		mi.levelID = Txt("levelID", item.gameObject);
		// The pass and current images start disabled, so Show leaves them out even though their
		// objects are active.
		mi.passImg.enabled = mi.currentImg.enabled = false;
		loader.LevelItemPrefab = item;
		loader.star = Sp("star");
		loader.grayStar = Sp("grayStar");
		loader.grayLevelItem = Sp("grayLevelItem");
		loader.currentLevelItem = Sp("currentLevelItem");

		var msm = Obj("MapSceneManager", ui).AddComponent<MapSceneManager>();
		Btn("home", ui, msm.onBtnGoHome, -2.5f, 6);
		var next = Btn("next", ui, msm.onBtnNext, 3, -5);
		// next and prev each carry two listeners, the scene manager's handler and the helper's
		// page step, and one click runs both.
		next.onClick.AddListener(srh.goNextPage);
		var prev = Btn("prev", ui, msm.onBtnPrev, -3, -5);
		prev.onClick.AddListener(srh.goPrevPage);

		msm.fade = Obj("fade", ui);
		// Program.Covered treats a later raycast-blocking CanvasGroup as covering a button. This
		// fade comes after home, next and prev in the hierarchy, so with blocksRaycasts true those
		// buttons would answer "does not respond".
		msm.fade.AddComponent<CanvasGroup>().blocksRaycasts = false;
		// The popup starts inactive, so its ok and close buttons cannot be found by click until
		// the popup is activated.
		msm.popup = Img("popup", ui, "popup", 0, 0, false).gameObject;
		msm.popup.AddComponent<Animation>();
		var pre = msm.popup.AddComponent<PreparUI>();
		Btn("ok", msm.popup, pre.btnOKClick, 0, -1);
		Btn("close", msm.popup, pre.close, 2, 2);
	}

	// ---- playScene ----

	static GameObject Panel(string name, GameObject parent, bool active)
	{
		// A panel is an image whose sprite shares its name; active sets its starting state.
		return Img(name, parent, name, 0, 0, active).gameObject;
	}

	static GameObject PiecePrefab(GameObject prefabs, string name, string sprite)
	{
		var p = Obj(name, prefabs);
		p.AddComponent<Piece>();
		// The Piece component sits on the root, and the visible sprite on a child named piece.
		Spr("piece", p, sprite);
		return p;
	}

	static CptIgniteable Ignite(GameObject piece, GameObject burn, params string[] lifeSprites)
	{
		var ig = piece.AddComponent<CptIgniteable>();
		// Life sprites are kept in the order given; with none passed the array is empty. The ice
		// piece passes ice3, ice2, ice1, which matches its starting sprite ice3.
		ig.sprites = lifeSprites.Select(Sp).ToArray();
		// Each ignitable piece gets one disappear effect, the burn template, with time 0.5.
		ig.disaperEffects = new[] { new EffectDefine { prefab = burn, time = 0.5f } };
		return ig;
	}

	static GameObject Effect(GameObject prefabs, string name)
	{
		return Spr(name, prefabs, name).gameObject;
	}

	static void Play()
	{
		MainCamera(7);
		// Program's swipe command builds its PointerEventData from EventSystem.current, which this
		// object supplies in the play scene.
		Obj("EventSystem").AddComponent<EventSystem>();
		Obj("MessageCenter").AddComponent<MessageCenter>();
		var prefabs = Obj("prefabs", null, 0, 0, false);
		var gc = Obj("GameController").AddComponent<GameController>();
		var ui = Obj("playUI");

		// HUD
		var hud = Obj("hud", ui, 0, 6);
		// Pairs are placed at the same spot: the normal and stage titles, the score and step icons
		// and texts, the best and least-step icons and texts, and normalHud and stageHud.
		gc.normalTitle = Img("normalTitle", hud, "normalTitle", 0, 0.8f);
		gc.stageTitle = Img("stageTitle", hud, "stageTitle", 0, 0.8f);
		gc.txtLevel = Txt("level", hud, 0, 0.8f);
		gc.imgFen = Img("scoreIcon", hud, "scoreIcon", -2.5f, 0);
		gc.textFen = Txt("score", hud, -1.5f, 0);
		gc.imgBest = Img("bestIcon", hud, "bestIcon", 1.5f, 0);
		gc.textBest = Txt("best", hud, 2.5f, 0);
		gc.imgStep = Img("stepIcon", hud, "stepIcon", -2.5f, 0);
		gc.txtStep = Txt("steps", hud, -1.5f, 0);
		gc.imgLeast = Img("leastIcon", hud, "leastIcon", 1.5f, 0);
		gc.txtLeastStep = Txt("leastSteps", hud, 2.5f, 0);
		// The level id is a TextMesh, which Show prints without checking whether it is enabled.
		gc.txtLevelID = Obj("levelID", hud, 0, -0.6f).AddComponent<TextMesh>();
		gc.normalGo = Img("normalHud", hud, "normalHud", 0, -0.6f).gameObject;
		gc.stageGo = Img("stageHud", hud, "stageHud", 0, -0.6f).gameObject;

		// power-up counts
		var pui = Obj("ProductUI", ui, 0, -6.2f).AddComponent<ProductUI>();
		// The index i gives the three slots x positions -1.4, 0 and 1.4. Each count Text is a
		// child of its slot, and each buy image is placed at the same x.
		var slots = new[] { "hammerCount", "boomCount", "lifeCount" }.Select((n, i) => Img(n, pui.gameObject, n, -1.4f + 1.4f * i, 0.5f).gameObject).ToArray();
		pui.goHammerCount = slots[0];
		pui.goBoomCount = slots[1];
		pui.goLifeCount = slots[2];
		pui.txtHammerCount = Txt("hammers", slots[0]);
		pui.txtBoomCount = Txt("booms", slots[1]);
		pui.txtLifeCount = Txt("lives", slots[2]);
		pui.imgHammerBuy = Img("hammerBuy", pui.gameObject, "buy", -1.4f, 0.5f);
		pui.imgBoomBuy = Img("boomBuy", pui.gameObject, "buy", 0, 0.5f);
		pui.imgLifeBuy = Img("lifeBuy", pui.gameObject, "buy", 1.4f, 0.5f);

		// the shared fade behind the panels
		var fade = Panel("fade", ui, false);

		// shop
		var shop = Panel("shop", ui, false);
		var sui = shop.AddComponent<ShopUI>();
		// The shop object also carries RenbeLix. It is given both the counts UI and the shop UI,
		// and the restore button calls its RestorePurchases.
		var iap = shop.AddComponent<RenbeLix>();
		iap.pui = pui;
		iap.sui = sui;
		// One fade object serves the shop, lose, pause and message panels.
		sui.fade = fade;
		sui.hammerTitle = Txt("hammerTitle", shop, -1.4f, 1);
		sui.hammerPrice = Txt("hammerPrice", shop, -1.4f, 0);
		sui.boomTitle = Txt("boomTitle", shop, 0, 1);
		sui.boomPrice = Txt("boomPrice", shop, 0, 0);
		sui.lifeTitle = Txt("lifeTitle", shop, 1.4f, 1);
		sui.lifePrice = Txt("lifePrice", shop, 1.4f, 0);
		Btn("buyHammer", shop, sui.onBtnByHammer, -1.4f, -1);
		Btn("buyBoom", shop, sui.onBtnBuyBoom, 0, -1);
		Btn("buyLife", shop, sui.onBtnBuyLife, 1.4f, -1);
		Btn("restore", shop, iap.RestorePurchases, 0, -2.5f);
		Btn("closeShop", shop, sui.onBtnClose, 2.5f, 3);

		// power-up buttons
		var mui = Obj("MainUI", ui, 0, -6.2f).AddComponent<MainUI>();
		mui.shopUI = sui;
		// The Selected buttons are created before the plain buttons at the same spots, so the
		// plain ones come later in hierarchy order. They get no listeners here and reach MainUI
		// only as fields.
		mui.btnHammer = Btn("hammerSelected", mui.gameObject, null, -1.4f, 0);
		mui.btnBoom = Btn("boomSelected", mui.gameObject, null, 0, 0);
		mui.btnRevive = Btn("lifeSelected", mui.gameObject, null, 1.4f, 0);
		mui.btnShop = Btn("shopSelected", mui.gameObject, null, 2.8f, 0);
		Btn("hammer", mui.gameObject, mui.onBtnHammer, -1.4f, 0);
		Btn("boom", mui.gameObject, mui.onBtnBoom, 0, 0);
		Btn("life", mui.gameObject, mui.onBtnLife, 1.4f, 0);
		Btn("shop", mui.gameObject, () => mui.onBtnShop(false), 2.8f, 0);
		// Pause sits at y 6.5, inside the 7-unit half-height the camera sees.
		Btn("pause", ui, mui.onBtnPause, 3, 6.5f);
		gc.mainUI = mui;

		// lose panel
		var lose = Obj("LoseUI", ui);
		// The LoseUI object is active, but its countdown and dialog children start inactive.
		lose.AddComponent<Animator>();
		var lui = lose.AddComponent<LoseUI>();
		lui.fade = fade;
		lui.mainUI = mui;
		lui.countdownView = Panel("countdown", lose, false);
		lui.dialog = Panel("loseDialog", lose, false);
		// The endless and stage panels start active inside the inactive dialog, so they appear
		// whenever the dialog does.
		lui.endlessPanel = Panel("endlessPanel", lui.dialog, true);
		lui.stagePanel = Panel("stagePanel", lui.dialog, true);
		lui.heighScoreText = Txt("loseBest", lui.endlessPanel, 0, 1);
		lui.scoreText = Txt("loseScore", lui.endlessPanel, 0, 0);
		lui.freeReviveTooltip = Panel("freeReviveTooltip", lui.dialog, true);
		Btn("iKnew", lui.freeReviveTooltip, lui.onBtnIKnew);
		lui.btnReview = Btn("revive", lui.dialog, lui.onBtnRevive, -1.5f, -2).gameObject;
		lui.btnReviewByAd = Btn("reviveAd", lui.dialog, lui.onBtnReviveByViewAD, 1.5f, -2).gameObject;
		Img("heart", lui.btnReviewByAd, "heart");
		lui.btnRetry = Btn("retry", lui.dialog, lui.onBtnRetry, -1.5f, -3.5f).gameObject;
		lui.btnMenu = Btn("menu", lui.dialog, lui.onBtnMenu, 1.5f, -3.5f).gameObject;
		lui.btnReviewHelp = Btn("reviveHelp", lui.dialog, null, 0, -2).gameObject;
		// These two buttons are what MoveInClip switches on; the next line registers onMoveIn as
		// an event of the clip LoseUIMoveIn.
		lose.AddComponent<MoveInClip>().shown = new[] { lui.btnReview, lui.btnReviewByAd };
		lose.GetComponent<Animator>().AddEvent("LoseUIMoveIn", "onMoveIn");
		lui.grayBtn = Sp("grayButton");
		lui.grayHeart = Sp("grayHeart");
		gc.loseUI = lose;

		// pause panel
		var pause = Panel("pausePanel", ui, false);
		var pa = pause.AddComponent<PauseUI>();
		pa.fade = fade;
		// The sound switch sits at y 1 and the music switch at y 0, both at x 1.5. Each switch
		// change goes to the matching PauseUI setter.
		pa.soundCtl = Switch("soundSwitch", pause, pa.setSoundOn, 1);
		pa.bgmCtl = Switch("musicSwitch", pause, pa.setBGMOn, 0);
		Btn("resume", pause, pa.onBtnResume, 0, -1);
		Btn("restart", pause, pa.onBtnRestart, 0, -2);
		Btn("pauseMenu", pause, pa.onBtnMenu, 0, -3);
		gc.pauseUI = pause;

		// win panel
		var win = Panel("winPanel", ui, false);
		win.AddComponent<Animator>();
		var wui = win.AddComponent<WinUI>();
		wui.txtLevel = Txt("winLevel", win, 0, 2);
		wui.txtLeastStep = Txt("winLeastSteps", win, 1, 1);
		wui.txtStep = Txt("winSteps", win, -1, 1);
		Btn("winMenu", win, wui.menu, -1.5f, -2);
		Btn("replay", win, wui.rePlay, 0, -2);
		// The map scene also has a button named next; the click command looks only at objects of
		// the scene that is open.
		Btn("next", win, wui.next, 1.5f, -2);
		gc.winUI = win;

		// help tips
		var help = Obj("helpTip", ui, 0, 0, false).AddComponent<HelpTipUI>();
		help.ruleTip = Panel("ruleTip", help.gameObject, false);
		help.lockTip = Panel("lockTip", help.gameObject, false);
		help.dirTip = Panel("dirTip", help.gameObject, false);
		help.ironTip = Panel("ironTip", help.gameObject, false);
		help.iceTip = Panel("iceTip", help.gameObject, false);
		help.hammerTip = Panel("hammerTip", help.gameObject, false);
		help.boomTip = Panel("boomTip", help.gameObject, false);
		help.adFailTip = Panel("adFailTip", help.gameObject, false);
		// closeTip is a child of the root, so it is visible whenever any tip is shown.
		Btn("closeTip", help.gameObject, help.close, 0, -3);
		gc.helpTipUi = help;

		// message box
		var msg = Panel("msgBox", ui, false).AddComponent<MessageBox>();
		msg.fade = fade;
		msg.txtMsg = Txt("message", msg.gameObject);
		Btn("closeMsg", msg.gameObject, msg.onBtnClose, 0, -2);
		gc.msgbox = msg;

		Obj("InputManager").AddComponent<InputManager>();

		// effects
		var fx = Obj("EffectSpawner").AddComponent<EffectSpawner>();
		// Effects spawned at runtime are placed under this top-level object.
		fx.parent = Obj("effects");
		fx.FenPrefab = Obj("fen", prefabs);
		// The score popup template carries its text in a TextMesh child named TextTip.
		Obj("TextTip", fx.FenPrefab).AddComponent<TextMesh>();
		fx.lockBreakPrefab = Effect(prefabs, "lockBreak");
		fx.boomPrefab = Effect(prefabs, "boomEffect");
		fx.fireworksLinePrefab = Effect(prefabs, "fireworksLine");
		fx.fireLineArrowPrefab = Effect(prefabs, "fireArrow");
		fx.fireArrowTailPrefab = Effect(prefabs, "fireArrowTail");
		fx.buyBoomEffect = Effect(prefabs, "buyBoomEffect");
		fx.buyHammerEffect = Effect(prefabs, "buyHammerEffect");
		fx.buyLifeEffect = Effect(prefabs, "buyLifeEffect");
		// This Animator is on an active top-level object, not under the hidden prefabs root.
		fx.hammerAndExplode = Obj("hammerEffect").AddComponent<Animator>();
		var burn = Effect(prefabs, "burn");

		// pieces
		var normal = PiecePrefab(prefabs, "normalPiece", "yellow");
		var colors = normal.AddComponent<CptColorable>();
		// Each ColorType value gets one sprite, named by the value's name in lower case, so a
		// value added to the enum gets a sprite name without any change here.
		colors.colorSprites = Enum.GetValues(typeof(CptColorable.ColorType)).Cast<CptColorable.ColorType>()
			.Select(c => new CptColorable.ColorSprite { color = c, sprite = Sp(c.ToString().ToLower()) }).ToArray();
		colors.graySprite = Sp("gray");
		// The empty array gives no color-specific disappear effects.
		colors.colorDisaperEffects = new CptColorable.EffectMap[0];
		Ignite(normal, burn);
		normal.AddComponent<CptLockable>().lockPrefab = Spr("lock", prefabs, "lock").gameObject;
		// The iron template gets no CptIgniteable, unlike the normal, ice and dir templates.
		var iron = PiecePrefab(prefabs, "ironPiece", "iron");
		var ice = PiecePrefab(prefabs, "icePiece", "ice3");
		Ignite(ice, burn, "ice3", "ice2", "ice1");
		var dir = PiecePrefab(prefabs, "dirPiece", "dir");
		Ignite(dir, burn);
		var limit = dir.AddComponent<CptDirectionLimit>();
		limit.dPing = Spr("dirPing", dir, "dirPing");
		limit.dLeftUp = Spr("dirLeftUp", dir, "dirLeftUp");
		limit.dRightUp = Spr("dirRightUp", dir, "dirRightUp");
		var spawner = Obj("PieceSpawner").AddComponent<PieceSpawner>();
		// The spawner maps four PieceType values to their templates.
		spawner.piecePrefabs = new[] {
			new PieceSpawner.PiecePrefab { type = PieceType.Normal, prefab = normal },
			new PieceSpawner.PiecePrefab { type = PieceType.Iron, prefab = iron },
			new PieceSpawner.PiecePrefab { type = PieceType.Ice, prefab = ice },
			new PieceSpawner.PiecePrefab { type = PieceType.Dir, prefab = dir } };

		// board
		var board = Obj("board", null, 0, 1.5f).AddComponent<TPieceBoard>();
		board.pui = pui;
		board.collectTarget = Obj("treasureTarget", ui, 3, 6);
		var cell = Spr("cell", prefabs, "cell").gameObject.AddComponent<TPieceCell>();
		cell.liang = Spr("liang", cell.gameObject, "highlight").gameObject;
		// The highlight child starts hidden.
		cell.liang.SetActive(false);
		board.PieceCellPrefab = cell.gameObject;
		// Treasure 0 covers one hex and scores 20. Treasure 1 covers the origin and its
		// direction-0 neighbour (1, 0, -1) and scores 50.
		board.treasurePrefabs = new[] { Treasure(prefabs, 0, 20, new Hex(0, 0, 0)), Treasure(prefabs, 1, 50, new Hex(0, 0, 0), new Hex(1, 0, -1)) };
		gc.board = board;

		// tray
		gc.blocks = new TPieceBlock[3];
		for (int i = 0; i < 3; i++)
		{
			// The three tray slots stand at x -2.4, 0 and 2.4, at y -4.3.
			var slot = Obj("block" + (i + 1), null, -2.4f + 2.4f * i, -4.3f);
			slot.AddComponent<Animator>().AddEvent("spiral", "onAnimChangeSprite");
			// Colliders 2.2 wide with slots 2.4 apart leave a 0.2 gap, so a touch between slots
			// hits no slot.
			slot.AddComponent<BoxCollider2D>().size = new Vector2(2.2f, 2.2f);
			Obj("block", slot);
			gc.blocks[i] = slot.AddComponent<TPieceBlock>();
			// Tip markers are top-level objects that start inactive.
			gc.blocks[i].tipObject = Spr("tip" + (i + 1), null, "tip").gameObject;
			gc.blocks[i].tipObject.SetActive(false);
		}

		// stage timer
		var timer = Obj("timer", ui, 0, 5).AddComponent<GameTimer>();
		timer.timeBar = Img("timeBar", timer.gameObject, "timeBar");
		timer.updater = timer.gameObject.AddComponent<TimerUpdate>();
		// The timer's updater starts disabled.
		timer.updater.enabled = false;
	}

	/// <summary>
	/// Each switch gets on and off views as child images, and a new SwitchEvent whose only listener
	/// is the given setter.
	/// </summary>
	static SwitchCtl Switch(string name, GameObject parent, UnityAction<bool> call, float y)
	{
		var go = Obj(name, parent, 1.5f, y);
		var sw = go.AddComponent<SwitchCtl>();
		sw.viewOn = Img(name + "On", go, "switchOn").gameObject;
		sw.viewOff = Img(name + "Off", go, "switchOff").gameObject;
		sw.onSwitchChange = new SwitchEvent();
		sw.onSwitchChange.AddListener(call);
		return sw;
	}

	static Treasure Treasure(GameObject prefabs, int id, int score, params Hex[] area)
	{
		var t = Spr("treasure" + id, prefabs, "treasure" + id).gameObject.AddComponent<Treasure>();
		t.model = new MTreasure { id = id, score = score, area = area };
		return t;
	}
}
