// The PVP room screen of the lobby (ui.Scenes[6]: the room's players, its buttons, camera and chat), the arena's mode
// panel (PVPOptionMgr) over the lobby, and PVPLoadingScene, which Unity loads from scene files that are not here.
// Children the code finds by path, arrays it indexes and the prefabs it spawns are made here; missing art stays blank.
using UnityEngine;

public static partial class Scenes
{
    static partial void BuildRoomParts(UISceneManager ui)
    {
        RoomPlayerManager room = (RoomPlayerManager)ui.Scenes[(int)EScene.pvpRoom];
        Path(room.transform, "RoomInfoPanel/Buttons");
        room.roomPlayerPrefab = Template(room.roomPlayerPrefab, room.transform, "RoomPlayerObj", RoomPlayerCard);
        room.roomPlayerPos = PlayerSlots(room.transform);

        RoomControl control = Child<RoomControl>(Path(room.transform, "RoomInfoPanel"), "RoomControl");
        control.countDownEffectPre = Template(control.countDownEffectPre, control.transform, "CountDownEffect", null);
        Child<tk2dClippedSprite>(control.cancelMatchBtn.transform, "CDSprite");
        Child<Camera3DCtrl>(room.transform, "Camera3DCtrl");

        // The room's chat: one tab and one panel per chat channel (world, room, friend).
        PVPRoomChatCtrl chat = Child<PVPRoomChatCtrl>(control.chatPanelTrans, "PVPRoomChat");
        chat.changePanelBtns = new tk2dUIItem[3];
        chat.chatPanels = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            chat.changePanelBtns[i] = Child<tk2dUIItem>(chat.transform, "ChangePanelBtn_" + i);
            chat.changePanelBtns[i].gameObject.AddComponent<tk2dSprite>();
            Child<tk2dSprite>(chat.changePanelBtns[i].transform, "Sprite");
            chat.chatPanels[i] = Path(chat.transform, "ChatPanels/Panel_" + i);
        }

        // The arena's mode panel, laid over the lobby and moved in by OpenPanel.
        PVPOptionMgr option = Child<PVPOptionMgr>(ui.transform, "PVPOptionMgr");
        Path(option.transform, "Panel");
        option.transform.localPosition = Vector3.right * 30f;
        option.optionItemPre = Template(option.optionItemPre, option.transform, "PVPOptionItem", item =>
        {
            item.awardBars = new Transform[3];
            for (int i = 0; i < item.awardBars.Length; i++)
            {
                item.awardBars[i] = Path(item.transform, "Awards/AwardBar_" + i);
                Child<tk2dSprite>(item.awardBars[i], "PriceSprite");
                Child<tk2dTextMesh>(item.awardBars[i], "ValueText");
            }
            foreach (string part in new[] { "BG", "PriceSprite", "NameSprite", "Shuxian" })
            {
                Child<tk2dSprite>(item.enterBtn.transform, part);
            }
            Child<TextMesh>(item.enterBtn.transform, "PriceText");
        });
        RoomTVLinks(control, chat);
    }

    /// <summary>The TV remote's links of the room screen (scene 6): the room buttons in TeamUIBtnIndex order, then the
    /// chat's buttons, with the slots from 13 that the quick phrases and from 21 that the quick pictures take.</summary>
    static void RoomTVLinks(RoomControl control, PVPRoomChatCtrl chat)
    {
        TVCtrl_UI tv = Object.FindObjectOfType<TVCtrl_UI>();
        if (tv == null)
        {
            return;
        }
        tk2dUIItem[] keys = { control.matchPlayerBtn, control.cancelMatchBtn, control.matchPlayerBtn, control.cancelMatchBtn, control.waitMatchPlayerBtn,
            control.inviteFriendBtn, control.changeMapBtn, chat.chatMsgBtn, chat.sendBtn, chat.closeChatPanelBtn };
        SceneBtnArr links = tv.scenesArr[(int)EScene.pvpRoom];
        links.btnArr = new System.Collections.Generic.List<BtnLink>();
        for (int i = 0; i < 21 + QuickChatControl.quickImgNum; i++)
        {
            links.btnArr.Add(new BtnLink { keyBtn = i < keys.Length ? keys[i] : null });
        }
    }

    static partial void BuildPVPLoadingScene()
    {
        Root<PVPLoading_zh>("PVPLoading");
        Root<PVPLoadCreateCharacter>("PVPLoadCreateCharacter", c =>
        {
            c.roomPlayerPrefab = Template(c.roomPlayerPrefab, c.transform, "PVPLoadPlayerObj", p => Racer(p.roleObj));
            c.roomPlayerPos = PlayerSlots(c.transform);
        });
    }

    /// <summary>A room player's card: the kick button sits on its own backing sprite, the racer two levels down.</summary>
    static void RoomPlayerCard(RoomPlayerObj p)
    {
        tk2dSprite kickBG = Child<tk2dSprite>(p.transform, "KickFriend");
        p.kickFriendBtn.transform.parent = kickBG.transform;
        p.roleObj.transform.parent = Path(p.transform, "Role");
        // A room racer: tapping its head or body pokes the player on that card.
        p.roleObj.characterType = CharacterAnimationControl.CharacterType.room;
        Racer(p.roleObj);
    }

    /// <summary>The racer shown on a card: its LWF parts, shadow, running effect and the buttons it is tapped by.</summary>
    static void Racer(CharacterAnimationControl role)
    {
        CharacterSpriteAnimationHelperLWF lwf = role.gameObject.AddComponent<CharacterSpriteAnimationHelperLWF>();
        role.gameObject.AddComponent<CharacterAnimation>();
        foreach (string part in new[] { "Shadow", "BodyAnimatedLWFSprite", "HeadAnimatedLWFSprite", "FaceAnimatedLWFSprite", "HatAnimatedLwfSprite" })
        {
            Child<MeshRenderer>(role.transform, part);
        }
        lwf.lwfSprite = role.transform.FindChild("BodyAnimatedLWFSprite").gameObject.AddComponent<LWFPlayerAnimatedSprite>();
        lwf.lwfSpriteHead = role.transform.FindChild("HeadAnimatedLWFSprite").gameObject.AddComponent<LWFPlayerAnimatedSprite>();
        Path(role.transform, "RunningEffect");
    }

    /// <summary>The four places a player stands in (a row in a group, as the screen adaptation moves them), each
    /// with its background card.</summary>
    static Transform[] PlayerSlots(Transform parent)
    {
        Transform[] slots = new Transform[4];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = Path(parent, "Players/Row/Pos_" + i);
            Child<tk2dSprite>(slots[i], "BG");
        }
        return slots;
    }

    /// <summary>A prefab the code spawns: an inactive object (as a prefab asset is not in the scene) whose copies
    /// are made active by the pool. It replaces the plain object the field was filled with.</summary>
    static T Template<T>(T filled, Transform parent, string name, System.Action<T> set) where T : Component
    {
        if (filled != null)
        {
            Object.DestroyImmediate(filled.gameObject);
        }
        T t = Child<T>(parent, name);
        if (set != null)
        {
            set(t);
        }
        t.gameObject.SetActive(false);
        return t;
    }
}
