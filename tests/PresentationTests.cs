/*
 * Tests build small scenes by hand: an actor with a two-layer Animator controller, renderers that
 * share a material or hold their own copy, a timeline with one action clip, and toggle boxes. They
 * then trigger steps made with Step<T> and advance time with wait commands on the Chapter scope.
 * Most timed asserts sit on both sides of the moment a change is expected, for example at 0.9 s
 * and 1.1 s around a 1 s event. Changing a duration or clip length therefore means moving both
 * waits. The static builders make fresh objects on each call, and the last test checks plain grid
 * data without a scene.
 */
using System;
using SelveFen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;
using static Steps;

public class PresentationTests
{
    // A character whose Animator has a two-state cutscene machine (group 1, animation 1) on its
    // base layer and an overlay machine on a second layer, as its controller asset would.
    static InteractiveObjectCharacter Actor(AnimationClip clip, out RuntimeAnimatorController controller)
    {
        // A new controller is built for each actor, so each test's Animator has its own states and
        // transitions. Every caller here discards the out value.
        controller = new RuntimeAnimatorController();
        // Idle loops, so the base layer can stay there for any length of time after a cutscene
        // returns to it.
        controller.AddState("Idle").loop = true;
        controller.AddMachine("Cutscene", ScriptableObject.CreateInstance<CutsceneStateBehaviour>());
        // Cut_1_1 holds the clip, so the clip's event fires while this state plays. Cut_1_1b has
        // the same one-second length, which makes the cutscene two seconds long.
        controller.AddState("Cut_1_1", 0, 1f, "Cutscene").clip = clip;
        controller.AddState("Cut_1_1b", 0, 1f, "Cutscene");
        // The null source makes this an entry from any state. It needs the trigger plus group 1
        // and animation 1 together, so a request with other ids leaves layer 0 where it is.
        controller.AddTransition(null, "Cut_1_1", "playCutsceneAnimation", a => a.GetInteger("cutsceneGroupID") == 1 && a.GetInteger("cutsceneAnimationID") == 1);
        // atEnd chains each state to the next when it finishes: Cut_1_1 gives way to Cut_1_1b at 1
        // s, and Cut_1_1b returns to Idle at 2 s.
        controller.AddTransition("Cut_1_1", "Cut_1_1b", atEnd: true);
        controller.AddTransition("Cut_1_1b", "Idle", atEnd: true);
        // Stopping leaves from anywhere in the Cutscene machine straight to Idle. The stop test
        // uses this to cut the cutscene off at 0.3 s.
        controller.AddTransition("Cutscene", "Idle", "stopCutsceneAnimation");
        // Layer 1 rests in Empty, and the overlay machine lives on this layer, apart from the
        // cutscene on layer 0.
        controller.AddState("Empty", 1);
        controller.AddMachine("Overlay", ScriptableObject.CreateInstance<OverlayStateBehaviour>());
        controller.AddState("Wave", 1, 1f, "Overlay");
        // Only the group id of 2 is tested here, so the overlay step's animation id has no part in
        // this match.
        controller.AddTransition(null, "Wave", "playOverlayAnimation", a => a.GetInteger("cutsceneGroupID") == 2);
        controller.AddTransition("Wave", "Empty", atEnd: true);

        var go = new GameObject("Actor");
        // The caller sits on the same object as the Animator, where Unity delivers clip events
        // such as TriggerAnimationAction.
        go.AddComponent<AnimationActionCaller>();
        go.AddComponent<Animator>().runtimeAnimatorController = controller;
        var actor = ScriptableObject.CreateInstance<InteractiveObjectCharacter>();
        actor.l_name = "Actor";
        // The character is a ScriptableObject, so its transform is set by hand. The tests reach
        // the Animator through it.
        actor.transform = go.transform;
        return actor;
    }

    static AnimationClip Clip(float length, string action = null)
    {
        var clip = new AnimationClip { name = "clip", length = length };
        // A clip gets an event only when an action is given. The event comes at 0.5 s, halfway
        // through a one-second clip, and passes the action string as its parameter.
        if (action != null) clip.events = new[] { new AnimationEvent { time = 0.5f, functionName = "TriggerAnimationAction", stringParameter = action } };
        return clip;
    }

