// Actions authored in test code as the editor would (steps created, fields set), and the chapter
// they run in: a new game from the menu.
using System;
using SelveFen;
using UnityEngine;
using Xunit;

public static class Steps
{
    /// <summary>A new game from the menu on the session's data, in chapter 1 three seconds later.</summary>
    public static void NewGame(Session s)
    {
        s.Run("click NewGame", "wait 3");
        Assert.Equal("chapter_1", s.Scene);
    }

    /// <summary>A new session in chapter 1; onLoad builds objects into the chapter as its scene file would.</summary>
    public static Session Chapter(System.Action onLoad = null)
    {
        var s = new Session();
        OnLoad(onLoad);
        NewGame(s);
        return s;
    }

    /// <summary>Same, returning in the chapter's first frame.</summary>
    public static Session ChapterStart(System.Action onLoad)
    {
        var s = new Session();
        OnLoad(onLoad);
        s.Run("click NewGame");
        for (int i = 0; i < 600 && s.Scene != "chapter_1"; i++) s.Run("wait 0.01");
        Assert.Equal("chapter_1", s.Scene);
        return s;
    }

    // Objects added when the scene becomes active are there before sceneLoaded, as a scene file's are.
    static void OnLoad(System.Action onLoad)
    {
        if (onLoad != null) UnityEngine.SceneManagement.SceneManager.activeSceneChanged += (old, scene) => { if (scene.name == "chapter_1") Engine.Build(onLoad); };
    }

    public static T Step<T>(Action<T> set = null) where T : SubAction
    {
        var step = ScriptableObject.CreateInstance<T>();
        set?.Invoke(step);
        return step;
    }

    public static T Action<T>(params SubAction[] steps) where T : ActionMain
    {
        var action = ScriptableObject.CreateInstance<T>();
        action.subActions.AddRange(steps);
        return action;
    }

    public static ActionGlobal Action(params SubAction[] steps) { return Action<ActionGlobal>(steps); }

    /// <summary>Triggers an action of these steps, as an ActionCaller would.</summary>
    public static ActionGlobal Trigger(params SubAction[] steps)
    {
        var action = Action(steps);
        ActionSystem.Instance.Trigger(action);
        return action;
    }

    public static bool Running(ActionMain action) { return ActionSystem.Instance.IsAction(action); }
}
