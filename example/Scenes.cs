// The scenes by build index, as the scene files would hold them: objects, components, prefabs and
// field values. Effects and meshes are empty placeholder objects.
using TMPro;
using UnityEngine;
using ValraTix;

public static class Scenes
{
    public static void Build(int index)
    {
        switch (index)
        {
            case 0: Menu(); break;
            case 1: Game(); break;
            case 2: ForceShield(); break;
            case 3: PostProcess(); break;
            case 4: GpuInstancing(); break;
            case 5: SpriteMask(); break;
        }
    }

    static GameObject Make(string name, Vector3 localPosition = default, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Panel(string name, bool active, string label)
    {
        var panel = Make(name);
        panel.SetActive(active);
        Text(name + "Text", label, true, panel.transform);
        return panel;
    }

    static TMP_Text Text(string name, string text, bool enabled = true, Transform parent = null)
    {
        var t = Make(name, default, parent).AddComponent<TMP_Text>();
        t.text = text;
        t.enabled = enabled;
        return t;
    }

    static void Menu()
    {
        var gm = Make("GameManager").AddComponent<GameManager>();
        gm.m_MainMenu = Panel("MainMenu", true, "Play | Commands | Quit");
        gm.m_CommandesMenu = Panel("CommandesMenu", false, "Move: axes | Dash: Fire1 | Take and attach: Fire2 | Back");
    }

    static MemberManager Member(MemberObject.MemberType type)
    {
        var go = Make(type.ToString());
        go.tag = "BodyPart";
        go.layer = 9;
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>().radius = 0.3f;
        var member = go.AddComponent<MemberManager>();
        member.m_MemberType = new MemberObject { m_Memberchoice = type };
        Host.MakeAsset(go);
        return member;
    }

    static void Game()
    {
        var gm = Make("GameManager").AddComponent<GameManager>();
        gm.m_StartTime = 60;
        gm.m_ScoreText = Text("ScoreText", "0");
        gm.m_ScoreText1 = Text("ScoreText1", "0");
        gm.m_Three = Text("Three", "3", false);
        gm.m_Two = Text("Two", "2", false);
        gm.m_One = Text("One", "1", false);
        gm.m_CountDownobj = Make("CountDownobj");
        gm.m_CountDown = Text("CountDown", "60", true, gm.m_CountDownobj.transform);
        gm.m_EndScore = Panel("EndScore", false, "Time is up | Restart | Quit");

        var player = Make("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        player.AddComponent<SphereCollider>();
        player.AddComponent<PlayerMove>().CarryPos = new Vector3(0, 2.2f, 0);

        var camera = MainCamera(new Vector3(0, 12, -10)).gameObject;
        camera.transform.rotation = Quaternion.Euler(50, 0, 0);
        var follow = camera.AddComponent<CameraManager>();
        follow.m_CamOffset = new Vector3(0, 12, -10);
        follow.m_FollowSpeed = 0.1f;

        var spawner = Make("MemberSpawner").AddComponent<MemberSpawner>();
        spawner.m_MemberAmount = 10;
        spawner.m_Head = Member(MemberObject.MemberType.Head).transform;
        spawner.m_LeftArm = Member(MemberObject.MemberType.LeftArm).transform;
        spawner.m_RightArm = Member(MemberObject.MemberType.RightArm).transform;
        spawner.m_LeftLeg = Member(MemberObject.MemberType.LeftLeg).transform;
        spawner.m_RightLeg = Member(MemberObject.MemberType.RightLeg).transform;

        // The body that slides out of a fridge, its slots laid out along its length.
        var body = Make("DeadBody");
        var bm = body.AddComponent<BodyManager>();
        bm.m_MinDistance = 2;
        bm.m_Torso = Member(MemberObject.MemberType.Torso);
        bm.m_10pointvfx = Host.MakeAsset(Make("10PointsVFX"));
        bm.m_50pointvfx = Host.MakeAsset(Make("50PointsVFX"));
        bm.m_HeadPos = Make("HeadPos", new Vector3(0, 0, 0.8f), body.transform).transform;
        bm.m_LeftArmPos = Make("LeftArmPos", new Vector3(-0.4f, 0, 0.4f), body.transform).transform;
        bm.m_RightArmPos = Make("RightArmPos", new Vector3(0.4f, 0, 0.4f), body.transform).transform;
        bm.m_LeftLegPos = Make("LeftLegPos", new Vector3(-0.2f, 0, -0.6f), body.transform).transform;
        bm.m_RightLegPos = Make("RightLegPos", new Vector3(0.2f, 0, -0.6f), body.transform).transform;
        Host.MakeAsset(body);

        // Twelve fridges along the back wall, turned so that local +x points into the room.
        var fm = Make("FridgeManager").AddComponent<FridgeManager>();
        fm.m_Fridge = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            var fridge = Make("Fridge" + i, new Vector3(-11 + 2 * i, 0, 8), fm.transform);
            Make("Door", new Vector3(0.6f, 1, 0), fridge.transform);
            Make("Case", new Vector3(0, 1, 0), fridge.transform);
            var fr = fridge.AddComponent<Fridge>();
            Make("Bed", new Vector3(0, 1, 0), fridge.transform);
            fridge.transform.rotation = Quaternion.Euler(0, 90, 0);
            fr.DeadBody = body;
            fm.m_Fridge[i] = fridge;
        }

        var rats = Make("RatSpawn").AddComponent<RatSpawn>();
        rats.m_RatSpawnAnchor = new Transform[4];
        Make("Anchor0", new Vector3(-12, 0, -7), rats.transform);
        Make("Anchor1", new Vector3(12, 0, -7), rats.transform);
        Make("Anchor2", new Vector3(-12, 0, 7), rats.transform);
        Make("Anchor3", new Vector3(12, 0, 7), rats.transform);
        var rat = Make("Rat");
        var trigger = rat.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = 0.4f;
        var vfx = Make("DieVFX");
        vfx.AddComponent<ParticleSystem>().duration = 1;
        rat.AddComponent<RatBehaviour>().m_DieVfx = Host.MakeAsset(vfx);
        rats.m_Rat = Host.MakeAsset(rat);
    }

    static Camera MainCamera(Vector3 position)
    {
        var camera = Make("Main Camera", position);
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    static void ForceShield()
    {
        MainCamera(new Vector3(0, 1, -10));
        var ball = Make("Ball");
        ball.AddComponent<SphereCollider>().radius = 0.25f;
        ball.AddComponent<ForceShieldDestroyBall>();
        var shooter = Make("Shooter", new Vector3(0, 1, -8)).AddComponent<ForceShieldShootBall>();
        shooter.bullet = ball.AddComponent<Rigidbody>();
        shooter.origshoot = shooter.transform;
        Host.MakeAsset(ball);

        var shield = Make("Shield", new Vector3(0, 1, 0));
        shield.AddComponent<SphereCollider>().radius = 2;
        shield.AddComponent<MeshRenderer>().sharedMaterial = new Material("ForceShield");
        shield.AddComponent<ForceShieldImpactDetection>();
    }

    static void PostProcess()
    {
        MainCamera(new Vector3(0, 1, -10)).gameObject.AddComponent<PostProcessExample>().PostProcessMat = new Material("PostProcess");
    }

    static void GpuInstancing()
    {
        MainCamera(new Vector3(0, 4, -12));
        var material = new Material("Instanced");
        var cube = Make("Cube");
        cube.AddComponent<MeshRenderer>().sharedMaterial = material;
        var example = Make("Instancer").AddComponent<SimpleGPUInstancingExample>();
        example.Prefab = Host.MakeAsset(cube).transform;
        example.InstancedMaterial = material;
    }

    static void SpriteMask()
    {
        MainCamera(new Vector3(0, 0, -10));
        var mask = Make("SpriteMask");
        mask.AddComponent<SpriteRenderer>().sprite = new Sprite
        {
            texture = new Texture2D(256, 256), rect = new Rect(64, 32, 128, 96), border = new Vector4(8, 16, 24, 4)
        };
        mask.GetComponent<SpriteRenderer>().sharedMaterial = new Material("SpriteMask");
        mask.AddComponent<SpriteMaskController>();
    }
}
