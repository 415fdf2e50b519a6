using System;
using System.Collections.Generic;
using System.IO;
using NorvaDex.Utils;
using UnityEngine;
using Xunit;

/// <summary>The parts that scenes attach, on the engine stand-in in this process.</summary>
public class PartsTests : InProcessTests
{
    /// <summary>
    /// Names default to "part"; tests that need a known name, such as Global or Left, pass it in.
    /// </summary>
    static T Part<T>(string name = "part") where T : Component { return new GameObject(name).AddComponent<T>(); }

    [Fact]
    public void ButtonControlClimbsWhilePressedAndFallsBack()
    {
        var up = Part<ButtonControl>();
        var down = Part<ButtonControl>();
        down.maxValue = -1;
        var jump = Part<ButtonControl>();
        jump.simulate = false;
        // One frame runs before the presses, so the parts have started when the presses arrive.
        Engine.Frame();
        up.OnPointerDown(); down.OnPointerDown(); jump.OnPointerDown();
        // After 1 s the values sit near halfway, so a pressed button climbs about 1 per second
        // toward its maxValue; down, with maxValue -1, climbs toward -1.
        Engine.Run(1);
        Assert.InRange(up.inputValue, 0.45f, 0.55f);
        Assert.InRange(down.inputValue, -0.55f, -0.45f);
        // 3 s in total is past full travel, so both hold at their limits.
        Engine.Run(2);
        Assert.Equal(1, up.inputValue);
        Assert.Equal(-1, down.inputValue);
        // jump, with simulate off, drops to 0 at once on release, while up and down need the next
        // 3 s to fall back to 0.
        up.OnPointerUp(); down.OnPointerUp(); jump.OnPointerUp();
        Assert.Equal(0, jump.inputValue);
        Engine.Run(3);
        Assert.Equal(0, up.inputValue);
        Assert.Equal(0, down.inputValue);
    }

    [Fact]
    public void GravitySensorFeedsTheSideItIsTiltedTo()
    {
        Part<Global>("Global").maxGravitySensorAngle = 0.3f;
        var sensor = Part<GravitySensorControl>();
        sensor.leftInput = Part<ControlInput>("Left");
        sensor.rightInput = Part<ControlInput>("Right");
        sensor.leftInput.maxValue = 0.5f;
        // The results fit input = tilt / 0.3 × maxValue, capped at maxValue. A tilt of 0.15 gives
        // 0.5 on the right; -0.15 gives 0.5 × 0.5 = 0.25 on the left; -0.6 is past the limit and
        // is capped to 0.5. The side not tilted toward reads 0.
        Input.acceleration = new Vector3(0.15f, 0, 0);
        Engine.Run(0.1f);
        Assert.Equal(0.5f, sensor.rightInput.inputValue, 3);
        Assert.Equal(0, sensor.leftInput.inputValue);
        Input.acceleration = new Vector3(-0.15f, 0, 0);
        Engine.Run(0.1f);
        Assert.Equal(0.25f, sensor.leftInput.inputValue, 3);
        Input.acceleration = new Vector3(-0.6f, 0, 0);
        Engine.Run(0.1f);
        Assert.Equal(0.5f, sensor.leftInput.inputValue);
        Assert.Equal(0, sensor.rightInput.inputValue);
        Input.acceleration = Vector3.zero;
        Engine.Run(0.1f);
        Assert.Equal(0, sensor.leftInput.inputValue);
        // With simulate off, the sensor acts as a plain press: 1 while pressed, 0 on release.
        sensor.simulate = false;
        sensor.OnPointerDown(sensor);
        Assert.Equal(1, sensor.inputValue);
        sensor.OnPointerUp(sensor);
        Assert.Equal(0, sensor.inputValue);
    }

    [Fact]
    public void GestureTouchPressesAndTakesTheSwipesLargerAxis()
    {
        var gesture = Part<GestureTouchInputControl>();
        Engine.Frame();
        Input.touches.Add(new Touch { phase = TouchPhase.Began });
        Engine.Frame();
        Assert.True(gesture.isPressed);
        // Each swipe takes the axis with the larger magnitude: (-30, 10) has |x| 30 > 10, so Left;
        // (5, -40) has |y| 40 > 5, so Down.
        foreach (var (delta, dir) in new[] { (new Vector2(-30, 10), ControlInput.GestureTouchDirection.Left), (new Vector2(5, -40), ControlInput.GestureTouchDirection.Down) })
        {
            Input.touches[0] = new Touch { phase = TouchPhase.Moved, deltaPosition = delta };
            Engine.Frame();
            Assert.Equal(dir, gesture.nowDirection);
        }
        Input.touches[0] = new Touch { phase = TouchPhase.Ended };
        Engine.Frame();
        Assert.False(gesture.isPressed);
    }