    static SubActionCutsceneAnimation Cutscene(InteractiveObjectCharacter actor, int endIndex = -1, bool waitForAction = false)
    {
        // endIndex -1 with waitForAction false ends the step with the whole cutscene. Passing 0 or
        // true selects the other two end conditions used in the first test.
        return Step<SubActionCutsceneAnimation>(x => { x.character = actor; x.cutsceneGroupID = 1; x.cutsceneAnimationID = 1; x.endAnimationIndex = endIndex; x.waitForAction = waitForAction; });
    }

    /// <summary>
    /// Reads the current state on the given layer, layer 0 by default. Overlay checks pass 1.
    /// </summary>
    static bool In(Animator animator, string state, int layer = 0) { return animator.GetCurrentAnimatorStateInfo(layer).IsName(state); }

    [Fact]
    public void CutsceneStepEndsWithTheCutsceneAtItsIndexOrOnItsAnimationAction()
    {
        using (var s = Chapter())
        {
            // The clip carries an action event at 0.5 s, which gives the waitForAction case
            // something to end on.
            var actor = Actor(Clip(1f, "1;1"), out _);
            var animator = actor.transform.GetComponent<Animator>();
            var behaviour = animator.GetBehaviour<CutsceneStateBehaviour>();

            var byEnd = Cutscene(actor);
            Trigger(byEnd);
            // At 1.5 s the first state is over and the second is playing, so the cutscene is still
            // live and the step has not ended.
            s.Run("wait 1.5");
            Assert.True(In(animator, "Cut_1_1b") && behaviour.IsCutscene());
            Assert.False(byEnd.IsEnded());
            // Another 0.6 s makes 2.1 s, past the second state's end at 2 s. The animator is back
            // in Idle and the step has ended with it.
            s.Run("wait 0.6");
            Assert.True(byEnd.IsEnded());
            Assert.True(In(animator, "Idle") && !behaviour.IsCutscene());

            // endAnimationIndex 0 ties the end to the first state. The step is still open at 0.9 s
            // and has ended by 1.1 s, while the animator has already moved on to Cut_1_1b.
            var atIndex = Cutscene(actor, 0);
            Trigger(atIndex);
            s.Run("wait 0.9");
            Assert.False(atIndex.IsEnded());
            s.Run("wait 0.2");
            Assert.True(atIndex.IsEnded() && In(animator, "Cut_1_1b"));
            // Lets the remaining state run out, so the next cutscene starts from Idle.
            s.Run("wait 1");

            // With waitForAction the step ends on the clip event at 0.5 s, checked at 0.4 s and
            // 0.6 s, while Cut_1_1 is still playing.
            var onAction = Cutscene(actor, -1, true);
            Trigger(onAction);
            s.Run("wait 0.4");
            Assert.False(onAction.IsEnded());
            s.Run("wait 0.2");
            Assert.True(onAction.IsEnded() && In(animator, "Cut_1_1"));
        }
    }

    [Fact]
    public void StopCutsceneOverlayAndTheirWaits()
    {
        using (var s = Chapter())
        {
            var actor = Actor(Clip(1f), out _);
            var animator = actor.transform.GetComponent<Animator>();

            var cutscene = Cutscene(actor);
            // The wait step is triggered right after the cutscene on the same character, so the
            // cutscene it waits on is already running.
            var waitCutscene = Step<SubActionWaitForCutsceneEnd>(x => x.character = actor);
            Trigger(cutscene);
            Trigger(waitCutscene);
            s.Run("wait 0.3");
            Assert.False(waitCutscene.IsEnded());
            // Stopping at 0.3 s, long before the natural 2 s end, is expected to end both the
            // cutscene step and its waiter within 0.05 s.
            Trigger(Step<SubActionStopCutsceneAnimation>(x => x.character = actor));
            s.Run("wait 0.05");
            Assert.True(cutscene.IsEnded() && waitCutscene.IsEnded() && In(animator, "Idle"));
            Assert.False(animator.GetBehaviour<CutsceneStateBehaviour>().IsCutscene());

            // Group 2 matches the Wave transition on layer 1. Wave lasts one second, so the
            // overlay and its waiter are still open at 0.9 s and have closed by 1.1 s, with layer
            // 1 back in Empty.
            var overlay = Step<SubActionOverlayAnimation>(x => { x.character = actor; x.overlayGroupID = 2; x.overlayAnimationID = 1; });
            var waitOverlay = Step<SubActionWaitForOverlayEnd>(x => x.character = actor);
            Trigger(overlay);
            Trigger(waitOverlay);
            s.Run("wait 0.9");
            Assert.True(In(animator, "Wave", 1));
            Assert.False(overlay.IsEnded() || waitOverlay.IsEnded());
            s.Run("wait 0.2");
            Assert.True(overlay.IsEnded() && waitOverlay.IsEnded() && In(animator, "Empty", 1));
        }
    }

