// The start: a console host that plays the Unity player's part. It builds each scene with the
// objects, fields and buttons that the scripts use, drives the player loop and reads commands,
// one a line: tap NAME, key Escape, wait S, look.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Host has no overview comment; its first line of code carries no number.
/// </summary>
public static class Host
{
	/// <summary>What tapping a button of each name does, as the scenes wire it.</summary>
	static Dictionary<string, Action<GameObject>> buttons = new Dictionary<string, Action<GameObject>>();
	/// <summary>
	/// Names registered through Panel, which adds without checking for duplicates. Look reports an
	/// active object as open when its name is in this list, so any object sharing a panel's name
	/// counts too.
	/// </summary>
	static List<string> panels = new List<string>();
	/// <summary>
	/// pointer is the wheel scene's IncentiveWheel object, and lastSegment is the segment it was
	/// last told it entered. Together they let Pointer send OnTriggerEnter2D only when the segment
	/// changes.
	/// </summary>
	static GameObject pointer, lastSegment;
	/// <summary>
	/// The wheel's transform. Pointer picks a segment by taking the child index from this
	/// transform's z rotation.
	/// </summary>
	static Transform wheel;

	/// <summary>
	/// Start must run before any Command, because commands rely on the hooks, the scene list and
	/// the scene that Start loads.
	/// </summary>
	public static void Main()
	{
		Start();
		string line;
		// quit is checked before each read, so a command that sets it ends the loop without
		// waiting for more input.
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
		{
			Command(line);
		}
	}

	public static void Start()
	{
		// The scene builder and the trigger hook are handed to PlayerLoop before the first load,
		// so Build and Pointer are in place when scene 0 is created.
		PlayerLoop.buildScene = Build;
		// Scene names come from Navigation.LEVEL in declaration order, so scene index i is the
		// i-th level; Build and Look cast the index back to LEVEL the same way.
		PlayerLoop.scenes = Enum.GetNames(typeof(Navigation.LEVEL));
		PlayerLoop.triggers = Pointer;
		PlayerLoop.Reset();
		// Scene 0 is the one Build fills with Managers and Menu. One second of frames passes
		// before the first command is read.
		PlayerLoop.LoadScene(0);
		PlayerLoop.Run(1);
	}

	/// <summary>Runs one command, then a few frames.</summary>
	public static void Command(string line)
	{
		// The limit of 2 keeps everything after the first space as one argument. "tap
		// Row2/sendGiftButton" stays whole, and a bare "tap" leaves only words[0], so words[1]
		// throws and the catch reports it.
		string[] words = line.Trim().Split(' ', 2);
		try
		{
			switch (words[0])
			{
				case "tap":
					Tap(words[1]);
					break;
				case "key":
					// Enum.Parse is case-sensitive here, so "key escape" or an unknown key name
					// throws and goes to Report.
					PlayerLoop.keyUp = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
					break;
				case "wait":
					// InvariantCulture makes "0.5" parse as one half whatever the machine's
					// locale.
					PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "look":
					Look();
					break;
				default:
					// Only the help text skips the frames that every other command gets.
					Console.WriteLine("commands: tap NAME, key Escape, wait SECONDS, look");
					return;
			}
		}
		catch (Exception e)
		{
			// Exceptions thrown by the scripts a tap reaches are caught here too; the 0.3 seconds
			// below still run afterwards.
			PlayerLoop.Report(e);
		}
		// After every handled command, even a failed one, 0.3 seconds of frames pass, so the
		// scripts get frames to react before the next line is read.
		PlayerLoop.Run(0.3f);
	}

	static void Tap(string name)
	{
		// A leading "/" is added before matching, so a name only matches whole path segments: "tap
		// back" finds ".../back" but never ".../fallback", and a full path from the root also
		// matches. The first active match in PlayerLoop.objects order wins.
		GameObject button = PlayerLoop.objects.FirstOrDefault(g => g.activeInHierarchy && IsButton(g) && ("/" + PathOf(g)).EndsWith("/" + name));
		if (button == null)
		{
			Console.WriteLine("no active button " + name);
			return;
		}
		// The handler is found by the object's name, not its path, so all buttons of one name
		// share a handler. Each handler still receives the tapped object, which the DataFB row
		// buttons use to reach their own row.
		buttons[button.name](button);
	}