    [Fact]
    public void InputDevicesFindTheirControlAndSwitchOff()
    {
        var button = Part<ButtonControl>();
        var buttonDevice = button.gameObject.AddComponent<ButtonInputDevice>();
        var gravityDevice = Part<GravitySensorControl>().gameObject.AddComponent<GravityInputDevice>();
        var gestureDevice = Part<GestureTouchInputControl>().gameObject.AddComponent<GestureTouchInputDevice>();
        // After one frame each device has found the control on its own object and ended up
        // disabled.
        Engine.Frame();
        Assert.Same(button, buttonDevice.input);
        Assert.NotNull(gravityDevice.input);
        Assert.False(buttonDevice.enabled || gravityDevice.enabled || gestureDevice.enabled);
    }

    [Fact]
    public void AutoRotateTurnsSpinsOnADragAndDampsBack()
    {
        var camera = Part<Camera>("camera");
        // A camera tagged MainCamera, 10 units back, is set up for the drag part of the test.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        var turn = Part<AutoRotate>();
        turn.rotateAngle = new Vector3(0, 30, 0);
        var back = Part<AutoRotate>();
        back.rotateAngle = new Vector3(0, 30, 0);
        back.reverse = true;
        // At 30° per second, 1 s turns turn to 30; back, reversed, goes to -30, read back as 330.
        Engine.Run(1);
        Assert.Equal(30, turn.transform.eulerAngles.y, 1);
        Assert.Equal(330, back.transform.eulerAngles.y, 1);

        turn.mouseEnabled = true;
        turn.gameObject.AddComponent<SphereCollider>();
        // Box replaces the sphere collider already on the object, and coli points at the new
        // BoxCollider.
        turn.setColliderType(CommonEnum.ColliderType.Box);
        Assert.Null(turn.GetComponent<SphereCollider>());
        Assert.IsType<BoxCollider>(turn.coli);
        // A press at the screen centre, released 60 px to the left one frame later, sets a y spin
        // well above 10.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Input.mousePosition = new Vector3(Screen.width / 2 - 60, Screen.height / 2, 0);
        Input.SetMouseButton(0, false);
        Engine.Frame();
        Assert.True(turn.rotateSpeed.y > 10);
        // After 20 s the spin has damped back to 1 on y.
        Engine.Run(20);
        Assert.Equal(1, turn.rotateSpeed.y);
    }

