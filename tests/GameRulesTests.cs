/*
 * Tests the game rules in this process. Each test loads Game_shu through Engine, moves time
 * forward with Engine.Run (seconds) or Engine.Frame, and sends input through Program.Execute. It
 * then checks fields on MotoControl, Game, GameUI, ItemManager and NpcCarManager. Helpers put
 * pooled items and riders on the road directly, so a test can stage a pickup or a crash at a known
 * spot without waiting for random rolls. Where rolls do happen, a fixed seed makes them repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the game's jobs rest on, in the player's Game_shu in this process.</summary>
public class GameRulesTests : InProcessTests
{
    public GameRulesTests()
    {
        // xUnit builds a new instance for each test, so every test starts from seed 1 unless it
        // reseeds itself.
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Game_shu with the given moto selected and the drive guide seen, once its countdown is over.</summary>
    static MotoControl Ride(int moto = 0)
    {
        // Marking the drive guide as seen keeps the guide from pausing the run. The 4 s run waits
        // out the countdown, so the moto is already on the road when a test starts.
        Scenes.Register();
        LocalDB.Init();
        LocalDB.HasDriveGuide = true;
        LocalDB.unlockCar = 0xF;
        LocalDB.selectCar = moto;
        Engine.LoadScene(Scenes.Game);
        Engine.Run(4);
        return Game.Instance.myMotoControl;
    }

    /// <summary>A pooled item of that type, put on the road ahead of the moto as ItemManager puts it.</summary>
    static ItemControl Place(ItemControl.ItemType type, float x = 0, float ahead = 8)
    {
        // The first inactive pooled item of that type is taken. If none is free, First throws and
        // the test fails here.
        ItemManager items = ItemManager.Instance;
        ItemControl item = items.GetComponentsInChildren<ItemControl>(true).First(i => i.itemType == type && !i.gameObject.activeSelf);
        items.activeItems.Add(item);
        // The item is set 1 above the road and ahead of the moto's current z. Its reward is copied
        // from the matching entry in ItemManager's item table. Obstacles are also added to
        // activeObstacles, which the riders and the gold-over-obstacle rule read.
        item.ItemReset(new Vector3(x, 1, Game.Instance.myMotoControl.transform.position.z + ahead));
        item.addReward = items.items[items.GetItemIndex(type, items.items)].addReward;
        if (type == ItemControl.ItemType.Obstacle) items.activeObstacles.Add(item.transform);
        return item;
    }

    /// <summary>The only rider: a pooled one, started as NpcCarManager starts one, then put in the given lane ahead.</summary>
    static NpcCarControl Rider(float x, float ahead)
    {
        NpcCarManager npcs = NpcCarManager.Instance;
        // Active cars are cleared first, so this rider is the only one on the road and no random
        // rider can cause a crash.
        npcs.ClearActiveCars();
        NpcCarControl rider = npcs.GetComponentsInChildren<NpcCarControl>(true).First(n => !n.gameObject.activeSelf);
        npcs.activeNpcCars.Add(rider);
        rider.InitNpcCar();
        rider.transform.position = new Vector3(x, 0, Game.Instance.myMotoControl.transform.position.z + ahead);
        return rider;
    }

    static bool Shown(string path) { return GameObject.Find(path) != null; }

    /// <summary>How often the object turns on or off in half a second.</summary>
    static int Blinks(GameObject part)
    {
        int blinks = 0;
        bool was = part.activeSelf;
        // Fifteen frames stand for half a second. Each frame compares activeSelf with the previous
        // frame's value, which the loop's step records. For example, on, off, on, off counts 3.
        for (int i = 0; i < 15; i++, was = part.activeSelf)
        {
            Engine.Frame();
            if (part.activeSelf != was) blinks++;
        }
        return blinks;
    }

    [Fact]
    public void TheSpeedClimbsToTheMinimumSpeedsUpToTheMaximumAndFallsBack()
    {
        MotoControl moto = Ride();
        Camera camera = Game.Instance.cameraSet.sceneCamera;
        float fieldOfView = camera.fieldOfView;
        // After the countdown the speed settles at the minimum of 20. Touch adds about 8 per
        // second, giving 27 to 29 after 1 s and the maximum of 40 after 3 s. During that time the
        // camera widens its view but stays about 8 behind.
        Engine.Run(3);
        Assert.Equal(20, moto.MotoMoveSpeed);
        Program.Execute("touch");
        Engine.Run(1);
        Assert.InRange(moto.MotoMoveSpeed, 27, 29);
        Assert.True(camera.fieldOfView > fieldOfView);
        Assert.InRange(moto.transform.position.z - camera.transform.position.z, 7.5f, 8.5f);
        Engine.Run(2);
        Assert.Equal(40, moto.MotoMoveSpeed);
        Program.Execute("untouch");
        // Letting go loses about 8 per second (40 falls to 31–33 in 1 s). SpeedDown brakes faster,
        // to 24–28 within 0.25 s, and never goes below 20.
        Engine.Run(1);
        Assert.InRange(moto.MotoMoveSpeed, 31, 33);
        Program.Execute("press SpeedDown");
        Engine.Run(0.25f);
        Assert.InRange(moto.MotoMoveSpeed, 24, 28);
        Engine.Run(1);
        Assert.Equal(20, moto.MotoMoveSpeed);
        Program.Execute("release SpeedDown");

        // Setting the state and calling TimeOutState directly stands for the clock running out.
        // The moto slows to 7–9 in half a second and stops after one second. The game then moves
        // to Over and offers the ad.
        Game.Instance.NowGameState = Game.GameState.TimeOut;
        moto.TimeOutState();
        Engine.Run(0.5f);
        Assert.InRange(moto.MotoMoveSpeed, 7, 9);
        Engine.Run(0.5f);
        Assert.Equal(0, moto.MotoMoveSpeed);
        Assert.Equal(Game.GameState.Over, Game.Instance.NowGameState);
        Assert.True(Shown("WatchAdDlg"));
    }

    [Fact]
    public void SteeringIsScaledByTheTiltSensitivityAndKeepsToTheRoad()
    {
        MotoControl moto = Ride();
        // With full sensitivity, half a second of Right moves the moto to about 3. At 0.25 the
        // same half second of Left moves it back only about 0.75, to between 1.8 and 2.7.
        LocalDB.gravitySensor = 1;
        Program.Execute("press Right");
        Engine.Run(0.5f);
        Program.Execute("release Right");
        Assert.InRange(moto.transform.position.x, 2.5f, 3.5f);
        LocalDB.gravitySensor = 0.25f;
        Program.Execute("press Left");
        Engine.Run(0.5f);
        Program.Execute("release Left");
        Assert.InRange(moto.transform.position.x, 1.8f, 2.7f);
        LocalDB.gravitySensor = 0.5f;
        Program.Execute("press Right");
        Engine.Run(3);
        // Holding Right for 3 s at half sensitivity reaches the edge: at least 6, but never past
        // roadHalfSize.
        Assert.InRange(moto.transform.position.x, 6, GameScene.Instance.roadHalfSize);
        Program.Execute("release Right");
        // The change item swaps in another moto, so the last check reads
        // Game.Instance.myMotoControl rather than moto. This proves the new moto also keeps to the
        // road.
        Place(ItemControl.ItemType.Change, moto.transform.position.x).changeItem = ItemManager.Instance.changeItems[1];
        Engine.Run(1);
        Program.Execute("press Left");
        Engine.Run(4);
        Assert.InRange(Game.Instance.myMotoControl.transform.position.x, -GameScene.Instance.roadHalfSize, -6);
    }

    /// <summary>Only that type of item comes up.</summary>
    static void Only(ItemManager items, ItemControl.ItemType type)
    {
        for (int i = 0; i < items.items.Count; i++)
        {
            ItemManager.Item item = items.items[i];
            // Each entry is stored back into the list, so the change holds whether Item is a class
            // or a struct.
            item.appearProbablity = item.type == type ? 1 : 0;
            items.items[i] = item;
        }
    }

    [Fact]
    public void ItemsComeInRowsOnFreeLanesOnceEachIntervalWithGoldOverObstaclesThatAJumpClears()
    {
        MotoControl moto = Ride();
        ItemManager items = ItemManager.Instance;
        items.ClearActiveItems();
        Only(items, ItemControl.ItemType.Obstacle);
        items.itemGenerateProbabilitys = new List<float> { 1, 1 };
        items.goldOverObstacleProbability = 1;
        // Moving the moto one interval ahead makes a row due. The expected z is the moto's z plus
        // itemWithPos.
        moto.transform.position += new Vector3(0, 0, items.itemGenerateIntervalDis);
        float z = moto.transform.position.z + items.itemWithPos;
        items.GenerateItems();
        // Two lanes each get an obstacle and, with the gold-over probability at 1, five gold over
        // it: 2 + 2 × 5 = 12.
        Assert.Equal(12, items.activeItems.Count);
        Assert.Equal(2, items.activeObstacles.Count);
        Assert.NotEqual(items.activeObstacles[0].position.x, items.activeObstacles[1].position.x);
        foreach (Transform obstacle in items.activeObstacles)
        {
            Assert.Contains(obstacle.position.x, items.itemGeneratePosX);
            Assert.Equal(z, obstacle.position.z, 3);
            var golds = items.activeItems.Where(i => i.itemType == ItemControl.ItemType.Gold && i.transform.position.x == obstacle.position.x).ToList();
            // The gold spans 10 before to 10 after the obstacle in steps of 5, at heights 1, 1.5,
            // 2, 1.5, 1. Rounding to 3 places absorbs float error in z.
            Assert.Equal(new[] { z - 10, z - 5, z, z + 5, z + 10 }, golds.Select(g => (float)Math.Round(g.transform.position.z, 3)));
            Assert.Equal(new[] { 1f, 1.5f, 2, 1.5f, 1 }, golds.Select(g => g.transform.position.y));
        }
        // A second call without moving adds nothing, so rows come once per interval.
        items.GenerateItems();
        Assert.Equal(12, items.activeItems.Count);

        items.itemGenerateProbabilitys = new List<float> { 1, 0 };
        moto.transform.position += new Vector3(0, 0, items.itemGenerateIntervalDis);
        items.GenerateItems();
        items.GenerateItems();
        // With probabilities {1, 0} only one row comes per interval: one obstacle and five gold,
        // taking 12 to 18.
        Assert.Equal(18, items.activeItems.Count);

        Engine.Run(3);
        Transform last = items.activeObstacles.Last();
        // The moto is set 12 before the last obstacle, in its lane, and jumps. Still being in Run
        // shows the jump cleared the obstacle. The gain of 50 is the arc's five gold picked up on
        // the way.
        moto.transform.position = new Vector3(last.position.x, 0, last.position.z - 12);
        float gold = Game.Instance.gold;
        Program.Execute("swipe up");
        Engine.Run(1.5f);
        Assert.Equal(Game.GameState.Run, Game.Instance.NowGameState);
        Assert.Equal(gold + 50, Game.Instance.gold);

        items.ClearActiveItems();
        items.rowGoldNum = 4;
        items.itemGenerateProbabilitys = new List<float> { 1 };
        moto.transform.position += new Vector3(0, 0, items.itemGenerateIntervalDis);
        items.GenerateItems();
        // With rowGoldNum at 4, the arc's heights come out as 1, 2, 1, 1.
        Assert.Equal(new[] { 1f, 2, 1, 1 }, items.activeItems.Where(i => i.itemType == ItemControl.ItemType.Gold).Select(g => g.transform.position.y));
    }

    [Fact]
    public void AllGoldGivesRowsOfGoldAndAChangeItemCarriesOneOfTheAnimals()
    {
        MotoControl moto = Ride();
        ItemManager items = ItemManager.Instance;
        items.ClearActiveItems();
        items.itemGenerateProbabilitys = new List<float> { 1, 1 };
        moto.transform.position += new Vector3(0, 0, items.itemGenerateIntervalDis);
        items.GenerateItems(true);
        // All-gold mode turns two rows into 10 gold on two distinct lanes.
        Assert.Equal(10, items.activeItems.Count);
        Assert.All(items.activeItems, i => Assert.Equal(ItemControl.ItemType.Gold, i.itemType));
        Assert.Equal(2, items.activeItems.Select(i => i.transform.position.x).Distinct().Count());
        moto.transform.position += new Vector3(0, 0, items.itemGenerateIntervalDis);
        items.GenerateItems(true);
        // From the 20 gold of two calls, those after the 17th are switched off.
        // UpdateActiveItems(0) then runs before the third call, which must still give only gold.
        foreach (ItemControl gold in items.activeItems.Skip(17)) gold.gameObject.SetActive(false);
        items.UpdateActiveItems(0);
        moto.transform.position += new Vector3(0, 0, items.itemGenerateIntervalDis);
        items.GenerateItems(true);
        Assert.All(items.activeItems, i => Assert.Equal(ItemControl.ItemType.Gold, i.itemType));

        items.ClearActiveItems();
        Only(items, ItemControl.ItemType.Change);
        // Only the third animal has a chance, so both change items carry Rhinoceros.
        items.changeItems[0].appearProbablity = items.changeItems[1].appearProbablity = 0;
        items.changeItems[2].appearProbablity = 1;
        moto.transform.position += new Vector3(0, 0, items.itemGenerateIntervalDis);
        items.GenerateItems();
        Assert.Equal(2, items.activeItems.Count);
        Assert.All(items.activeItems, i => Assert.Equal(Global.MotoType.Rhinoceros, i.changeItem.changeType));
    }

    [Fact]
    public void GoalsRefillTheTimeEverySecondGoalRunsTheSpecialModeAndTheRoadComesRound()
    {
        // Seed 2 is set before Ride, so this test's rolls differ from the others'.
        UnityEngine.Random.InitState(2);
        MotoControl moto = Ride();
        Game game = Game.Instance;
        GameUI ui = GameUI.Instance;
        ItemManager items = ItemManager.Instance;
        // A Bomb is put among the special-mode items. The later check still finds only gold on the
        // road during the mode.
        items.specialModelItems[1] = new ItemManager.Item { type = ItemControl.ItemType.Bomb };
        Program.Execute("touch");
        Engine.Run(15);
        Assert.Equal(Game.GameState.Run, game.NowGameState);
        Assert.InRange(ui.GameUIDistanceToGoNum, 100, 400);
        Assert.InRange(ui.GameUITimeLeftNum, 25, 32);
        // With 25–32 s left, adding 100 gives exactly 45. A goal cannot fill the time beyond 45.
        game.AddGoalTime(100);
        Engine.Frame();
        Assert.Equal(45, ui.GameUITimeLeftNum, 0);
        Engine.Run(10);
        Assert.InRange(ui.GameUIDistanceToGoNum, 600, 999);
        Assert.True(ui.GameUITimeLeftNum > 35);
        while (game.NowGameState == Game.GameState.Run) Engine.Frame();
        Assert.Equal(Game.GameState.WaitSpecialModel, game.NowGameState);
        Assert.Equal("15.00", ui.rewardTimeNumLabel.text);
        var colors = new HashSet<Color>();
        // Over 15 frames the reward-time label shows exactly two colours, so it blinks while the
        // special mode waits to start.
        for (int i = 0; i < 15; i++, Engine.Frame()) colors.Add(ui.rewardTimeTransform.GetComponent<UnityEngine.UI.Text>().color);
        Assert.Equal(2, colors.Count);
        // 4.6 s later the special mode is running with the gold car out and no gold yet collected.
        // After 14.8 s more the road holds only gold, and at least 100 has been collected. Half a
        // second later the game is back in Run, with the next goal at 1150–1200.
        Engine.Run(4.6f);
        Assert.Equal(Game.GameState.SpecialModel, game.NowGameState);
        Assert.True(Shown("NpcGoldCar"));
        Assert.Equal(0, game.gold);
        Engine.Run(14.8f);
        Assert.Equal(Game.GameState.SpecialModel, game.NowGameState);
        Assert.Contains(items.activeItems, i => i.itemType == ItemControl.ItemType.Gold);
        Assert.All(items.activeItems, i => Assert.Equal(ItemControl.ItemType.Gold, i.itemType));
        Assert.True(game.gold >= 100);
        Engine.Run(0.5f);
        Assert.Equal(Game.GameState.Run, game.NowGameState);
        Assert.InRange(ui.GameUIDistanceToGoNum, 1150, 1200);
        Engine.Run(3);
        Assert.False(Shown("NpcGoldCar"));
        float cameraZ = game.transform.position.z;
        // Two road pieces stay active, and one of them spans the camera's z. The road is recycled
        // ahead of the camera rather than running out.
        var roads = GameScene.Instance.scenes.Where(r => r.gameObject.activeSelf).ToList();
        Assert.Equal(2, roads.Count);
        Assert.Contains(roads, r => r.transform.position.z <= cameraZ && cameraZ < r.transform.position.z + r.sceneLength);
    }

    [Fact]
    public void TheShieldTakesOneCrashAndBlinksBeforeItEnds()
    {
        MotoControl moto = Ride();
        GameObject shadow = moto.shadowTransform.gameObject;
        Place(ItemControl.ItemType.Shield);
        Engine.Run(0.6f);
        Assert.True(moto.fxShield.stayFX.gameObject.activeSelf);
        // A crash with the shield up leaves the game in Run and uses the shield up.
        Place(ItemControl.ItemType.Obstacle);
        Engine.Run(0.6f);
        Assert.Equal(Game.GameState.Run, Game.Instance.NowGameState);
        Assert.False(moto.fxShield.stayFX.gameObject.activeSelf);

        Place(ItemControl.ItemType.Shield);
        // The shadow stays steady until 3 s remain. In the next stretch it blinks, at least twice
        // per half second. Counting the half second that each Blinks call takes, the last checks
        // fall at shieldStayTime + 0.5 s, when the shield is gone and the shadow stays shown.
        Engine.Run(moto.shieldStayTime - 3);
        Assert.Equal(0, Blinks(shadow));
        Engine.Run(1.5f);
        Assert.True(Blinks(shadow) >= 2);
        Engine.Run(1);
        Assert.False(moto.fxShield.stayFX.gameObject.activeSelf);
        Assert.Equal(0, Blinks(shadow));
        Assert.True(shadow.activeSelf);
        // Without a shield, an obstacle starts the death animation.
        Place(ItemControl.ItemType.Obstacle);
        Engine.Run(0.6f);
        Assert.Equal(Game.GameState.PlayDeathAnimation, Game.Instance.NowGameState);
    }

    [Fact]
    public void TheMagnetPullsInGoldFromOtherLanesForItsTime()
    {
        MotoControl moto = Ride();
        Place(ItemControl.ItemType.Magnet);
        Engine.Run(0.6f);
        Assert.True(moto.fxMagnet.stayFX.gameObject.activeSelf);
        // Gold 5.4 to the side and 30 ahead is drawn in and collected within 1 s. That gold is
        // worth at least 10.
        ItemControl gold = Place(ItemControl.ItemType.Gold, 5.4f, 30);
        Engine.Run(1);
        Assert.False(gold.gameObject.activeSelf);
        Assert.True(Game.Instance.gold >= 10);

        // Once magnetStayTime has passed, the same placement leaves the gold untouched at x 5.4.
        Engine.Run(moto.magnetStayTime);
        Assert.False(moto.fxMagnet.stayFX.gameObject.activeSelf);
        gold = Place(ItemControl.ItemType.Gold, 5.4f, 30);
        Engine.Run(1);
        Assert.True(gold.gameObject.activeSelf);
        Assert.Equal(5.4f, gold.transform.position.x);
    }

    [Fact]
    public void EnergyFillsTheBarAndAFullBarRunsTheSkillUntilItDrains()
    {
        MotoControl moto = Ride();
        GameUI ui = GameUI.Instance;
        for (int i = 0; i < 3; i++)
        {
            Place(ItemControl.ItemType.Energy);
            Engine.Run(0.6f);
        }
        // Three energy items fill 0.75 of the bar. With the bar not full, a swipe up is a plain
        // jump, and after 1.3 s the moto is back at y 0.
        Assert.Equal(0.75f, ui.GameUIEnergySlider, 3);
        Program.Execute("swipe up");
        Engine.Run(1.3f);
        Assert.Equal(0, moto.transform.position.y);
        Place(ItemControl.ItemType.Energy);
        Engine.Run(0.6f);
        // The fourth energy item fills the bar, which reads between 0.9 and 0.99 by 0.6 s later.
        // Now the swipe runs the skill, and the moto is still in the air after 1.3 s.
        Assert.InRange(ui.GameUIEnergySlider, 0.9f, 0.99f);
        Program.Execute("swipe up");
        Engine.Run(1.3f);
        Assert.True(moto.transform.position.y > 0);
        // After 9 s the bar has drained to 0, and a swipe up is a plain jump again.
        Engine.Run(9);
        Assert.Equal(0, ui.energyTransform.GetComponent<UnityEngine.UI.Slider>().value);
        Program.Execute("swipe up");
        Engine.Run(1.3f);
        Assert.Equal(0, moto.transform.position.y);
    }

    [Fact]
    public void RidersCrashTheMotoUnlessItsSkillEatsThemOrRushesThrough()
    {
        MotoControl smilodon = Ride(1);
        // GetEnergy(1) starts with a full bar. This moto's skill removes a rider 5 ahead, adds
        // time to the clock, and leaves the run going.
        smilodon.GetEnergy(1);
        float timeLeft = GameUI.Instance.GameUITimeLeftNum;
        NpcCarControl rider = Rider(0, 5);
        Engine.Run(1);
        Assert.False(rider.gameObject.activeSelf);
        Assert.True(GameUI.Instance.GameUITimeLeftNum > timeLeft);
        Assert.Equal(Game.GameState.Run, Game.Instance.NowGameState);

        // Engine.Reset clears the first scene before a second Ride loads a different moto.
        Engine.Reset();
        MotoControl rhinoceros = Ride(3);
        rhinoceros.GetEnergy(1);
        rider = Rider(0, 5);
        ItemControl obstacle = Place(ItemControl.ItemType.Obstacle, 0, 20);
        // This moto's skill pushes the rider forward and throws the obstacle up, with no crash.
        // After 10 s the skill is over, and a rider ahead ends the run.
        Engine.Run(1.5f);
        Assert.True(rider.GetComponent<Rigidbody>().velocity.z > 0);
        Assert.True(obstacle.GetComponent<Rigidbody>().velocity.y > 0);
        Assert.Equal(Game.GameState.Run, Game.Instance.NowGameState);
        Engine.Run(10);
        Rider(0, 5);
        Engine.Run(1);
        Assert.Equal(Game.GameState.PlayDeathAnimation, Game.Instance.NowGameState);
    }

    [Fact]
    public void RidersJumpTheObstaclesInTheirLaneAndThoseLeftBehindGoBackToThePool()
    {
        Ride();
        NpcCarManager npcs = NpcCarManager.Instance;
        npcs.npcCarGenerateProbability = 0;
        npcs.ClearActiveCars();
        Game.Instance.myMotoControl.transform.position += new Vector3(0, 0, npcs.npcCarGenerateIntervalDis);
        // The first call at the new interval rolls with probability 0. The second call, at the
        // same place, adds nothing even at probability 1, so the pool is empty.
        npcs.GenerateNpcCars();
        npcs.npcCarGenerateProbability = 1;
        npcs.GenerateNpcCars();
        Assert.Empty(npcs.activeNpcCars);
        npcs.npcCarGenerateProbability = 0;
        NpcCarControl rider = Rider(1.8f, 20);
        Place(ItemControl.ItemType.Obstacle, 1.8f, 32);
        // A rider 12 short of an obstacle in its lane is in the air half a second later and back
        // down a second after that.
        Engine.Run(0.5f);
        Assert.True(rider.transform.position.y > 0);
        Engine.Run(1);
        Assert.True(rider.transform.position.y <= 0);
        Program.Execute("touch");
        // Holding touch for 4 s leaves the rider behind. It is switched off and removed from the
        // active list.
        Engine.Run(4);
        Assert.False(rider.gameObject.activeSelf);
        Assert.DoesNotContain(rider, NpcCarManager.Instance.activeNpcCars);
    }

    [Fact]
    public void TheChangeItemTurnsTheMotoIntoItsAnimalForItsTimeAndShowsItsGuideOnce()
    {
        MotoControl horse = Ride();
        // Clearing the flag makes the rabbit guide show on this pickup.
        LocalDB.HasRabbitGuide = false;
        Place(ItemControl.ItemType.Change).changeItem = ItemManager.Instance.changeItems[1];
        Engine.Run(1);
        MotoControl rabbit = Game.Instance.myMotoControl;
        Assert.Equal("Rabbit(Clone)", rabbit.name);
        Assert.False(horse.gameObject.activeSelf);
        Assert.True(Shown("RabbitGuide"));
        // The rabbit clone replaces the horse. Its shadow stays steady until about 6.5 s after the
        // change, then blinks. By the next 2 s the same horse object is back and active, and the
        // clone is gone.
        Engine.Run(6);
        Assert.Equal(0, Blinks(rabbit.shadowTransform.gameObject));
        Engine.Run(1.5f);
        Assert.True(Blinks(rabbit.shadowTransform.gameObject) >= 2);
        Engine.Run(2);
        Assert.Same(horse, Game.Instance.myMotoControl);
        Assert.True(horse.gameObject.activeSelf);
        Assert.False(Shown("Rabbit(Clone)"));

        Place(ItemControl.ItemType.Change).changeItem = ItemManager.Instance.changeItems[1];
        Engine.Run(1);
        Assert.Equal("Rabbit(Clone)", Game.Instance.myMotoControl.name);
        // The second change shows no guide, so the guide is shown only once.
        Assert.False(Shown("RabbitGuide"));
        Program.Execute("click /GameUI/Pause");
        Assert.True(GameObject.Find("DlgPause").GetComponent<PauseDlg>().IsShow());
        // Restarting from the pause menu during the change gives back the original moto and an
        // empty energy bar.
        Program.Execute("click DlgPause/Restart");
        Engine.Run(4);
        Assert.False(Shown("Rabbit(Clone)"));
        Assert.Equal(0, GameUI.Instance.GameUIEnergySlider);
    }

    [Fact]
    public void OneWatchedAdContinuesARunAndARestartGivesItBack()
    {
        Ride();
        Place(ItemControl.ItemType.Obstacle);
        Engine.Run(3);
        // The first crash of a run offers the ad. Yes brings the run back to Run within 5 s.
        Assert.True(Shown("WatchAdDlg"));
        Program.Execute("click WatchAdDlg/Yes");
        Engine.Run(5);
        Assert.Equal(Game.GameState.Run, Game.Instance.NowGameState);
        // A second crash, this time from a bomb, shows its explosion and goes straight to the
        // game-over dialog without offering another ad.
        ItemControl bomb = Place(ItemControl.ItemType.Bomb);
        Engine.Run(3);
        Assert.True(bomb.transform.Find("CFXM2_WWExplosion").gameObject.activeSelf);
        Assert.False(Shown("WatchAdDlg"));
        Assert.True(GameObject.Find("DlgOver").GetComponent<OverDlg>().IsShow());
        // After a restart, a crash offers the ad again, so the one-ad limit applies per run.
        Program.Execute("click DlgOver/Panel/Restart");
        Engine.Run(4);
        Place(ItemControl.ItemType.Obstacle);
        Engine.Run(3);
        Assert.True(Shown("WatchAdDlg"));
    }
}
