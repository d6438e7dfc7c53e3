// The stat widgets (SCREEN_StatWidgets: labels, sliders, digit sprites and buttons bound to CStats
// keys) and the small widgets (SCREEN_Widgets: colour palette, dialog box, histogram, LED display,
// clock, spinner, flicker, fader, tap effect, file-picker close), and the lightmaps and the copied
// camera of the 3D world.
using System.Linq;
using UnityEngine;

public partial class Scene
{
	void BuildWidgets()
	{
		BuildStatWidgets();
		BuildSmallWidgets();
	}

	/// <summary>
	/// Each widget screen is reached from a button on the options screen. m_ScreenOptions is used
	/// as a parent at build time, so it must exist before BuildWidgets runs.
	/// </summary>
	GameObject WidgetScreen(string name, string title, string button)
	{
		GameObject screen = Screen(name, m_UI);
		Add<CMenuScreenBuilder>(screen).m_ScreenDisplayName = title;
		AddBackButton(screen);
		Button(button, m_ScreenOptions, title, () => MenuManager.Instance.NavigateTo(screen, m_ScreenOptions));
		return screen;
	}

	/// <summary>
	/// A widget reading the stat KEY, or a button (CStatAdjust) adding ADJUST to it.
	/// </summary>
	static T Stat<T>(string name, GameObject parent, eKey key, eSTAT_TYPES type, float adjust = 0) where T : Component
	{
		// T picks the setup. A CStatReference only gets the key and type. A CStatAdjust also gets
		// a sprite, a collider and a signed caption. Any other component gets neither.
		GameObject go = Obj(name, parent);
		T widget = Add<T>(go);
		if (widget is CStatReference reader)
		{
			reader.m_ReferenceStatName = key;
			reader.m_Type = type;
		}
		else if (widget is CStatAdjust adjuster)
		{
			Add<UISprite>(go);
			Add<BoxCollider>(go);
			// Positive amounts get a plus sign and negatives keep the minus from ToString: 1 shows
			// +1, -1 shows -1, 2.5 shows +2.5, and 0 shows 0. The invariant culture keeps a
			// decimal point whatever the device locale.
			Label("Label", go, (adjust > 0 ? "+" : "") + adjust.ToString(System.Globalization.CultureInfo.InvariantCulture));
			adjuster.m_ReferenceStatName = key;
			adjuster.m_Type = type;
			adjuster.m_Adjustment = adjust;
		}
		return widget;
	}

