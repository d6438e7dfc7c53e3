// The online services: the social popup (SCREEN_Social, the Facebook stand-in), the server login
// panel's button, the news banner on the main menu (CPromotionQuery, the Parse stand-in's
// promotion), the intro movie (CPromoButton), and the analytics, ads and game-centre settings.
using UnityEngine;

public partial class Scene
{
	void BuildOnline()
	{
		GameObject gm = m_GameManagerObj;
		CSocialManager social = gm.GetComponent<CSocialManager>();
		// The pages of data/facebook.json: the player likes the game's and the character's pages
		social.pageIdBBDC = "200001";
		social.pageIdBettyBoop = "200002";
		social.pageIdFowlMoon = "200003";
		gm.GetComponent<CAnalytics>().m_MixpanelToken = "stand-in-token";
		CAds ads = gm.GetComponent<CAds>();
		ads.m_AndroidAppId = "stand-in-app";
		ads.m_AndroidAppSignature = "stand-in-signature";

		// Social popup: connect, like the pages, the trailer, and the posts
		GameObject screen = Screen("SCREEN_Social", m_UI);
		Add<CMenuScreenBuilder>(screen).m_ScreenDisplayName = "SOCIAL";
		AddBackButton(screen);
		Button("Button_Social", m_ScreenMain, "SOCIAL", () => MenuManager.Instance.NavigateTo(screen, m_ScreenMain));
		GameObject content = Obj("Content", screen);
		CFacebookButtons buttons = Add<CFacebookButtons>(content);
		buttons.m_FacebookConnect = Button("Button_Facebook", content, "FACEBOOK", buttons.ClickFacebook);
		buttons.m_PopupBG = Obj("Sprite_SocialPopup", content);
		Add<UISprite>(buttons.m_PopupBG);
		buttons.m_LikeBBDC = Button("Button_LikeGame", content, "LIKE THE GAME", buttons.LikeBBDC);
		buttons.m_LikeBettyBoop = Button("Button_LikeCharacter", content, "LIKE THE STAR", buttons.LikeBettyBoop);
		buttons.m_LikeMelvaRel = Button("Button_LikeStudio", content, "LIKE THE STUDIO", buttons.LikeMelvaRel);
		CStatReference status = StatLabel("Label_FacebookStatus", content, eKey.BOOL_FacebookLoggedIn, eSTAT_TYPES.BOOL, "");
		status.m_True = "CONNECTED";
		status.m_False = "NOT CONNECTED";
		StatLabel("Label_LikedGame", content, eKey.BOOL_FacebookLikedBBDC, eSTAT_TYPES.BOOL, "").m_True = "YOU LIKE THE GAME";
		StatLabel("Label_LikedCharacter", content, eKey.BOOL_FacebookLikedBettyBoop, eSTAT_TYPES.BOOL, "").m_True = "YOU LIKE THE STAR";
		StatLabel("Label_LikedStudio", content, eKey.BOOL_FacebookLikedFowlMoon, eSTAT_TYPES.BOOL, "").m_True = "YOU LIKE THE STUDIO";
		Button("Button_Trailer", content, "WATCH THE TRAILER", buttons.YouTube);
		Button("Button_PostProgress", content, "SHARE MY SCORE", social.FBProgressFeed);
		MessageButton("Button_PostScore", content, "POST HIGH SCORE", gm, "onScoreClicked");
		MessageButton("Button_Brag", content, "BRAG", gm, "onBragClicked");
		MessageButton("Button_Invite", content, "INVITE FRIENDS", gm, "onInviteClicked");
		Button("Button_Screenshot", content, "POST A SCREENSHOT", () => social.StartCoroutine("TakeScreenshot"));
		Button("Button_FacebookLogout", content, "LOG OUT", social.FBDisconnect);

		// The server login panel CServerManager draws (IMGUI) while Panel_ServerLogin is on; each
		// opening starts at its menu, as a newly made panel does
		CServerManager server = gm.GetComponent<CServerManager>();
		Button("Button_ServerLogin", m_ScreenOptions, "SERVER LOGIN", () =>
		{
			server.m_State = CServerManager.eLoginState.MENU;
			m_ServerPanel.SetActive(!m_ServerPanel.activeSelf);
		});

		// Game centre and ads
		Button("Button_Achievements", m_ScreenOptions, "ACHIEVEMENTS", () => CGameCenter.Instance.ShowAchievements());

		// News banner: the promotion's picture and a button opening its link
		GameObject news = Obj("Widget_News", m_ScreenMain);
		Add<UISprite>(news);
		CPromotionQuery promo = Add<CPromotionQuery>(news);
		promo.m_UITexture = Add<UITexture>(Obj("Texture_News", news));
		promo.m_ButtonLink = Button("Button_NewsLink", news, "", promo.ShowHTML5Overlay);
		promo.m_ButtonLinkLabel = promo.m_ButtonLink.transform.Find("Label").GetComponent<UILabel>();

		// The intro movie, then on to the menus; each press makes it anew
		GameObject intro = Obj("PromoIntro", m_UI);
		intro.SetActive(false);
		CPromoButton movie = Add<CPromoButton>(intro);
		movie.m_IntroMovieFilename = "intro.mp4";
		movie.m_ButtonContinue = Button("Button_IntroContinue", intro, "CONTINUE");
		movie.m_ButtonMainMenu = Button("Button_IntroMainMenu", intro, "MAIN MENU");
		Engine.Keep(intro);
		Button("Button_Intro", m_ScreenMain, "WATCH THE INTRO", () =>
		{
			Engine.MakeAnew(intro);
			intro.SetActive(true);
		});
	}
}