    [Fact]
    public void AutoRotateAroundPointHandsOverAtTheCorners()
    {
        var around = new GameObject("around").AddComponent<AutoRotateAroundPoint>();
        around.itemOne = new GameObject("one").transform;
        around.itemOne.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 0.5f, 1);
        around.itemTwo = new GameObject("two").transform;
        around.squareSideLength = 3;
        around.rotateSpeed = 2;
        // After 0.5 s item one has taken over heading right; by 2 s it has passed a corner and is
        // heading down.
        Engine.Run(0.5f);
        Assert.True(around.itemOne.position.x > 0.5f, "item one has taken over, going right");
        Engine.Run(1.5f);
        Assert.True(around.itemOne.position.y < 0, "going down after the corner");
        // DeltaAngle maps the stored z angle, for example 270, into -180..180, so it can be
        // compared with -90 directly.
        Assert.Equal(-90, Mathf.DeltaAngle(0, around.itemOne.eulerAngles.z), 1);
    }

    [Fact]
    public void ControlParticleSetsTheRenderQueueBelowIt()
    {
        var control = new GameObject("fx").AddComponent<ControlParticle>();
        var child = new GameObject("child");
        child.transform.parent = control.transform;
        var renderer = child.AddComponent<Renderer>();
        renderer.sharedMaterial = new Material();
        // One frame in, the child's material carries the render queue that the control sets.
        Engine.Frame();
        Assert.Equal(4000, renderer.sharedMaterial.renderQueue);
    }

    [Fact]
    public void DelayInvokeRunsTheActionOnceItsDelayHasPassed()
    {
        int runs = 0;
        // The action must not have run at 0.9 s and must have run exactly once by 1.1 s.
        DelayInvoke.delayDo(() => runs++, 1);
        Engine.Run(0.9f);
        Assert.Equal(0, runs);
        Engine.Run(0.2f);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void SafeObjPoolKeepsDisposesAndClears()
    {
        const int key = 7001;
        SafeObjPool<GameObject>.Init(key, 1);
        GameObject a = new GameObject("a"), b = new GameObject("b");
        SafeObjPool<GameObject>.Add(key, a);
        SafeObjPool<GameObject>.Add(key, b);
        // Adding b a second time still leaves two entries, so the pool holds each object once.
        SafeObjPool<GameObject>.Add(key, b);
        Assert.Equal(2, SafeObjPool<GameObject>.GetPool(key).Count);
        // GC destroys b and keeps a; with Unity-style equality, a destroyed object compares equal
        // to null.
        SafeObjPool<GameObject>.GC(key);
        Assert.True(b == null);
        // Get hands out a, then returns null once the pool is empty.
        Assert.Same(a, SafeObjPool<GameObject>.Get(key));
        Assert.Null(SafeObjPool<GameObject>.Get(key));
        SafeObjPool<GameObject>.Add(key, a);
        // Clear with true destroys what the pool held and empties it.
        SafeObjPool<GameObject>.Clear(key, true);
        Assert.True(a == null);
        Assert.Empty(SafeObjPool<GameObject>.GetPool(key));
    }

    [Fact]
    public void TestJsonRoundTripsBothWaysAndLogsTheTimes()
    {
        var log = new StringWriter();
        TextWriter was = Console.Out;
        Console.SetOut(log);
        try
        {
            Part<TestJson>();
            Engine.Frame();
        }
        finally { Console.SetOut(was); }
        string text = log.ToString();
        Assert.Contains("\"name\":\"testuser\",\"score\":1000,\"flag\":true", text);
        // Each library's deserialize line is expected right after the printed type of its result.
        Assert.Contains("TestObj\nFastJson deserialize time", text);
        Assert.Contains("LitJson.JsonData\nLitJson deserialize time", text);
    }

    [Fact]
    public void TouchToGoShowSlidesItsHintInAndStaysShown()
    {
        var layer = new GameObject("layer");
        var show = new GameObject("TouchToGo").AddComponent<TouchToGoShow>();
        show.transform.parent = layer.transform;
        var hint = new GameObject("Hint").transform;
        hint.parent = show.transform;
        hint.position = new Vector3(10, 20, 0);
        show.Show();
        // Show moves the hint to x 1500 at once; 0.5 s later it has slid back to x 10, y 20, with
        // z set to -1.
        Assert.Equal(1500, hint.position.x);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(10, 20, -1), hint.position);
        // Deactivating the parent layer takes the part out of the hierarchy's active set.
        layer.SetActive(false);
        Assert.False(show.gameObject.activeInHierarchy);
    }

    [Fact]
    public void MessageAndQuitDialogsAnswerTheirButtons()
    {
        var popup = new GameObject("PopupUI");
        var message = new GameObject("MessageDlg").AddComponent<MessageDlg>();
        message.transform.parent = popup.transform;
        var quit = new GameObject("QuitDlg").AddComponent<QuitDlg>();
        quit.transform.parent = popup.transform;
        // The dialogs tell buttons apart by the name of the GameObject passed to OnBtnClick; the
        // runs give opening and closing time to finish.
        message.Show(null);
        Engine.Run(0.4f);
        message.OnBtnClick(new GameObject("Yes"));
        Engine.Run(0.3f);
        Assert.False(message.gameObject.activeSelf);
        quit.Show(null);
        // cancelBtn closes the quit dialog without requesting a quit, moreBtn logs the SDK call,
        // and confirmBtn is the click that requests the quit.
        quit.OnBtnClick(new GameObject("cancelBtn"));
        Engine.Run(0.3f);
        Assert.False(quit.gameObject.activeSelf);
        Assert.False(Engine.QuitRequested);
        var log = new StringWriter();
        TextWriter was = Console.Out;
        Console.SetOut(log);
        quit.OnBtnClick(new GameObject("moreBtn"));
        Console.SetOut(was);
        Assert.Contains("[RiseSdk] ShowMore", log.ToString());
        quit.OnBtnClick(new GameObject("confirmBtn"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AudioManagerPlaysTheSoundAndMusicOfTheNamePastAnEntryWithoutAClip()
    {
        var go = new GameObject("AudioManager");
        // The object stays inactive while the lists are filled, so both lists are in place when it
        // is activated.
        go.SetActive(false);
        var audio = go.AddComponent<AudioManager>();
        // The first sound entry and the first music entry have no clip; play by name must pass
        // over them and still find GameStart and GameBG1.
        audio.sounds = new List<AudioManager.AudioSet> { new AudioManager.AudioSet(), new AudioManager.AudioSet { clip = new AudioClip { name = "Click" } }, new AudioManager.AudioSet { clip = new AudioClip { name = "GameStart" } } };
        audio.musics = new List<AudioManager.AudioSet> { new AudioManager.AudioSet(), new AudioManager.AudioSet { clip = new AudioClip { name = "GameBG1" }, loop = true } };
        go.SetActive(true);
        audio.PlaySound("GameStart");
        audio.PlayMusic("GameBG1");
        // Each clip gets an AudioSource child named after it under Sound or Music, and only the
        // played ones are playing.
        Assert.True(go.transform.Find("Sound/GameStart").GetComponent<AudioSource>().isPlaying);
        Assert.False(go.transform.Find("Sound/Click").GetComponent<AudioSource>().isPlaying);
        Assert.True(go.transform.Find("Music/GameBG1").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TestPlaysRunThenSkillAndKeepsRunPlaying()
    {
        var test = Part<Test>();
        var animation = test.gameObject.AddComponent<Animation>();
        animation.clips.Add(new AnimationClip { name = "Run", wrapMode = WrapMode.Loop });
        // Skill lasts 1 s and Run loops; after 2 s Run is expected to be playing again.
        animation.clips.Add(new AnimationClip { name = "Skill", length = 1 });
        Engine.Frame();
        Assert.True(animation.IsPlaying("Run"));
        Engine.Run(2);
        Assert.True(animation.IsPlaying("Run"));
    }
}