	/// <summary>
	/// SCREEN_StatWidgets: the inbox count (Label_Inbox, Button_InboxAdd/Remove, Label_NewMail shown
	/// while there is mail), the tap rate rounded (Label_TapRate, Button_TapRateUp), the coins as digit
	/// sprites (Digits_Coins), the health slider, the designer's speed range (Label_SpeedRange,
	/// Bar_Speed, Slider_Speed, Label_Speed), the costume picker (Popup_Costume, Sprite_Costume) and
	/// a flash that resets its colour whenever it is shown (Sprite_Flash).
	/// </summary>
	void BuildStatWidgets()
	{
		GameObject screen = WidgetScreen("SCREEN_StatWidgets", "STAT WIDGETS", "Button_StatWidgets");

		StatLabel("Label_Inbox", screen, eKey.INBOX_MESSAGE_COUNT, eSTAT_TYPES.INTEGER, "INBOX ");
		// The two buttons change the inbox count by +1 and -1.
		Stat<CStatAdjust>("Button_InboxAdd", screen, eKey.INBOX_MESSAGE_COUNT, eSTAT_TYPES.INTEGER, 1);
		Stat<CStatAdjust>("Button_InboxRemove", screen, eKey.INBOX_MESSAGE_COUNT, eSTAT_TYPES.INTEGER, -1);
		GameObject mail = Obj("Mail", screen);
		Label("Label_NewMail", mail, "YOU HAVE MAIL");
		CShowContainerQuery query = Add<CShowContainerQuery>(Obj("Query_Mail", screen));
		// The three query arrays are read by index, with one entry each: the Mail object, the
		// inbox key and true.
		query.m_Obj = new[] { mail };
		query.m_OnOffFlagName = new[] { eKey.INBOX_MESSAGE_COUNT };
		query.m_bEnabledIf = new[] { true };

		StatLabel("Label_TapRate", screen, eKey.DEBUG_LastTapRate, eSTAT_TYPES.REAL_NUMBER, "TAP RATE ").m_Rounding = eRounding.NEAREST;
		// Each press adds 2.5, a fractional step, while the label above rounds with NEAREST.
		Stat<CStatAdjust>("Button_TapRateUp", screen, eKey.DEBUG_LastTapRate, eSTAT_TYPES.REAL_NUMBER, 2.5f);

		CStatReference digits = Stat<CStatReference>("Digits_Coins", screen, eKey.PERSIST_GAME_CURRENCY01, eSTAT_TYPES.INTEGER);
		digits.m_bSpriteDigits = true;
		// Five digit sprites, and ten sprite names where index d is digit d, so a 7 uses digit7.
		digits.m_SpriteDigits = Sprites("Digit_", digits.gameObject, 5);
		digits.m_SpriteNames = Enumerable.Range(0, 10).Select(d => "digit" + d).ToArray();

		CStatReference health = Stat<CStatReference>("Slider_Health", screen, eKey.PERSIST_GAME_Health, eSTAT_TYPES.REAL_NUMBER);
		// The slider shares its object with the stat reference that reads health.
		Add<UISlider>(health.gameObject);

		GameObject rangeLabel = Label("Label_SpeedRange", screen, "").gameObject;
		// The range label and the bar get the same three speed keys through SpeedRange; the slider
		// sets the same min, current and max keys on its own component.
		SpeedRange(Add<CSliderStatReference>(rangeLabel));
		GameObject bar = Obj("Bar_Speed", screen);
		Add<UISprite>(bar);
		SpeedRange(Add<CSliderStatReference>(bar));
		GameObject slider = Obj("Slider_Speed", screen);
		Add<UISlider>(slider);
		CSliderMinMaxRange range = Add<CSliderMinMaxRange>(slider);
		range.m_MinStatName = eKey.DESIGNER_MIN_BPS;
		range.m_CurrentStatName = eKey.DESIGNER_BPS;
		range.m_MaxStatName = eKey.DESIGNER_MAX_BPS;
		StatLabel("Label_Speed", screen, eKey.DESIGNER_BPS, eSTAT_TYPES.REAL_NUMBER, "SPEED ");

		UIPopupList costumes = Add<UIPopupList>(Obj("Popup_Costume", screen));
		// Four items: default, then the three outfit ids in store order.
		costumes.items = new[] { "default" }.Concat(s_OutfitIds).ToList();
		CStatSetValue setter = Add<CStatSetValue>(costumes.gameObject);
		setter.m_Type = eSTAT_TYPES.STRING;
		setter.m_ReferenceStatName = eKey.PERSIST_GAME_CostumeChoice;
		// Each selection writes the chosen string into the costume-choice key. Sprite_Costume
		// reads that key as its sprite name, so the sprite follows the picked item's text.
		EventDelegate.Add(costumes.onChange, setter.UserChangedSelection);
		GameObject costume = Obj("Sprite_Costume", screen);
		Add<UISprite>(costume);
		Add<CSpriteStatReference>(costume).m_ReferenceSpriteName = eKey.PERSIST_GAME_CostumeChoice;

		GameObject flash = Obj("Sprite_Flash", screen);
		Add<UISprite>(flash);
		TweenAlpha fade = Add<TweenAlpha>(flash);
		// The flash fades from alpha 1 to 0, and CSetWidgetColor gets the start colour (1, 0.5,
		// 0).
		fade.from = 1;
		fade.to = 0;
		Add<CSetWidgetColor>(flash).m_StartColor = new Color(1, 0.5f, 0, 1);
	}

