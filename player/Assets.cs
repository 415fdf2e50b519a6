/*
 * Creates, once per process, the shared sound clips, animation clips and prefab objects that both
 * scenes point at, and keeps them in static fields. Build fills every field. The small helpers
 * Obj, Box, Anim, Clip and Fx make the parts, and the prefab methods combine them into riders, NPC
 * horses, items and the gold car. Each prefab comes from a factory lambda handed to
 * Engine.BuildPrefab, so the loops copy their loop variable before capturing it. Scenes reads
 * these fields only after calling Build, so Build must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What the scenes' inspector fields point at: blank sound clips, animation clips and the prefabs.</summary>
public static class Assets
{
    public static AudioClip Click, GameStart, MenuBG, GameBG1, Run, Collision, GetGold;
    public static GameObject[] Motos;
    public static GameObject NpcRider, NpcRiderFast, NpcGoldCar, CheckPoint, SpecialBigGold, SpecialBomb;
    /// <summary>
    /// Keyed by item type. Build gives every type except None an entry, so a lookup with None finds
    /// nothing.
    /// </summary>
    public static Dictionary<ItemControl.ItemType, GameObject> Items = new Dictionary<ItemControl.ItemType, GameObject>();
    /// <summary>
    /// Set by the first Build call, so later calls return at once and the prefabs are never built
    /// twice.
    /// </summary>
    static bool built;

    static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }

    /// <summary>
    /// Looping clips get WrapMode.Loop and all others get WrapMode.Once, so only the galloping clip
    /// and the moto run clip repeat.
    /// </summary>
    public static AnimationClip Anim(string name, float length, bool loop = false)
    {
        return new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
    }

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so x, y and z are local to the parent; with no
        // parent they are simply the object's own position.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(sx, sy, sz);
        // The centre sits at half the height so the box rests on the object's origin: for sy 2 the
        // centre is at y 1 and the box spans 0 to 2.
        box.center = new Vector3(0, sy / 2, 0);
        box.isTrigger = trigger;
        return box;
    }

    static Transform Fx(string name, Transform parent)
    {
        GameObject fx = Obj(name, parent);
        fx.AddComponent<ParticleSystem>();
        // Created inactive, so nothing under the effect shows until something activates it.
        fx.SetActive(false);
        return fx.transform;
    }

    public static void Build()
    {
        if (built) return;
        built = true;
        Click = Clip("Click", 0.2f); GameStart = Clip("GameStart", 3f); MenuBG = Clip("MenuBG", 60f); GameBG1 = Clip("GameBG1", 60f);
        Run = Clip("horse_run", 1f); Collision = Clip("collision", 0.5f); GetGold = Clip("get_gold", 0.3f);

        string[] names = { "Horse", "Smilodon", "Rabbit", "Rhinoceros" };
        MotoControl.SkillType[] skills = { MotoControl.SkillType.JumpHigh, MotoControl.SkillType.Eat, MotoControl.SkillType.JumpHigh, MotoControl.SkillType.Rush };
        Motos = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // A per-iteration copy of the index, so each lambda keeps its own moto; capturing i
            // directly would leave every factory reading the final i if it ran after the loop.
            int n = i;
            // Only index 0, the Horse, is built with a dashboard.
            Motos[i] = Engine.BuildPrefab(() => MotoPrefab(names[n], skills[n], n == 0));
        }

        NpcRider = Engine.BuildPrefab(() => NpcPrefab("NpcRider"));
        NpcRiderFast = Engine.BuildPrefab(() => NpcPrefab("NpcRiderFast"));
        NpcGoldCar = Engine.BuildPrefab(() =>
        {
            GameObject car = Obj("NpcGoldCar");
            var control = car.AddComponent<NpcGoldCarControl>();
            control.appearPosZ = 60; control.runDistance = 40; control.disappearDistance = 120;
            // The gold and bomb children both sit 2 above the car, and each has its own one-shot
            // 1.5 second clip.
            GameObject gold = Obj("Gold", car.transform, 0, 2, 0);
            gold.AddComponent<Animation>().clips.Add(Anim("coins_down", 1.5f));
            Obj("bon_money", gold.transform, 0, 0, -2);
            GameObject bomb = Obj("Bomb", car.transform, 0, 2, 0);
            bomb.AddComponent<Animation>().clips.Add(Anim("bomb_fly", 1.5f));
            control.goldTransform = gold.transform;
            control.bombTransform = bomb.transform;
            return car;
        });
        CheckPoint = Engine.BuildPrefab(() => Obj("CheckPoint"));

        // Every enum value except None gets its own item prefab, which Scenes later looks up
        // through Items.
        foreach (ItemControl.ItemType type in System.Enum.GetValues(typeof(ItemControl.ItemType)))
        {
            if (type == ItemControl.ItemType.None) continue;
            ItemControl.ItemType t = type;
            Items[type] = Engine.BuildPrefab(() => ItemPrefab(t));
        }
        // BigGold and Bomb each get a second, separate prefab for the special mode lists, apart
        // from their Items entries.
        SpecialBigGold = Engine.BuildPrefab(() => ItemPrefab(ItemControl.ItemType.BigGold));
        SpecialBomb = Engine.BuildPrefab(() => ItemPrefab(ItemControl.ItemType.Bomb));
    }

    static GameObject ItemPrefab(ItemControl.ItemType type)
    {
        // Obstacles sit on the ground at y 0; every other item floats at y 1.
        GameObject item = Obj(type.ToString(), null, 0, type == ItemControl.ItemType.Obstacle ? 0 : 1, 0);
        item.AddComponent<ItemControl>().itemType = type;
        if (type == ItemControl.ItemType.Obstacle)
        {
            // Obstacles take a trigger box two units wide and a Renderer of the same size; every
            // other item gets a 1 by 1 by 1 trigger.
            Box(item, 2, 1, 1, true);
            item.AddComponent<Renderer>().size = new Vector3(2, 1, 1);
        }
        else Box(item, 1, 1, 1, true);
        // Only bombs get a model child and an inactive explosion effect.
        if (type == ItemControl.ItemType.Bomb)
        {
            Obj("BombModel", item.transform);
            Fx("CFXM2_WWExplosion", item.transform);
        }
        return item;
    }

    static GameObject NpcPrefab(string name)
    {
        GameObject npc = Obj(name);
        // NPC horses go on the named NPC car layer. Unlike the rider's moto, they get a solid
        // collider rather than a trigger.
        npc.layer = LayerMask.NameToLayer(Global.NPC_CAR_LAYER);
        npc.AddComponent<NpcCarControl>();
        Box(npc, 1.5f, 2, 3, false);
        var anim = npc.AddComponent<Animation>();
        anim.clips.Add(Anim("horse_galloping", 0.8f, true));
        anim.clips.Add(Anim("horse_jump", 1f));
        anim.clips.Add(Anim("horse_running_death", 1.5f));
        return npc;
    }

    static GameObject MotoPrefab(string name, MotoControl.SkillType skill, bool withDashboard)
    {
        GameObject moto = Obj(name);
        var control = moto.AddComponent<MotoControl>();
        Box(moto, 1.5f, 2, 3, true);
        var anim = moto.AddComponent<Animation>();
        // Clip names come from the control's own animation name fields, so the clips carry
        // whatever names those fields hold once the component is added.
        anim.clips.Add(Anim(control.runAnimation, 0.8f, true));
        anim.clips.Add(Anim(control.jumpAnimation, 1f));
        anim.clips.Add(Anim(control.deathAnimation, 1.5f));
        anim.clips.Add(Anim(control.skillAniamtion, 1f));
        control.mySkillType = skill;
        // Every moto gets the tuning for all three skills, whichever one mySkillType selects.
        control.jumpHighSkill.jumpAddTime = 0.5f;
        control.eatSkill.getTime = 2;
        control.rushSkill.speedUpNum = 2;
        control.shieldStayTime = 10; control.magnetStayTime = 10; control.magnetGoldMoveDis = 40;
        control.runClip = Run; control.collisionClip = Collision; control.getGoldClip = GetGold;
        control.shadowTransform = Obj("Shadow", moto.transform).transform;
        Transform fx = Obj("FX", moto.transform).transform;
        // Shield and magnet each get stay, pickup and break effects, while coins get only a pickup
        // effect. All of them sit under the shared FX child.
        control.fxShield = new MotoControl.ItemFX { stayFX = Fx("ShieldStay", fx), pickupFX = Fx("ShieldPickup", fx), breakFX = Fx("ShieldBreak", fx) };
        control.fxMagnet = new MotoControl.ItemFX { stayFX = Fx("MagnetStay", fx), pickupFX = Fx("MagnetPickup", fx), breakFX = Fx("MagnetBreak", fx) };
        control.fxCoin = new MotoControl.ItemFX { pickupFX = Fx("CoinPickup", fx) };
        control.fxSkill = Fx("Skill", fx);
        if (withDashboard)
        {
            // The headstock sits 1.5 up and 1 forward, with Dashboard, Needle and a Display text
            // under it; the needle range runs from -110 to 110.
            control.hasHeadstock = control.hasDashboard = true;
            control.minNeedleAngle = -110; control.maxNeedleAngle = 110;
            GameObject headstock = Obj("Headstock", moto.transform, 0, 1.5f, 1);
            GameObject dashboard = Obj("Dashboard", headstock.transform);
            Obj("Needle", dashboard.transform);
            Obj("Display", dashboard.transform).AddComponent<Text>();
            control.motoHeadstock = headstock.transform;
        }
        return moto;
    }
}