    [Fact]
    public void SetAnimatorStateEntersTheState()
    {
        using (var s = Chapter())
        {
            var clip = Clip(1f);
            var actor = Actor(clip, out _);
            var animator = actor.transform.GetComponent<Animator>();

            // Wave lives on layer 1, so entering it by name is checked on that layer and not on
            // the base layer.
            Trigger(Step<SubActionSetAnimatorState>(x => { x.animator = animator; x.animatorState = "Wave"; }));
            s.Run("wait 0.05");
            Assert.True(In(animator, "Wave", 1));
        }
    }

    [Fact]
    public void TimelineStepsPlayTheDirectorAndClipsCallTheirMediator()
    {
        using (var s = Chapter())
        {
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            // One action clip on a playable track runs from 1 s to 2 s, which makes this timeline
            // two seconds long.
            var clip = timeline.CreateTrack<PlayableTrack>(null, "Actions").CreateClip<ActionPlayableBehaviour>();
            clip.start = 1;
            clip.duration = 1;
            ((ActionPlayableBehaviour)clip.asset).actionToCall.exposedName = "door";
            var other = ScriptableObject.CreateInstance<TimelineAsset>();
            // A second timeline, used only as the controller's pick at the end.
            other.CreateTrack<PlayableTrack>(null, "Empty").CreateClip<ActionPlayableBehaviour>();
            var director = new GameObject("Director").AddComponent<PlayableDirector>();
            var mediator = new GameObject("Door").AddComponent<ActionPlayableMediator>();
            mediator.functionCall = new UnityEvent();
            int calls = 0;
            mediator.functionCall.AddListener(() => calls++);
            // Binds the name "door" to the mediator, so the clip's call reaches functionCall and
            // increments calls.
            director.SetReferenceValue("door", mediator);

            Trigger(Step<SubActionSetPlayableAssetToDirector>(x => { x.playableDirector = director; x.playableAsset = timeline; }),
                Step<SubActionSetWrapModeInDirector>(x => { x.playableDirector = director; x.wrapMode = DirectorWrapMode.Hold; }),
                Step<SubActionTimeline>(x => x.playable = director));
            // At 0.9 s the director is playing the assigned timeline in Hold mode, and the clip,
            // which starts at 1 s, has not fired yet. By 1.1 s it has fired exactly once.
            s.Run("wait 0.9");
            Assert.Same(timeline, director.playableAsset);
            Assert.Equal(DirectorWrapMode.Hold, director.extrapolationMode);
            Assert.Equal(PlayState.Playing, director.state);
            Assert.Equal(0, calls);
            s.Run("wait 0.2");
            Assert.Equal(1, calls);
            // After 2.6 s in all, the two-second timeline has passed its end. Hold keeps the
            // director playing with its time held at 2.0, rather than stopping or looping.
            s.Run("wait 1.5");
            Assert.Equal((PlayState.Playing, 2.0), (director.state, director.time));

            // WhichTimeline is 5 while the list holds only two timelines. The test expects this
            // index to land on the second one, other.
            var controller = Step<SubActionTimelineController>(x => { x.playableDirector = director; x.timelines = new System.Collections.Generic.List<TimelineAsset> { timeline, other }; x.WhichTimeline = 5; });
            Trigger(controller);
            // Checked without any wait, so the controller step is expected to finish and start the
            // director inside Trigger itself.
            Assert.True(controller.IsEnded());
            Assert.Same(other, director.playableAsset);
            Assert.Equal(PlayState.Playing, director.state);
        }
    }