	/// <summary>Prints the scene, each active Text and Image, the buttons and the open panels.</summary>
	static void Look()
	{
		List<GameObject> active = PlayerLoop.objects.Where(g => g.activeInHierarchy).ToList();
		// Fade is the alpha of the current Navigation's loadingPanel, printed with two decimals in
		// invariant culture.
		Console.WriteLine("scene " + (Navigation.LEVEL)SceneManager.GetActiveScene().buildIndex + ", fade " + Navigation.Instance.loadingPanel.color.a.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (GameObject g in active)
		{
			Text text = g.GetComponent<Text>();
			Image image = g.GetComponent<Image>();
			if (text != null)
			{
				Console.WriteLine(PathOf(g) + ": " + text.text);
			}
			if (image != null && image.sprite != null)
			{
				Console.WriteLine(PathOf(g) + ": [" + image.sprite.name + "]");
			}
		}
		List<GameObject> tappable = active.Where(IsButton).ToList();
		// A name held by more than one active button is printed with the path segment before it,
		// so the output can be passed straight to tap. For example,
		// Main/Bar/friendList/List/Row2/sendGiftButton prints as Row2/sendGiftButton.
		Console.WriteLine("buttons: " + string.Join(", ", tappable.Select(g => tappable.Count(o => o.name == g.name) > 1 ? PathOf(g).Split('/').Reverse().ElementAt(1) + "/" + g.name : g.name)));
		// The Facebook bar is not built through Panel, so it is added as "fbBar" whenever
		// FBActionHandler.isFbOpen is set.
		Console.WriteLine("open: " + string.Join(", ", active.Where(g => panels.Contains(g.name)).Select(g => g.name).Concat(FBActionHandler.isFbOpen ? new[] { "fbBar" } : new string[0])));
	}

	/// <summary>A button is an object of a wired name that is not a label.</summary>
	static bool IsButton(GameObject g)
	{
		// Localized labels are named after their Messages key, which can equal the button's name.
		// Localized("connect", fb.connect) makes a Text named connect under the button connect,
		// and the Text check keeps that label from counting as a second button.
		return buttons.ContainsKey(g.name) && g.GetComponent<Text>() == null;
	}

	/// <summary>Names from the root, numbered where names repeat among siblings, e.g. List/Row2.</summary>
	static string PathOf(GameObject g)
	{
		// A root object's path is its bare name; otherwise the method recurses up through the
		// parents.
		Transform parent = g.transform.parent;
		if (parent == null)
		{
			return g.name;
		}
		// Siblings with the same name are numbered from 1 in child order. Two children named Row
		// under List give List/Row1 and List/Row2, while a unique name gets no number.
		List<Transform> same = parent.Cast<Transform>().Where(c => c.name == g.name).ToList();
		return PathOf(parent.gameObject) + "/" + g.name + (same.Count > 1 ? (same.IndexOf(g.transform) + 1).ToString() : string.Empty);
	}

	/// <summary>Tells the wheel's pointer which segment it touches.</summary>
	static void Pointer()
	{
		// Outside the wheel scene, or while the pointer is inactive, no trigger messages are sent.
		if (pointer == null || !pointer.activeInHierarchy)
		{
			return;
		}
		Quaternion q = wheel.localRotation;
		// For a rotation about z only, the quaternion's z is sin(θ/2) and w is cos(θ/2). So
		// 2·atan2(z, w), converted to degrees, gives θ.
		double angle = 2 * Math.Atan2(q.z, q.w) * 180 / Math.PI;
		// The angle is negated, brought into 0 to 360, and divided by the segment width. With 8
		// segments of 45 degrees, an angle of 100 gives 260 / 45 = 5.78, so index 5 (segment6).
		// The last modulo keeps the index below childCount.
		int index = (int)(((-angle % 360 + 360) % 360) / (360.0 / wheel.childCount)) % wheel.childCount;
		GameObject segment = wheel.GetChild(index).gameObject;
		// Enter goes out once per newly touched segment and Stay every call, the way 2D trigger
		// callbacks arrive.
		if (segment != lastSegment)
		{
			lastSegment = segment;
			pointer.SendMessage("OnTriggerEnter2D", segment.GetComponent<Collider2D>());
		}
		pointer.SendMessage("OnTriggerStay2D", segment.GetComponent<Collider2D>());
	}

	static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
		{
			g.transform.SetParent(parent.transform);
		}
		// Deactivating after parenting hides the object and all its children from
		// activeInHierarchy, so they stay out of tap and Look.
		if (!active)
		{
			g.SetActive(false);
		}
		return g;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>A Text named after its Messages key.</summary>
	static Text Localized(string key, GameObject parent)
	{
		Text label = Label(key, parent);
		label.gameObject.AddComponent<UILocalization>();
		return label;
	}

	static GameObject Button(string name, GameObject parent, Action<GameObject> onTap, bool active = true)
	{
		// A second registration of a name replaces the first handler, and the dictionary is never
		// cleared. A name wired again in a later build taps with the newest handler.
		buttons[name] = onTap;
		return Obj(name, parent, active);
	}

	static GameObject Panel(string name, GameObject parent, bool active = false)
	{
		// Panels start inactive by default, unlike plain objects.
		panels.Add(name);
		return Obj(name, parent, active);
	}

	static void Build(int scene)
	{
		if (scene == 0)
		{
			// Managers are created before the scene root, so Main and its managers already exist
			// when the first scene's root and scripts are built.
			Managers();
		}
		GameObject root = Obj(((Navigation.LEVEL)scene).ToString(), null);
		// Each scene root gets its own Navigation and loading panel. Look reads the fade from
		// whichever Navigation is Navigation.Instance.
		root.AddComponent<Navigation>().loadingPanel = Obj("loadingPanel", root).AddComponent<Image>();
		if (scene != 0)
		{
			// Every scene except scene 0 gets a back button. Scenes with no branch below get only
			// the root, the loading panel and back.
			Button("back", root, b => Navigation.Instance.Back());
		}
		if (scene == 0)
		{
			Menu(root);
		}
		else if (scene == 2)
		{
			Languages(root);
		}
		else if (scene == 4)
		{
			Localized("purchase", root);
			// The item IDs are the ones IStoreCredits declares for the ad removal and the ruby
			// pack.
			Button("buyRemoveAd", root, b => StoreInventory.BuyItem(".removead"));
			Button("buy1000Rubies", root, b => StoreInventory.BuyItem(".1000rubies"));
			Button("restore", root, b =>
			{
				// Restore events are initialized on Main's IStoreEvents before the store is asked
				// to restore.
				FBActionHandler.Instance.GetComponent<IStoreEvents>().InitializeRestoreTransactionEvents();
				SoomlaStore.RestoreTransactions();
			});
		}
		else if (scene == 5)
		{
			FortuneWheel(root);
		}
	}

	/// <summary>The object FBActionHandler keeps across scenes, with the managers that outlive a scene.</summary>
	static void Managers()
	{
		GameObject main = Obj("Main", null);
		// Assets starts inactive, so the character objects and the row template under it are
		// neither tappable nor printed.
		GameObject assets = Obj("Assets", main, false);
		main.AddComponent<Localize>();
		main.AddComponent<FBManager>();
		main.AddComponent<AudioSource>();
		SoundManager sound = main.AddComponent<SoundManager>();
		// GetFields with no flags returns the public fields. Every public AudioClip field of
		// SoundManager gets a clip named after the field.
		foreach (FieldInfo f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			f.SetValue(sound, new AudioClip { name = f.Name });
		}

		Notification notification = main.AddComponent<Notification>();
		notification.popUp = Panel("popUp", main);
		notification.title = Label("title", notification.popUp);
		notification.message = Label("message", notification.popUp);
		// Yes quits the application, while no and ok both just close the pop-up.
		notification.yesButton = Button("yesButton", notification.popUp, b => Notification.Instance.Quit());
		notification.noButton = Button("noButton", notification.popUp, b => Notification.Instance.ClosePopUp());
		notification.okButton = Button("okButton", notification.popUp, b => Notification.Instance.ClosePopUp());
		Localized("yes", notification.yesButton);
		Localized("no", notification.noButton);
		Localized("ok", notification.okButton);
		notification.progressBar = Panel("progressBar", main);

		GiftNotification gift = main.AddComponent<GiftNotification>();
		gift.giftPanel = Panel("giftPanel", main);
		gift.fromName = Label("fromName", gift.giftPanel);
		gift.count = Label("count", gift.giftPanel);
		gift.fromPic = Obj("fromPic", gift.giftPanel).AddComponent<Image>();
		Localized("accept", Button("acceptGift", gift.giftPanel, b => GiftNotification.Instance.AcceptGift()));

		ContextMenu context = main.AddComponent<ContextMenu>();
		context.rubyInfoMenu = Obj("rubyInfoMenu", main);
		context.rubyInfoMenu.AddComponent<Animator>();
		context.UIRubyBalance = Label("UIRubyBalance", context.rubyInfoMenu);
		context.MenuRubyBalance = Label("MenuRubyBalance", main);

		main.AddComponent<AdExpert>();
		PurchaseManager purchase = main.AddComponent<PurchaseManager>();
		purchase.rubyBalance = Label("rubyBalance", main);
		purchase.characters = new GameObject[4];
		for (int i = 0; i < purchase.characters.Length; i++)
		{
			// The characters are named char1 to char4 to match the store goods, because
			// PurchaseManager checks and gives ownership by object name.
			purchase.characters[i] = Obj("char" + (i + 1), assets);
			Image image = Obj("image", purchase.characters[i]).AddComponent<Image>();
			image.sprite = new Sprite { name = "char" + (i + 1) };
			purchase.characters[i].AddComponent<PlayerInfo>().characterImage = image;
		}
		main.AddComponent<IStoreEvents>();

		FBActionHandler fb = main.AddComponent<FBActionHandler>();
		main.AddComponent<FBEventReceiver>();
		GameObject bar = Obj("Bar", main);
		// The Facebook button checks the connection, then toggles the bar with its own transform.
		fb.fbButton = Button("fbButton", bar, b =>
		{
			FBActionHandler.Instance.CheckFBConnection();
			FBActionHandler.Instance.ToggleFBBar(b.transform);
		});
		fb.fbButton.AddComponent<Animator>();
		Obj("open", fb.fbButton);
		Obj("close", fb.fbButton, false);
		// backDrop starts hidden and toggles through fbButton's transform, so both act on the same
		// bar.
		fb.backDrop = Button("backDrop", bar, b => FBActionHandler.Instance.ToggleFBBar(FBActionHandler.Instance.fbButton.transform), false);
		fb.friendList = Obj("friendList", bar);
		fb.friendList.GetComponent<RectTransform>().anchoredPosition = new Vector2(700, 0);
		fb.friendListScrollRect = fb.friendList.AddComponent<ScrollRect>();
		fb.FBScrollViewList = Obj("List", fb.friendList);
		fb.connect = Button("connect", fb.friendList, b => FBActionHandler.Instance.FBLogin());
		Localized("connect", fb.connect);
		Localized("like", Button("likeButton", fb.friendList, b => FBActionHandler.Instance.FBLike()));
		Localized("share", Button("shareButton", fb.friendList, b => FBActionHandler.Instance.ShareHighScoreOnFB()));
		Localized("challenge", Button("challengeAll", fb.friendList, b => FBActionHandler.Instance.Challenges()));
		Localized("invite_your_friends", Button("inviteAll", fb.friendList, b => FBActionHandler.Instance.Invite()));
		fb.profileBar = new Sprite { name = "profileBar" };
		fb.userProfileBar = new Sprite { name = "userProfileBar" };

		// The row template sits under the inactive Assets. Each row button calls the DataFB on its
		// parent, so a copied row acts on its own data.
		GameObject row = Obj("Row", assets);
		DataFB data = row.AddComponent<DataFB>();
		Obj("bar", row).AddComponent<Image>();
		data.rank = Label("rank", row);
		data.userName = Label("userName", row);
		data.scoreText = Label("scoreText", row);
		data.userPic = Obj("userPic", row).AddComponent<Image>();
		data.sendGiftButton = Button("sendGiftButton", row, b => b.transform.parent.GetComponent<DataFB>().SendGiftToThisUser());
		data.challengeButton = Button("challengeButton", row, b => b.transform.parent.GetComponent<DataFB>().ChallengeThisUser());
		// The invite and logout buttons start hidden, while gift and challenge start shown.
		data.inviteButton = Button("inviteButton", row, b => b.transform.parent.GetComponent<DataFB>().SendInvites(), false);
		data.logoutButton = Button("logoutButton", row, b => b.transform.parent.GetComponent<DataFB>().Logout(), false);
		fb.FBScrollRow = row;
	}

	static void Menu(GameObject root)
	{
		Localized("tap_to_play", root);
		Localized("more_games", Button("moreButton", root, b => Navigation.Instance.LoadLevel(Navigation.LEVEL.MORE)));
		Localized("language", Button("languageButton", root, b => Navigation.Instance.LoadLevel(Navigation.LEVEL.LANGUAGE)));
		Localized("stats", Button("statButton", root, b => Navigation.Instance.LoadLevel(Navigation.LEVEL.STAT)));
		Localized("purchase", Button("storeButton", root, b => Navigation.Instance.LoadLevel(Navigation.LEVEL.PURCHASE)));
		// The wheel button also carries a RotateFortuneWheel component.
		Button("wheelButton", root, b => Navigation.Instance.LoadLevel(Navigation.LEVEL.FORTUNE_WHEEL)).AddComponent<RotateFortuneWheel>();

		Settings settings = root.AddComponent<Settings>();
		Localized("settings", Button("settingsButton", root, b => Settings.Instance.OpenSetting()));
		settings.settingPanel = Panel("settingPanel", root);
		Button("closeSettings", settings.settingPanel, b => Settings.Instance.CloseSetting());
		Manage manage = root.AddComponent<Manage>();
		manage.pausePanel = Panel("pausePanel", root);
		Localized("paused", manage.pausePanel);
		root.AddComponent<Ball>();

		NewUpdateInfo update = root.AddComponent<NewUpdateInfo>();
		// Unlike the other panels, UpdateInfo starts active, so it is listed as open when the menu
		// first appears.
		update.UpdateInfo = Panel("UpdateInfo", root, true);
		update.UpdatePanel = Obj("UpdatePanel", update.UpdateInfo);
		Label("whatsNew", update.UpdatePanel, "New in " + Application.version + ": the fortune wheel and gifts for friends.");
		Button("closeUpdate", update.UpdatePanel, b => NewUpdateInfo.Instance.CloseUpdateInfo());

		IncentiveService offers = root.AddComponent<IncentiveService>();
		// All offer buttons start inactive. The watch-ad and free-offer buttons both give the
		// reward, and both success buttons call ActiveOfferButton with null.
		offers.watchAdButton = Button("watchAdButton", root, b => IncentiveService.Instance.GiveReward(), false);
		offers.freeOfferButton = Button("freeOfferButton", root, b => IncentiveService.Instance.GiveReward(), false);
		offers.success = Button("success", root, b => IncentiveService.Instance.ActiveOfferButton(null), false);
		offers.success80 = Button("success80", root, b => IncentiveService.Instance.ActiveOfferButton(null), false);
		Localized("these_rubies_are", offers.success);
		Localized("these_rubies_are", offers.success80);
		offers.characterOfferButton = Button("characterOfferButton", root, b => IncentiveService.Instance.UnlockCharacter(), false);
		offers.characterUnlockCelebrationButton = Button("characterUnlocked", root, b => IncentiveService.Instance.ActiveUnlockCharacterButton(null), false);
		offers.itemImage = Obj("itemImage", offers.characterUnlockCelebrationButton).AddComponent<Image>();
		// questButton is a plain object with no handler, so it can never be tapped.
		offers.questButton = Obj("questButton", root, false);
		offers.starParticle = Obj("starParticle", root).AddComponent<ParticleSystem>();
		offers.starParticleForCharacter = Obj("starParticleForCharacter", root).AddComponent<ParticleSystem>();
	}

	static void Languages(GameObject root)
	{
		LanguagePage page = root.AddComponent<LanguagePage>();
		page.parent = root;
		page.languageTitle = Localized("language", root);
		page.selectedLanguageButtonSprite = new Sprite { name = "selected" };
		page.deselectedLanguageButtonSprite = new Sprite { name = "deselected" };
		// One button is made per Localize.Languages name, with a BG image and a child Text named
		// "Text". Because that label is not named after the language, IsButton never takes it for
		// a button. Each tap passes the tapped button to ChangeLanguage.
		page.buttons = Enum.GetNames(typeof(Localize.Languages)).Select(language =>
		{
			GameObject button = Button(language, root, b => page.ChangeLanguage(b));
			Obj("BG", button).AddComponent<Image>();
			Label("Text", button, language);
			return button;
		}).ToArray();
	}

	static void FortuneWheel(GameObject root)
	{
		IncentiveWheelPage page = root.AddComponent<IncentiveWheelPage>();
		page.mainCamera = Obj("Main Camera", null).AddComponent<Camera>();
		page.canvas = root.AddComponent<Canvas>();
		page.watchAdButton = Button("watchAd", root, b => IncentiveWheelPage.Instance.GiveReward(), false);
		page.starParticle = Obj("starParticle", root).AddComponent<ParticleSystem>();

		// The wheel is a root object, outside the scene root, and the pointer's segment index
		// comes from its rotation.
		GameObject wheelObject = Obj("wheel", null);
		wheel = page.incentiveWheelTransform = wheelObject.transform;
		Rigidbody2D rb = wheelObject.AddComponent<Rigidbody2D>();
		rb.angularDrag = 1;
		// Child k of the wheel is segment(k+1) with values[k], which is the index Pointer
		// computes. Colours alternate by i: even segments get (0, 0.5, 1) and odd ones (1, 0.5,
		// 0).
		int[] values = { 20, 50, 80, 100, 120, 150, 200, 500 };
		for (int i = 0; i < values.Length; i++)
		{
			GameObject segment = Obj("segment" + (i + 1), wheelObject);
			segment.layer = Layer.WHEEL;
			segment.AddComponent<Collider2D>();
			IncentiveWheelPart part = segment.AddComponent<IncentiveWheelPart>();
			part.value = values[i];
			part.color = new Color(i % 2, 0.5f, 1 - i % 2);
			part.sprite = segment.AddComponent<SpriteRenderer>();
			part.sprite.color = part.color;
			Label("value", segment, values[i].ToString());
		}

		// Storing the pointer here is what makes Pointer start sending trigger messages.
		pointer = Obj("pointer", root);
		IncentiveWheel spinner = pointer.AddComponent<IncentiveWheel>();
		spinner.rb = rb;
		spinner.holder = Obj("holder", root);
		spinner.spinButton = Button("spin", spinner.holder, b => IncentiveWheel.Instance.RotateWheel());
		spinner.insufficientMessage = Obj("insufficientMessage", root);
		spinner.insufficientMessage.transform.localPosition = new Vector3(600, 0, 0);
		Label("insufficient", spinner.insufficientMessage, "100 rubies a spin");
		spinner.ps = Obj("confetti", root).AddComponent<ParticleSystem>();
		spinner.UIResultPanel = Panel("resultPanel", root).AddComponent<Image>();
		spinner.UIResult = Obj("result", spinner.UIResultPanel.gameObject);
		// The result group starts at zero scale.
		spinner.UIResult.transform.localScale = Vector3.zero;
		spinner.UIResultValue = Label("resultValue", spinner.UIResult);
		Button("again", spinner.UIResult, b => IncentiveWheel.Instance.RotateAgain());
		spinner.UIBalance = Label("balance", root);
		spinner.notEnoughCurrencyEffect = Obj("rubyEffect", root).AddComponent<Animator>();
		spinner.selectedColor = Color.white;
	}
}