	/// <summary>
	/// Shared by the speed label and the bar so both read the same min, current and max keys.
	/// </summary>
	static void SpeedRange(CSliderStatReference widget)
	{
		widget.m_MinStatName = eKey.DESIGNER_MIN_BPS;
		widget.m_CurrentStatName = eKey.DESIGNER_BPS;
		widget.m_MaxStatName = eKey.DESIGNER_MAX_BPS;
	}

	/// <summary>
	/// SCREEN_Widgets: the palette (ColorItem_0-3: tap to pick, hold; Label_SelectedColor), the mixer
	/// (Slider_Red/Green/Blue tint Sprite_Mix), Dialog_Quit, Histogram_0-3 with Button_Histogram, the
	/// LED display (Toggle_Bit0-7 light LED_bit_0-7), Clock, Spinner, Sprite_Flicker, Panel_Fader
	/// (Button_Fade), Button_TapEffect, AndroidOnly, Button_FilePickerClose.
	/// </summary>
	void BuildSmallWidgets()
	{
		GameObject screen = WidgetScreen("SCREEN_Widgets", "WIDGETS", "Button_Widgets");

		GameObject box = Prefab("ColorBox");
		Add<UISprite>(box);
		Add<BoxCollider>(box);
		Add<ColorPaletteItem>(box);
		ColorPalette palette = Add<ColorPalette>(Obj("Palette", screen));
		// Palette boxes come from the ColorBox prefab, laid out from a pivot at (0, 100) with an
		// offset of 40, one for each of the four colours.
		palette.colorBoxPrefab = box;
		palette.colorPivot = Obj("PalettePivot", screen, 0, 100);
		palette.colorOffset = 40;
		palette.colors = new[] { Color.red, Color.green, Color.blue, Color.yellow };
		Add<SelectedColorInfo>(Label("Label_SelectedColor", screen, "").gameObject);

		GameObject mix = Obj("Sprite_Mix", screen);
		Add<UISprite>(mix).color = Color.black;
		Add<RGBColorSlider>(mix);
		foreach (string channel in new[] { "Red", "Green", "Blue" })
		{
			UISlider channelSlider = Add<UISlider>(Obj("Slider_" + channel, screen));
			channelSlider.eventReceiver = mix;
			// Each slider calls the mix by a method name built from the channel's first letter:
			// Red gives OnSliderChange_R, Green gives OnSliderChange_G and Blue gives
			// OnSliderChange_B. The mix starts black.
			channelSlider.functionName = "OnSliderChange_" + channel.Substring(0, 1);
		}

		GameObject dialog = Obj("Dialog_Quit", screen);
		// The dialog's children are created with empty text; DialogBox is given the caption,
		// message, button texts and icon name below.
		Button("Button_LEFT", dialog, "");
		Button("Button_RIGHT", dialog, "");
		Label("Window-Caption", dialog, "");
		Label("Window-MessageText", dialog, "");
		Add<UISprite>(Obj("Window-Icon", dialog));
		DialogBox dialogBox = Add<DialogBox>(dialog);
		dialogBox.caption = "QUIT";
		dialogBox.messageText = "Leave the game?";
		dialogBox.leftButtonText = "NO";
		dialogBox.rightButtonText = "YES";
		dialogBox.iconSpriteName = "icon_question";

		GameObject[] bars = new GameObject[4];
		for (int i = 0; i < bars.Length; i++)
		{
			// Bars stand 20 units apart from x 0 at y -100, with starting heights 25, 50, 75 and
			// 100.
			bars[i] = Obj("Histogram_" + i, screen, 20 * i, -100);
			Add<UISprite>(bars[i]);
			HistogramItem item = Add<HistogramItem>(bars[i]);
			item.heightValue = 25 * (i + 1);
			item.fallingTime = 1;
		}
		Add<TestHistogramButton>(Button("Button_Histogram", screen, "NEW VALUES")).histograms = bars;

		GameObject led = Obj("LED_Display", screen);
		LED_BinaryNumber number = Add<LED_BinaryNumber>(led);
		System.Action<bool>[] setBits = { number.SetBit_0, number.SetBit_1, number.SetBit_2, number.SetBit_3, number.SetBit_4, number.SetBit_5, number.SetBit_6, number.SetBit_7 };
		for (int i = 0; i < 8; i++)
		{
			GameObject bit = Obj("LED_bit_" + i, led);
			Add<UISprite>(bit);
			Label("Label", bit, "ON");
			GameObject toggleObj = Obj("Toggle_Bit" + i, screen);
			Add<BoxCollider>(toggleObj);
			UIToggle toggle = Add<UIToggle>(toggleObj);
			// The delegate is copied into a local inside the loop so each toggle's lambda keeps
			// its own bit. Capturing i instead would make every lambda read the loop variable
			// after it reached 8, past the array's end.
			System.Action<bool> setBit = setBits[i];
			EventDelegate.Add(toggle.onChange, () => setBit(toggle.value));
		}

		GameObject clock = Obj("Clock", screen);
		AnalogClock hands = Add<AnalogClock>(clock);
		hands.smallHand = Add<UISprite>(Obj("Hand_Hours", clock));
		hands.bigHand = Add<UISprite>(Obj("Hand_Minutes", clock));
		hands.secondsHand = Add<UISprite>(Obj("Hand_Seconds", clock));
		// The clock starts at 10:59:58.
		hands.hours = 10;
		hands.minutes = 59;
		hands.seconds = 58;

		GameObject spinner = Obj("Spinner", screen);
		Add<UISprite>(spinner);
		// A positive delta, opposite in sign to the loading screen's spinner.
		Add<CLoadingSpinner>(spinner).m_AngleDegDelta = 6;
		GameObject flicker = Obj("Sprite_Flicker", screen);
		Add<UISprite>(flicker);
		Add<CFlickeringSprite>(flicker);

		GameObject holder = Obj("Faders", screen);
		GameObject fader = Obj("Panel_Fader", holder);
		Add<UIPanel>(fader);
		Add<CFaderOn>(fader);
		Label("Label_Fader", fader, "FADING AWAY");
		TweenAlpha fade = Add<TweenAlpha>(fader);
		fade.from = 1;
		fade.to = 0;
		fade.duration = 1;
		// FADE reactivates the fader and restarts the tween from the beginning. Each click then
		// fades from alpha 1 to 0 over one second, even after an earlier fade has finished.
		Button("Button_Fade", screen, "FADE", () =>
		{
			fader.SetActive(true);
			fade.ResetToBeginning();
			fade.PlayForward();
		});

		GameObject tapFx = Prefab("FX_Tap");
		Add<UISprite>(tapFx);
		Add<CTapZoneAnimation>(tapFx).m_TimeToLive = 0.5f;
		// Each click puts a new copy of the tap effect under the screen, and it lives 0.5 seconds.
		Button("Button_TapEffect", screen, "TAP EFFECT", () => Object.Instantiate(tapFx, screen.transform));

		GameObject androidOnly = Obj("AndroidOnly", screen);
		Label("Label_AndroidOnly", androidOnly, "ANDROID ONLY");
		Add<CAndroidDisable>(androidOnly);
		Add<FilePicker_ButtonClose>(Button("Button_FilePickerClose", screen, "CLOSE FILE PICKER"));

		// The 3D world's lightmaps, and a second camera that follows the main one
		CSetLightmaps lightmaps = Add<CSetLightmaps>(Obj("Lightmaps", m_World));
		// One 4×4 texture each for the near and far lightmaps, plus a new LightProbes object.
		lightmaps.m_LightmapTexturesNear = new[] { new Texture2D(4, 4) };
		lightmaps.m_LightmapTexturesFar = new[] { new Texture2D(4, 4) };
		lightmaps.m_LightProbeData = new LightProbes();
		GameObject follow = Obj("Camera_Follow", m_World);
		Add<Camera>(follow).enabled = false;
		CCopyCameraDetails copy = Add<CCopyCameraDetails>(follow);
		// The reference is the first Camera under m_World that is not on Camera_Follow, counting
		// inactive ones; it is null if there is none. The follow object's own Camera starts
		// disabled.
		copy.m_ReferenceCamera = m_World.GetComponentsInChildren<Camera>(true).FirstOrDefault(c => c.gameObject != follow);
	}
}
