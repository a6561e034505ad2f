using System;
using System.Linq;
using CamSwap;
using SelveFen;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    // ---- helpers ----------------------------------------------------------------------------

    static Session Chapter()
    {
        var s = new Session();
        s.Run("click NewGame", "wait 3");
        Gui();
        return s;
    }

    static GameObject Player { get { return InteractiveSystem.playerEntity.gameObject; } }

    /// <summary>
    /// The in-game GUI comes with its own issue: until the chapter scene holds it, the GUIManager the
    /// player's calls reach gets blank windows and the bubble canvas, so the calls can be seen.
    /// </summary>
    static GUIManager Gui()
    {
        var gui = GUIManager.Instance;
        if (gui.windowGameplay != null) return gui;
        foreach (var field in typeof(GUIManager).GetFields().Where(f => f.FieldType == typeof(GUIWindow)))
            field.SetValue(gui, new GameObject(field.Name).AddComponent<BlankWindow>());
        gui.chatBubbleCanvas = new GameObject("ChatBubbleCanvas").AddComponent<Canvas>();
        gui.enabled = false;
        gui.enabled = true;
        return gui;
    }

    class BlankWindow : GUIWindow
    {
        public override void Show() { }
        public override void Hide() { }
    }

    static T Step<T>(Action<T> set) where T : SubAction
    {
        var step = ScriptableObject.CreateInstance<T>();
        set(step);
        return step;
    }

    static ActionGlobal Action(params SubAction[] steps)
    {
        var action = ScriptableObject.CreateInstance<ActionGlobal>();
        action.subActions.AddRange(steps);
        return action;
    }

    /// <summary>Triggers the action and runs frames until it ends (at most the given seconds); returns the time it took.</summary>
    static float Run(Session s, ActionMain action, float seconds = 10)
    {
        float start = Time.time;
        ActionSystem.Instance.Trigger(action);
        while (ActionSystem.Instance.IsAction(action) && Time.time - start < seconds) s.Run("wait 0.05");
        Assert.False(ActionSystem.Instance.IsAction(action), "action still running");
        return Time.time - start;
    }

    static InteractiveObjectCharacter CharacterObject(string name)
    {
        var c = ScriptableObject.CreateInstance<InteractiveObjectCharacter>();
        c.name = c.l_name = name;
        return c;
    }

    /// <summary>An NPC built like the player, its PlayerControls off and its NPCControls on.</summary>
    static GameObject Npc(string name, Vector3 position, InteractiveObjectCharacter character = null)
    {
        GameObject npc = null;
        Engine.Build(() =>
        {
            npc = ChapterPlayer.Character(name, character ?? CharacterObject(name));
            npc.GetComponent<PlayerControls>().enabled = false;
            npc.transform.position = position;
        });
        return npc;
    }

    static InteractiveObjectHotspot Hotspot(string name, Vector3 position, params ActionMain[] actions)
    {
        InteractiveObjectHotspot hotspot = null;
        Engine.Build(() =>
        {
            var go = new GameObject(name);
            go.transform.position = position;
            go.AddComponent<ConditionalHotspotDisabler>().secondaryReference = new ConditionReference();
            hotspot = (InteractiveObjectHotspot)go.AddComponent<InteractiveEntityHotspot>().GetInteractiveObject();
            hotspot.l_name = name;
            hotspot.actions.AddRange(actions);
        });
        return hotspot;
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + " got " + actual);
    }

    // ---- 1. player control ----------------------------------------------------------------------

    [Fact]
    public void ArrowKeysTurnAndWalkThePlayerRelativeToTheCamera()
    {
        using (var s = Chapter())
        {
            Camera.main.transform.rotation = Quaternion.Euler(0, 90, 0);
            s.Run("hold UpArrow", "wait 1", "release UpArrow", "wait 0.5");
            Assert.True(Player.transform.position.x > 0.8f, Player.transform.position.ToString());
            Assert.Equal(0f, Player.transform.position.z, 2);
            Near(Vector3.right, Player.transform.forward, 0.01f);
        }
        }

    [Fact]
    public void InteractKeyWalksToTheHotspotInRangeAndStartsItsAction()
    {
        using (var s = Chapter())
        {
            var action = ScriptableObject.CreateInstance<ActionInteract>();
            action.executionType = ExecutionInteractType.AtTarget;
            var hotspot = Hotspot("Lever", new Vector3(1, 0, 1.2f), action);
            hotspot.walkToOffset = new Vector3(0, 0, -0.6f);
            ActionMain ended = null;
            ActionSystem.Instance.OnActionEnd += a => ended = a;
            s.Run("wait 0.1");
            Assert.Same(hotspot, InteractiveSystem.GetCurrentEntity());
            s.Run("key E", "wait 0.1");
            Assert.True(ActionSystem.Instance.IsAction(action));
            s.Run("wait 3");
            Assert.Same(action, ended);
            Near(new Vector3(1, 0, 0.6f), Player.transform.position);
            Near(Vector3.forward, Player.transform.forward, 0.01f);
        }
    }

    [Fact]
    public void InventoryKeyAndEscapeReachTheGuiManager()
    {
        using (var s = Chapter())
        {
            var gui = GUIManager.Instance;
            s.Run("key I");
            Assert.Same(gui.windowInventory, gui.currentWindow);
            gui.BackToGameplay();
            s.Run("key Escape");
            Assert.Same(gui.windowGameMenu, gui.currentWindow);
            Assert.Equal(0f, Time.timeScale);
        }
    }

    [Fact]
    public void InputIsIgnoredWhileAnActionBlocksIt()
    {
        using (var s = Chapter())
        {
            var box = new GameObject("Box");
            var action = Action(Step<SubActionSimpleMove>(m => { m.movableObject = box; m.targetPosition = Vector3.up; }));
            ActionSystem.Instance.Trigger(action);
            s.Run("hold RightArrow", "wait 0.5");
            Assert.Equal(Vector3.zero, Player.transform.position);
            s.Run("wait 1");
            Assert.False(ActionSystem.Instance.IsAction(action));
            Assert.True(Player.transform.position.x > 0.1f);
        }
    }
}