    /// <summary>
    /// Makes a named object, optionally parented, with a renderer of type T. The material is set as
    /// sharedMaterial so that several parts can share one asset.
    /// </summary>
    static T Part<T>(string name, Material material = null, Transform parent = null) where T : Renderer
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        var renderer = go.AddComponent<T>();
        renderer.sharedMaterial = material;
        return renderer;
    }

    [Fact]
    public void MaterialAndBlendShapeStepsMoveTheirValuesOverTheirTime()
    {
        using (var s = Chapter())
        {
            // A and B share this single material, so asserts on shared show whether a step wrote
            // to the asset or to a per-renderer copy.
            var shared = new Material(Shader.Find("Standard")) { name = "Glow" };
            var a = Part<MeshRenderer>("A", shared);
            var b = Part<MeshRenderer>("B", shared);
            var actor = Actor(Clip(1f), out _);
            // Body gets its own copy under the actor, starting at _Blend 0.5. The by-name step has
            // to find it through the character by its object name.
            var body = Part<MeshRenderer>("Body", new Material(shared), actor.transform);
            body.sharedMaterial.SetFloat("_Blend", 0.5f);
            // Face lies under the actor and Mask does not. The by-name step searches the actor's
            // objects, while the plain blend-shape step is given Mask directly.
            var face = Part<SkinnedMeshRenderer>("Face", null, actor.transform);
            var mask = Part<SkinnedMeshRenderer>("Mask");
            var red = new Material(Shader.Find("Standard")) { name = "Red" };

            var steps = new SubAction[]
            {
                Step<SubActionBlendMaterial>(x => { x.targets = new[] { a.gameObject }; x.blendType = SubActionBlendMaterial.BlendType.Blend; x.targetValue = 2f; }),
                Step<SubActionBlendMaterialGlobal>(x => { x.target = shared; x.blendType = SubActionBlendMaterialGlobal.BlendType.Emission; x.targetValue = 3f; }),
                Step<SubActionUntilStrenghMaterial>(x => { x.targets = new[] { b.gameObject }; x.targetValue = 4f; }),
                Step<SubActionBlendMaterialByName>(x => { x.character = actor; x.targetName = "Body"; x.targetValue = 1.5f; }),
                Step<SubActionBlendShape>(x => { x.targets = new[] { mask.gameObject }; x.targetShapeValues = new[] { 100f, 50f }; }),
                Step<SubActionBlendShapeByName>(x => { x.character = actor; x.targetName = "Face"; x.targetShapeValues = new[] { 80f }; }),
            };
            foreach (var step in steps) Trigger(step);
            // At the halfway point, body goes from 0.5 toward 1.5 and reads 1.0, and face goes
            // from 0 toward 80 and reads 40. Both readings match half of a one-second change.
            s.Run("wait 0.5");
            Assert.InRange(a.material.GetFloat("_Blend"), 0.5f, 1.9f);
            Assert.Equal(1f, body.material.GetFloat("_Blend"), 1);
            Assert.Equal(40f, face.GetBlendShapeWeight(0), 0);
            Assert.DoesNotContain(steps, x => x.IsEnded());
            // By 1.1 s every step has ended. A reaches 2 while shared stays at 0, so the Blend
            // step wrote to A's own copy. The global step, by contrast, wrote emission 3 onto
            // shared itself.
            s.Run("wait 0.6");
            Assert.All(steps, x => Assert.True(x.IsEnded()));
            Assert.Equal((2f, 0f), (a.material.GetFloat("_Blend"), shared.GetFloat("_Blend")));
            Assert.Equal(3f, shared.GetFloat("_EmissionStrength"));
            Assert.Equal((4f, 0f), (b.material.GetFloat("_UnlitStrength"), shared.GetFloat("_UnlitStrength")));
            Assert.Equal(1.5f, body.material.GetFloat("_Blend"));
            Assert.Equal((100f, 50f, 80f), (mask.GetBlendShapeWeight(0), mask.GetBlendShapeWeight(1), face.GetBlendShapeWeight(0)));
            // blendTime 0 skips the blend, so 0.1 s is enough to see the weight jump from 80 to
            // 20.
            Trigger(Step<SubActionBlendShapeByName>(x => { x.character = actor; x.targetName = "Face"; x.blendTime = 0; x.targetShapeValues = new[] { 20f }; }));
            s.Run("wait 0.1");
            Assert.Equal(20f, face.GetBlendShapeWeight(0));

            // Checked with no wait: the material swap is expected to happen inside Trigger.
            Trigger(Step<SubActionChangeMaterialOnObject>(x => { x.target = a.gameObject; x.newMaterial = red; }));
            Assert.Same(red, a.sharedMaterial);
        }
    }

    [Fact]
    public void MaterialPropsRunOnTheirObjects()
    {
        using (var s = Chapter())
        {
            // Several props share this one material. Their asserts read renderer.material, which
            // is each renderer's own copy, while glow's own emission is checked to stay at 0.
            var glow = new Material(Shader.Find("RetroAA/Standard")) { name = "Glow", color = Color.white };
            var fadedPart = Part<MeshRenderer>("Crate", glow);
            var fader = new GameObject("Fader").AddComponent<MaterialFader>();
            fader.fadeOutValue = 0.2f;
            fader.objectsToFade = new[] { fadedPart.gameObject };
            var lamp = Part<MeshRenderer>("Lamp", glow);
            var emission = lamp.gameObject.AddComponent<EmissionControl>();
            emission.alternativeColor = Color.red;
            var belt = Part<MeshRenderer>("Belt", glow);
            var scroller = belt.gameObject.AddComponent<MeterialAnimator>();
            scroller.speedX = 0.5f;
            // Four 1x1 textures that the projector and the screen both use as animation frames.
            var frames = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
            var projector = new GameObject("Projector").AddComponent<Projector>();
            projector.material = new Material(glow);
            var animated = projector.gameObject.AddComponent<AnimatedProjector>();
            animated.fps = 10;
            animated.frames = frames;
            var screen = Part<MeshRenderer>("Screen", glow);
            screen.gameObject.AddComponent<FrameAnimation>().frames = frames;
            var face = Part<SkinnedMeshRenderer>("Face");
            face.gameObject.AddComponent<BlinkScript>().skinnedMesh = face;
            var ghostPart = Part<MeshRenderer>("Ghost", glow);
            // The ghost fader is added while its object is inactive, so startFadedOut and
            // objectsToFade are set before Unity runs Awake and OnEnable on activation.
            var ghostFader = new GameObject("GhostFader");
            ghostFader.SetActive(false);
            var ghost = ghostFader.AddComponent<MaterialFader>();
            ghost.startFadedOut = true;
            ghost.objectsToFade = new[] { ghostPart.gameObject };
            ghostFader.SetActive(true);

            // fadeOutValue 0.2 is the target. After 0.5 s, _Fade reads 0.2 and the renderer has
            // been switched to the StandardFade shader.
            fader.FadeOut();
            s.Run("wait 0.5");
            Assert.Equal(0.2f, fadedPart.material.GetFloat("_Fade"), 3);
            Assert.Equal("RetroAA/StandardFade", fadedPart.material.shader.name);
            Assert.Equal(1f, lamp.material.GetFloat("_EmissionStrength"));
            Assert.Equal(0f, glow.GetFloat("_EmissionStrength"));
            // speedX of 0.5 per second over 0.5 s gives an offset of 0.25.
            Assert.Equal(0.25f, belt.material.GetTextureOffset("_MainTex").x, 0.02f);
            // The expected screen frame is taken from Time.time at ten frames per second across
            // four frames. For example, Time.time 0.57 gives frame 5 % 4 = 1.
            Assert.Same(frames[(int)(Time.time * 10) % 4], screen.material.mainTexture);
            // The projector's current frame is read rather than predicted. At fps 10, 0.1 s must
            // then advance it by exactly one, wrapping from 3 to 0.
            int shown = Array.IndexOf(frames, projector.material.GetTexture("_ShadowTex"));
            s.Run("wait 0.1");
            Assert.Same(frames[(shown + 1) % 4], projector.material.GetTexture("_ShadowTex"));

            fader.FadeIn();
            ghost.FadeIn();
            emission.SetOn(false);
            emission.ToggleColor();
            // closed keeps the largest weight seen on the face's first blend shape, so a single
            // blink anywhere in the run is enough. ghostHalfway records whether the ghost was ever
            // seen mid-fade rather than jumping straight from 0 to 1.
            float closed = 0;
            bool ghostHalfway = false;
            // 180 steps of 0.05 s cover 9 s. Sampling at every step keeps a short blink or a brief
            // mid-fade moment from being missed.
            for (int i = 0; i < 180; i++)
            {
                s.Run("wait 0.05");
                closed = Mathf.Max(closed, face.GetBlendShapeWeight(0));
                ghostHalfway |= ghostPart.material.GetFloat("_Fade") > 0.1f && ghostPart.material.GetFloat("_Fade") < 0.9f;
            }
            Assert.True(ghostHalfway);
            Assert.Equal(1f, ghostPart.material.GetFloat("_Fade"));
            Assert.Equal(1f, fadedPart.material.GetFloat("_Fade"));
            Assert.Equal("RetroAA/Standard", fadedPart.material.shader.name);
            Assert.Equal(0f, lamp.material.GetFloat("_EmissionStrength"));
            Assert.Equal(Color.red, lamp.material.color);
            // Time since setup is 0.5 + 0.1 + 9 = 9.6 s, and 9.6 × 0.5 = 4.8, the same rate that
            // gave 0.25 at 0.5 s.
            Assert.Equal(4.8f, belt.material.GetTextureOffset("_MainTex").x, 0.02f);
            Assert.True(closed > 50f);
        }
    }

    [Fact]
    public void SceneObjectStepsDoWhatTheyName()
    {
        using (var s = Chapter())
        {
            var light = new GameObject("Lamp").AddComponent<Light>();
            var sparks = new GameObject("Sparks").AddComponent<ParticleSystem>();
            // Stopped, then set to a one-second burst without looping, so emission can be checked
            // as off before its step and on after it.
            sparks.Stop(true);
            var main = sparks.main;
            main.loop = false;
            main.duration = 1f;
            var door = new GameObject("Door");
            door.AddComponent<SimpleRotator>();
            var table = new GameObject("Table");
            table.transform.position = new Vector3(1, 2, 3);
            var cup = new GameObject("Cup");
            var marker = new GameObject("Marker");
            marker.transform.position = new Vector3(4, 0, 4);
            var lid = new GameObject("Lid");
            var junk = new GameObject("Junk");
            var dust = new GameObject("Dust");
            var score = new GameObject("Score").AddComponent<Text>();
            score.text = "5";

            // The steps are given in one call, in this order. The first nine are checked after
            // only 0.1 s.
            Trigger(Step<SubActionSetEnabled>(x => x.chosenObject = table),
                Step<SubActionSetParent>(x => { x.childTransform = cup.transform; x.newParent = table.transform; }),
                Step<SubActionSetTransform>(x => { x.movableObject = cup; x.target = marker.transform; x.rotator = new Vector3(0, 90, 0); }),
                Step<SubActionDeleteGameObject>(x => x.chosenObject = junk),
                Step<SubActionDeleteGameObject>(x => { x.chosenObject = dust; x.isImmediate = true; }),
                Step<SubActionModifyTextUI>(x => { x.text = score; x.value = 2.5f; }),
                Step<SubActionModifyTextUI>(x => { x.text = score; x.value = 1f; x.actionType = SubActionModifyTextUI.ActionType.Substract; }),
                Step<SubActionManageComponentsObject>(x => { x.chosenObject = door; x.enabledComponent = SubActionManageComponentsObject.EnabledComponent.Add; x.componentType = SubActionManageComponentsObject.ComponentType.ToggableTransform; }),
                Step<SubActionManageComponentsObject>(x => { x.chosenObject = door; x.enabledComponent = SubActionManageComponentsObject.EnabledComponent.Destroy; x.componentName = "SimpleRotator"; }),
                Step<SubActionLight>(x => { x.lights = new[] { light }; x.changeColor = true; x.targetColor = Color.red; x.targetIntensity = 3f; x.time = 0.5f; }),
                Step<SubActionSetTransform>(x => { x.movableObject = lid; x.rotator = new Vector3(90, 0, 0); x.duration = 0.5f; }),
                Step<SubActionParticleStart>(x => x.particleSystem = sparks));
            s.Run("wait 0.1");
            Assert.False(table.activeSelf);
            Assert.Same(table.transform, cup.transform.parent);
            // The cup sits at the marker's world position with the 90 degree yaw from rotator,
            // even though it is now parented to the table at (1, 2, 3).
            Assert.Equal(new Vector3(4, 0, 4), cup.transform.position);
            Assert.Equal(90f, cup.transform.eulerAngles.y, 2);
            Assert.True(junk == null && dust == null);
            // 5 + 2.5 − 1 = 6.5, written back as text.
            Assert.Equal("6.5", score.text);
            Assert.NotNull(door.GetComponent<ToggableTransform>());
            Assert.Null(door.GetComponent<SimpleRotator>());
            // At 0.6 s the light has reached its targets, set with a 0.5 s time.
            s.Run("wait 0.5");
            Assert.Equal((3f, Color.red), (light.intensity, light.color));
            // The steps after the light wait for it.
            Assert.False(sparks.isEmitting);
            // At 1.2 s the lid's 0.5 s turn, which starts after the light, has tilted it 90
            // degrees, and the sparks are now emitting.
            s.Run("wait 0.6");
            Assert.Equal(90f, Vector3.Angle(Vector3.up, lid.transform.localRotation * Vector3.up), 1);
            Assert.True(sparks.isEmitting);
            // By 2.2 s, after the one-second burst, the action system reports input as not
            // blocked.
            s.Run("wait 1");
            Assert.False(ActionSystem.Instance.IsInputBlocked());
        }
    }

    /// <summary>
    /// Builds a ToggleableTransform with one lid part that moves from the origin to open and turns
    /// 90 degrees about x when switched on. Each per-part list gets exactly one entry, to line up
    /// with the single part, using -1 and Ease.Unset for delays, times and easings.
    /// </summary>
    static ToggableTransform Box(string name, Vector3 open)
    {
        var box = new GameObject(name).AddComponent<ToggableTransform>();
        var lid = new GameObject(name + "Lid");
        lid.transform.parent = box.transform;
        box.parts.Add(lid.transform);
        box.offPositions.Add(Vector3.zero);
        box.onPositions.Add(open);
        box.offRotations.Add(Quaternion.identity);
        box.onRotations.Add(Quaternion.Euler(90, 0, 0));
        box.onEasings.Add(DG.Tweening.Ease.Unset);
        box.offEasings.Add(DG.Tweening.Ease.Unset);
        box.onDelays.Add(-1);
        box.offDelays.Add(-1);
        box.onTimes.Add(-1);
        box.offTimes.Add(-1);
        return box;
    }

    [Fact]
    public void PropsRespondToTheirCalls()
    {
        using (var s = Chapter())
        {
            var opener = new GameObject("Boxes").AddComponent<BoxOpener>();
            opener.box1 = Box("Box1", Vector3.up);
            opener.box2 = Box("Box2", Vector3.up);
            int ends = 0;
            // ends counts end events from box2 and the scaler. It reaches 1 when the scaling
            // finishes and 2 when the box does.
            opener.box2.OnEnd += () => ends++;
            var scaler = new GameObject("Plant").AddComponent<Scaler>();
            scaler.OnEnd += () => ends++;
            var wall = new GameObject("Wall");
            var switcher = new GameObject("Switch").AddComponent<SetActiveObject>();
            switcher.objectsToActive = new[] { wall };
            var fan = new GameObject("Fan").AddComponent<SimpleRotator>();
            s.Run("wait 0.1");
            // Before any call, the scaler sits at zero scale.
            Assert.Equal(Vector3.zero, scaler.transform.localScale);

            // ToggleBox(1) opens box2, as the asserts below show, and leaves box1 at the origin.
            opener.ToggleBox(1);
            scaler.Scale(0.5f);
            switcher.DoDisabled();
            fan.RotateForward();
            // DoDisabled takes effect at once and is checked without a wait.
            Assert.False(wall.activeSelf || switcher.isEnabled);
            s.Run("wait 0.6");
            // Scale(0.5f) has grown the plant to full size by 0.6 s and raised the first end
            // event.
            Assert.Equal(Vector3.one, scaler.transform.localScale);
            Assert.Equal(1, ends);
            s.Run("wait 0.6");
            // By 1.2 s box2's lid is raised and turned, box1 is untouched, and box2's end event
            // has fired.
            Assert.Equal(Vector3.up, opener.box2.parts[0].localPosition);
            Assert.Equal(90f, Vector3.Angle(Vector3.up, opener.box2.parts[0].localRotation * Vector3.up), 1);
            Assert.Equal(Vector3.zero, opener.box1.parts[0].localPosition);
            Assert.Equal(2, ends);
            s.Run("wait 0.8");
            // The fan started at 0.1 s. After 2.0 s of rotation, its up vector is expected to be
            // 135 degrees off.
            Assert.Equal(135f, Vector3.Angle(Vector3.up, fan.transform.localRotation * Vector3.up), 2f);

            switcher.DoEnabled();
            // After StopRotating the test expects the fan to settle 180 degrees off up within 2 s,
            // so stopping does not halt it at once.
            fan.StopRotating();
            s.Run("wait 2");
            Assert.True(wall.activeSelf && switcher.isEnabled);
            Assert.Equal(180f, Vector3.Angle(Vector3.up, fan.transform.localRotation * Vector3.up), 2f);
        }
    }

    [Fact]
    public void Grid3dLayerEntriesAreFoundByIndexAndMaxRectangleFindsTheLargest()
    {
        // Plain data structures only: no Chapter scope and no scene time.
        var layers = new Grid3dLayerDictionary();
        var layer = new Grid3dLayer();
        layers.Add(0, layer);
        var wall = new Grid3dWallEntry { shape = Grid3dWallShape.None };
        layer.generatedWalls.Add(new Index2D(2, 3), new Grid3dWallEntry());
        // Adding the same key twice keeps a single key and the second value, as the next two
        // asserts show.
        layer.generatedWalls.Add(new Index2D(2, 3), wall);
        layer.generatedFloors.Add(new Index2D(2, 3), new Grid3dFloorEntry());
        Assert.Same(wall, layers.Get(0).generatedWalls.Get(new Index2D(2, 3)));
        Assert.Single(layer.generatedWalls.keys);
        // Index2D(3, 2) is a different key from (2, 3), so keys are ordered pairs, and a key that
        // is missing yields null.
        Assert.Null(layer.generatedWalls.Get(new Index2D(3, 2)));
        // A new floor entry reports definitionIndex -1.
        Assert.Equal(-1, layer.generatedFloors.Get(new Index2D(2, 3)).definitionIndex);

        var rows = new[] { "#..##", "#####", ".####", "###.#" };
        var grid = new bool[4, 5];
        // grid[x, y] takes x as the row index and y as the column index within each string.
        for (int x = 0; x < 4; x++)
            for (int y = 0; y < 5; y++)
                grid[x, y] = rows[x][y] == '#';
        // Rows 1 and 2 across columns 1 to 4 form the largest all-# block, 2 × 4 = 8 cells, with w
        // counting rows from x and h counting columns from y. Rows 1 to 3 across columns 1 to 2
        // give only 6.
        Assert.Equal("x: 1 y: 1 w: 2 h: 4", MaxRectangle.MaximalRectangle(grid, 0, 0, 4, 5).ToString());
        // A window covering row 1 alone, across all columns, yields that full row as 1 × 5.
        Assert.Equal("x: 1 y: 0 w: 1 h: 5", MaxRectangle.MaximalRectangle(grid, 1, 0, 1, 5).ToString());
        // A zero-width window yields an empty rectangle at the origin.
        Assert.Equal("x: 0 y: 0 w: 0 h: 0", MaxRectangle.MaximalRectangle(grid, 0, 0, 0, 5).ToString());
    }
}
