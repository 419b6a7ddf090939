// The scenes of the game, which Unity loads from scene files that are not here: each builder creates a scene's
// root objects with the components that the code path reaches, and fills their inspector fields with plain objects
// (a child object named after the field holding the field's component). Missing art stays blank.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("LoginScene", BuildLoginScene);
        EngineHost.RegisterScene("PVELoadingScene", () => Root<PVELoading_zh>("PVELoading"));
        EngineHost.RegisterScene("UIScene", BuildUIScene);
        EngineHost.RegisterScene("PVPLoadingScene", () => BuildPVPLoadingScene());
        EngineHost.RegisterScene("GameScene", () => BuildGameScene());
    }

    static void BuildLoginScene()
    {
        // The kept-alive object is in the scene once: when the login scene comes back, the first one lives on.
        if (UnityEngine.Object.FindObjectOfType<ClientMain>() == null)
        {
            Root<ClientMain>("ClientMain").gameObject.AddComponent<GameSystem>();
        }
        // The offline banner that KBEMgr.ShowOffline loads and plays.
        LoadedPrefab<Animation>("NetworkOffline/Offline", a => { });
        Root<LORVOTEC>("LORVOTEC");
        UILogin login = Root<UILogin>("UILogin", l =>
        {
            // The nine test-account buttons, each with the text that UILogin names.
            l.btns = new tk2dUIItem[9];
            for (int i = 0; i < l.btns.Length; i++)
            {
                l.btns[i] = Child<tk2dUIItem>(l.btnContent.transform, "Btn_" + i);
                Child<TextMesh>(l.btns[i].transform, "Text");
            }
            l.Btn_other.transform.parent = l.btnContent.transform;
            l.Btn_qudao.transform.parent = l.btnContent.transform;
        });
        Root<TVCtrl_Login>("TVCtrl_Login", t => t.TVCursorTrans.gameObject.AddComponent<MeshRenderer>());
        Root<NoticeManager>("NoticeManager");
    }

    static void BuildUIScene()
    {
        UISceneManager ui = Root<UISceneManager>("UISceneManager", u =>
        {
            MainSceneManager main = Child<MainSceneManager>(u.transform, "MainScene");
            foreach (string path in new[] { "Anchor (MiddleLeft)/HeadMenu", "Anchor (MiddleCenter)/MidInfo/RankInfo", "Anchor (MiddleCenter)/MidInfo/Credit", "Anchor (MiddleCenter)/MidInfo/PetInfo", "Anchor (MiddleCenter)/MidInfo/Pet", "Anchor (LowerCenter)/StartButton" })
            {
                Path(main.transform, path);
            }
            Path(main.LevelHintPanel, "MaskBG");
            Path(main.LevelHintPanel, "Panel");
            Child<MeshRenderer>(main.CharacterPre.transform, "Shadow");
            Child<tk2dSprite>(main.PetBtn.transform, "NameSprite");
            Child<tk2dSprite>(main.ClothesBtn.transform, "NameSprite");
            // The sub-screens, in EScene order.
            u.Scenes = new SceneModuleMove[] { main, Child<CharacterSceneManager>(u.transform, "CharacterScene"), Child<TaskSceneManager>(u.transform, "TaskScene"),
                Child<SettingSceneManager>(u.transform, "SettingScene"), Child<ShopSceneManager>(u.transform, "ShopScene"), Child<LuckyDrawManager>(u.transform, "LuckyDrawScene"),
                Child<RoomPlayerManager>(u.transform, "RoomScene"), Child<RankManager>(u.transform, "RankScene"), Child<MailManager>(u.transform, "MailScene") };
            BuildCharacterParts(u);
            BuildShopParts(u);
            BuildSocialParts(u);
            BuildRoomParts(u);
        });
        // The lobby guide's overlay and its naming panel, loaded from Resources on first use.
        EngineHost.RegisterPrefab("Guide/GuideInUICtrl", go =>
        {
            go.AddComponent<GuideInUICtrl>();
            Child<tk2dSprite>(go.transform, "MaskBG");
            Child<tk2dUIItem>(go.transform, "TargetBtn");
            Child<Transform>(go.transform, "Finger");
            Transform dialog = Child<Transform>(go.transform, "Dialog");
            Child<EasyFontTextMesh>(dialog, "word");
            Child<tk2dSprite>(dialog, "HeadSprite");
            Child<tk2dUIItem>(dialog, "DialogBtn");
        });
        EngineHost.RegisterPrefab("Guide/GetPlayerName", go => Fill(go.AddComponent<GetPlayerName>(), 2));
    }

    // Each part of the lobby (the pages and panels of a group of jobs) is built in its own file.
    static partial void BuildCharacterParts(UISceneManager ui);
    static partial void BuildShopParts(UISceneManager ui);
    static partial void BuildSocialParts(UISceneManager ui);
    static partial void BuildRoomParts(UISceneManager ui);
    static partial void BuildPVPLoadingScene();
    static partial void BuildGameScene();

    /// <summary>A root object holding T, its fields filled; what set adds is there before Awake runs.</summary>
    public static T Root<T>(string name, Action<T> set = null) where T : Component
    {
        GameObject go = new GameObject(name);
        T c = go.AddComponent<T>();
        Fill(c, 3);
        if (set != null)
        {
            set(c);
        }
        return c;
    }

    public static T Child<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        Fill(c, 2);
        return c;
    }

    /// <summary>The component T on the object at path under parent (made as needed, its fields filled).</summary>
    public static T At<T>(Transform parent, string path) where T : Component
    {
        Transform t = Path(parent, path);
        T c = t.GetComponent<T>();
        if (c == null)
        {
            c = t.gameObject.AddComponent<T>();
            Fill(c, 1);
        }
        return c;
    }

    /// <summary>A button with its sprite at path under parent.</summary>
    public static tk2dUIItem SpriteButton(Transform parent, string path)
    {
        tk2dUIItem b = At<tk2dUIItem>(parent, path);
        if (b.GetComponent<tk2dSprite>() == null)
        {
            b.gameObject.AddComponent<tk2dSprite>();
        }
        return b;
    }

    /// <summary>The prefab Resources.Load(path) gives, holding T, built by build.</summary>
    public static T LoadedPrefab<T>(string path, Action<T> build) where T : Component
    {
        EngineHost.RegisterPrefab(path, go => build(go.AddComponent<T>()));
        return ((GameObject)Resources.Load(path)).GetComponent<T>();
    }

    public static Transform Path(Transform root, string path)
    {
        foreach (string part in path.Split('/'))
        {
            Transform next = root.FindChild(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.parent = root;
            }
            root = next;
        }
        return root;
    }

    /// <summary>Sets each empty inspector field (public or [SerializeField]) of c to a plain object: a child object
    /// named after the field with the field's component, a new asset (font, clip, material) or [Serializable] object,
    /// an empty array, list or string, as Unity's scene loading leaves them.</summary>
    public static void Fill(Component c, int depth)
    {
        for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null)
                {
                    continue;
                }
                Type ft = f.FieldType;
                if (ft.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                }
                else if (ft == typeof(string) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)))
                {
                    f.SetValue(c, ft == typeof(string) ? "" : Activator.CreateInstance(ft));
                }
                else if (ft == typeof(GameObject) || ft == typeof(Transform))
                {
                    GameObject go = new GameObject(f.Name);
                    go.transform.parent = c.transform;
                    f.SetValue(c, ft == typeof(GameObject) ? (object)go : go.transform);
                }
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    Type made = ft == typeof(Renderer) ? typeof(MeshRenderer) : ft;
                    if (made.IsAbstract)
                    {
                        continue;
                    }
                    GameObject go = new GameObject(f.Name);
                    go.transform.parent = c.transform;
                    Component part = go.AddComponent(made);
                    f.SetValue(c, part);
                    if (depth > 0)
                    {
                        Fill(part, depth - 1);
                    }
                }
                else if ((typeof(UnityEngine.Object).IsAssignableFrom(ft) || (ft.IsClass && ft.IsSerializable && ft.Assembly == t.Assembly)) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }
    }

    /// <summary>TVCtrl_UI's entry for a TV scene (CheckSwitchBtnList): keys 0-3 are the scene's links that the top bar's
    /// first four buttons lead down to, key 4 the one that takes the cursor; -1 leaves one as it is.</summary>
    static void TVSwitch(TVCtrl_UI tv, int scene, params int[] keys)
    {
        tv.CheckSwitchBtnList.Add(new TVCtrl_UI.checkSwitchBtn { sceneKey = scene, keyArr = keys });
    }
}
