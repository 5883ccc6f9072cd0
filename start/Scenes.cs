/*
 * Builds every game scene in code. Register gives SceneManager one build action per SceneList
 * entry, and each action makes the scene's objects through Root, UIRoot and Child. Root objects
 * gather, inactive, in the shared s_roots list. Add's wrapper then switches them on in the order
 * they were made, once the build action returns, so components wake only after the whole scene
 * exists. Lobby views and popups get their numbers through Number, which writes the private fields
 * by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    // What each scene of SceneList holds, as far as the code names it: the root objects and their
    // root components, and the views those roots look up. Deeper scene content (a view's numbered
    // parts, art) is not written: a view that misses it throws, the engine logs it and goes on.
    public static class Scenes
    {
        // Objects are built inactive and switched on together once the scene is in place, so
        // Awake finds the scene's other objects, as Unity's scene load does.
        static readonly List<GameObject> s_roots = new List<GameObject>();

        /// <summary>
        /// Must run before any SceneManager.LoadScene call, as Program does. A scene's build action
        /// runs again on every load of that scene, so its objects are made fresh each time.
        /// </summary>
        public static void Register()
        {
            Add(SceneList.Logo, () =>
            {
                // PJConfig gets its own root, made before the UI root, so it is first in s_roots
                // and is switched on first.
                Root("PJConfig", typeof(PJConfig));
                // The view is created active, but its components do not wake until the inactive UI
                // root above it is switched on.
                Child(UIRoot(typeof(LogoUIRoot)), "1_LogoView", true, typeof(LogoView));
            });
            Add(SceneList.Login, () => Child(UIRoot(typeof(LoginUIRoot)), "1_LoginView", true, typeof(LoginView)));
            // Loading has no child view: the UI root carries the Loading component itself.
            Add(SceneList.Loading, () => UIRoot(typeof(Loading)));
            Add(SceneList.StartUp, () => Child(UIRoot(typeof(StartUpUIRoot)), "1_StartUpView", true, typeof(StartUpView)));
            Add(SceneList.Synopsis, () => Child(UIRoot(typeof(SynopsisUIRoot)), "1_SynopsisView", true, typeof(SynopsisView)));
            Add(SceneList.Lobby, Lobby);
            // The three battle scenes differ only in the field root type and the battle UI root
            // type handed to InGame.
            Add(SceneList.SingleInGame, () => InGame(typeof(SingleBattleFieldRoot), typeof(SingleInGameUIRoot)));
            Add(SceneList.MultiInGame, () => InGame(typeof(MultiBattleFieldRoot), typeof(MultiInGameUIRoot)));
            Add(SceneList.ReplayInGame, () => InGame(typeof(ReplayBattleFieldRoot), typeof(ReplayInGameUIRoot)));
        }

        // The lobby's 3D root, and under "UI Root" the top bar, the chat and every view and popup,
        // inactive, carrying the number the code finds it by (a serialized field in the scene).
        static void Lobby()
        {
            Root("LobbyMain", typeof(LobbyMain));
            GameObject ui = UIRoot(typeof(LobbyUIRoot));
            // FixedUI and ChattingView are active children, so they wake when the UI root is
            // switched on; the numbered views and popups below stay inactive.
            Child(ui, "FixedUI", true, typeof(FixedUI));
            Child(ui, "ChattingView", true, typeof(ChattingView));
            // Views are named after their class, and each is numbered through ContentsUIBase's
            // private field.
            foreach (var (no, type) in Views)
                Number(Child(ui, type.Name, false, type), typeof(ContentsUIBase), "_viewNo", no);
            // Popups are named after their number, not their class, so several popups sharing a
            // class, such as UIMultiPurposePopup, still get distinct names.
            foreach (var (no, type) in Popups)
                Number(Child(ui, no.ToString(), false, type), typeof(PopupBase), "_popupNo", no);
        }

        // The field root, then "UI Root" whose parts 1 (the battle UI root) and 2 (the progress
        // panel) BattleFieldRootBase looks up by number. UI Root goes first: the field's Awake finds it.
        static void InGame(Type fieldRoot, Type uiRoot)
        {
            // Called without arguments, this UI root carries only the UIRoot component.
            GameObject ui = UIRoot();
            Child(ui, "1_InGameUIRoot", true, uiRoot);
            // Part 2 needs only a UIPanel; the numeric prefixes of both names are the part numbers
            // the comment above refers to.
            Child(ui, "2_ProgressRoot", true, typeof(UIPanel));
            Root("BattleFieldRoot", fieldRoot);
        }

        /// <summary>
        /// Each view number paired with the class placed under UI Root for it; this order is the
        /// order in which the views are created as siblings.
        /// </summary>
        static readonly (UIViewNo, Type)[] Views =
        {
            (UIViewNo.kContentsMainView, typeof(ContentsMainView)),
            (UIViewNo.kDeckView, typeof(DeckInfoView)),
            (UIViewNo.kPlayerRankingInfoListView, typeof(PlayerRankingInfoListView)),
            (UIViewNo.kKingdomRankingInfoListView, typeof(KingdomRankingInfoListView)),
            (UIViewNo.kKingdomView, typeof(KingdomView)),
            (UIViewNo.kKingdomMainView, typeof(KingdomMainView)),
            (UIViewNo.kKingdomCreateView, typeof(KingdomCreateView)),
            (UIViewNo.kKingdomSearchView, typeof(KingdomSearchView)),
            (UIViewNo.kKingdomBattleInfoView, typeof(KingdomBattleInfoView)),
            (UIViewNo.kKingdomDeckSettingView, typeof(KingdomDeckSettingView)),
            (UIViewNo.kKingdomCardListView, typeof(KingdomCardListView)),
            (UIViewNo.kKingdomCardDetailView, typeof(KingdomCardDetailView)),
            (UIViewNo.kKingdomHallOfFameView, typeof(KingdomHallOfFameListView)),
            (UIViewNo.kKingdomHallOfFameDetailView, typeof(KingdomHallOfFameDetailListView)),
            (UIViewNo.kKingdomInfoView, typeof(KingdomInfoListView)),
            (UIViewNo.kKingdomDetailInfoView, typeof(KingdomDetailInfoListView)),
            (UIViewNo.kKingdomSettingView, typeof(KingdomSettingView)),
            (UIViewNo.kKingdomBattleRewardInfoView, typeof(KingdomBattleRewardInfoView)),
            (UIViewNo.kKingdomBattlePersonalRewardView, typeof(KingdomBattlePersonalRewardView)),
            (UIViewNo.kKingdomBattleKingdomRewardView, typeof(KingdomBattleKingdomRewardView)),
            (UIViewNo.kShopView, typeof(ShopView)),
            (UIViewNo.kAchievementsView, typeof(AchievementsView)),
            (UIViewNo.kRecordRoomView, typeof(RecordRoomView)),
            (UIViewNo.kBmoGameView, typeof(BmoGameView)),
        };

        // Each number with the class its callers cast it to; a class used under several numbers
        // stands once per number.
        static readonly (UIPopupNo, Type)[] Popups =
        {
            (UIPopupNo.kMatchingPopup, typeof(MatchingPopup)),
            (UIPopupNo.kProfilePopup, typeof(ProfilePopup)),
            (UIPopupNo.kEmoticonSelectPopup, typeof(EmoticonSelectPopup)),
            (UIPopupNo.kUserCardInfoPopup, typeof(UserCardInfoPopup)),
            (UIPopupNo.kUserCardInfoPopupWithoutButton, typeof(UserCardInfoPopup)),
            (UIPopupNo.kUserCardSpecialInfoPopup, typeof(UserCardSpecialInfoPopup)),
            (UIPopupNo.kUserCardInfoFindablePopup, typeof(UserCardInfoPopup)),
            (UIPopupNo.kCardLevelUpPopup, typeof(CardLevelUpPopup)),
            (UIPopupNo.kShopBuyCardPopup, typeof(ShopBuyCardPopup)),
            (UIPopupNo.kShopBuyBoosterPackPopup, typeof(ShopBuyBoosterPackPopup)),
            (UIPopupNo.kShopBuyPackagePopup, typeof(ShopBuyPackagePopup)),
            (UIPopupNo.kShopGetSpecialPopup, typeof(ShopGetSpecialPopup)),
            (UIPopupNo.kShopGetEmoticonPopup, typeof(ShopGetEmoticonPopup)),
            (UIPopupNo.kDonationPopup, typeof(DonationSelectPopup)),
            (UIPopupNo.kDonatedCardPopup, typeof(DonatedCardPopup)),
            (UIPopupNo.kLocationSelectPopup, typeof(LocationSelectPopup)),
            (UIPopupNo.kLanguageSelectPopup, typeof(LanguageSelectPopup)),
            (UIPopupNo.kSoundSelectPopup, typeof(SoundSelectPopup)),
            (UIPopupNo.kSocialPopup, typeof(SocialPopup)),
            (UIPopupNo.kFriendBattleFormPopup, typeof(FriendBattleFormPopup)),
            (UIPopupNo.kGameSettingOptionPopup, typeof(GameOptionSettingPopup)),
            (UIPopupNo.kGameAccountOptionPopup, typeof(GameOptionAccountPopup)),
            (UIPopupNo.kBuyPopup, typeof(UIMultiPurposePopup)),
            (UIPopupNo.kKingdomMarkSettingPopup, typeof(KingdomMarkSettingPopup)),
            (UIPopupNo.kKingdomNonUnitUpgradePopup, typeof(KingdomNonUnitUpgradePopup)),
            (UIPopupNo.kKingdomCardInfoPopup, typeof(KingdomCardInfoPopup)),
            (UIPopupNo.kKingdomCardInfoPopupWithoutButton, typeof(KingdomCardInfoPopup)),
            (UIPopupNo.kKingdomCardSpecialInfoPopup, typeof(KingdomCardSpecialInfoPopup)),
            (UIPopupNo.kKingdomCardInfoPopupWithGuide, typeof(KingdomCardInfoPopup)),
            (UIPopupNo.kKingdomCardInfoPopupWithUpgrade, typeof(KingdomCardInfoPopup)),
            (UIPopupNo.kApproveKingdomPopup, typeof(ApproveKingdomPopup)),
            (UIPopupNo.kKingdomBattleDailyRewardPopup, typeof(KingdomBattleDailyRewardPopup)),
            (UIPopupNo.kKingdomBattleKingdomRewardPopup, typeof(KingdomBattleKingdomRewardPopup)),
            (UIPopupNo.kKingdomBuyPopup, typeof(UIMultiPurposePopup)),
            (UIPopupNo.kKingdomItemBuyPopup, typeof(UIMultiPurposePopup)),
            (UIPopupNo.kKingdomSpecialBuyPopup, typeof(UIMultiPurposePopup)),
            (UIPopupNo.kKingdomMessagePopup, typeof(UIMultiPurposePopup)),
            (UIPopupNo.kBoosterPackOpenPopup, typeof(PackOpenPopup)),
            (UIPopupNo.kBoosterPackInfoPopup, typeof(BoosterPackInfoPopup)),
            (UIPopupNo.kUserLevelUpPopup, typeof(UserLevelUpPopup)),
            (UIPopupNo.kWorldOpenPopup, typeof(WorldOpenPopup)),
            (UIPopupNo.kHelpPopup, typeof(HelpPopup)),
            (UIPopupNo.kHelpDetailPopup, typeof(HelpDetailPopup)),
            (UIPopupNo.kMapInfomation, typeof(MapInfomationPopup)),
            (UIPopupNo.kChangeNamePopup, typeof(ChangeNamePopup)),
            (UIPopupNo.kEventQuestPopup, typeof(EventPopup)),
            (UIPopupNo.kAgeSelectPopup, typeof(AgeSelectPopup)),
            (UIPopupNo.kSynopsisPlayPopup, typeof(SynopsisPlayPopup)),
        };

        /// <summary>
        /// Registers the scene under its SceneList value as build index and under its enum name;
        /// the lambda is what each load of that scene runs.
        /// </summary>
        static void Add(SceneList scene, Action build)
        {
            SceneManager.RegisterScene((int)scene, scene.ToString(), () =>
            {
                // s_roots is shared by all scenes, so it is emptied first; otherwise a later load
                // would switch on the previous scene's roots again.
                s_roots.Clear();
                build();
                // Loops over a copy, because a build of another scene started while these roots
                // wake would clear and refill s_roots mid-loop.
                foreach (GameObject root in s_roots.ToArray())
                    root.SetActive(true);
            });
        }

        static GameObject Root(string name, params Type[] components)
        {
            var go = new GameObject(name);
            // Deactivated before any component is added, so the components' Awake and OnEnable
            // wait until Add's wrapper switches the root on.
            go.SetActive(false);
            s_roots.Add(go);
            foreach (Type type in components)
                go.AddComponent(type);
            return go;
        }

        // NGUI's root, found by name (GameObject.Find("UI Root")) and by type (UIRoot).
        static GameObject UIRoot(params Type[] components)
        {
            // Root already adds UIRoot, so the components passed here are only the scene's own
            // root classes.
            GameObject go = Root("UI Root", typeof(UIRoot));
            foreach (Type type in components)
                go.AddComponent(type);
            return go;
        }

        static GameObject Child(GameObject parent, string name, bool active, params Type[] components)
        {
            var go = new GameObject(name);
            // Passing false keeps the child's default local transform under the parent instead of
            // preserving a world position.
            go.transform.SetParent(parent.transform, false);
            // An active child still waits for its inactive root. An inactive one stays off after
            // the root is switched on, until its own code activates it, as PopupBase.OpenPopup
            // does.
            go.SetActive(active);
            foreach (Type type in components)
                go.AddComponent(type);
            return go;
        }

        // Sets the number a view or popup carries in the scene file.
        static void Number(GameObject go, Type baseType, string field, object no) =>
            baseType.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go.GetComponent(baseType), no);
    }
}
