// The chapter's QTE prompts and minigame windows: the timing and mash prompt prefabs on the
// PromptManager, and the knob, pipes, frogger and left/right windows on the GUIManager.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class ChapterMinigames
{
    public static void Build()
    {
        var gui = Object.FindObjectOfType<GUIManager>();
        var canvas = gui.transform;

        // Prefabs: templates under the PromptManager's inactive holder, so only their copies wake.
        var prompts = Object.FindObjectOfType<PromptManager>();
        var prefabs = prompts.transform.Find("Prefabs");
        prompts.timingPromptPrefab = Prompt<QTEPressPrompt>("TimingPrompt", prefabs).gameObject;
        var mash = Prompt<QTEMashPrompt>("MashPrompt", prefabs);
        Set(mash, "fillFrame", Ui.Add<Image>("Fill", mash.transform));
        prompts.mashPromptPrefab = mash.gameObject;

        gui.windowMinigameKnob = Knob(gui, canvas);
        gui.windowMinigamePipes = Pipes(gui, canvas);
        gui.windowMinigameFrogger = Frogger(gui, canvas);
        var leftRight = Ui.Add<GUIWindowLeftRight>("LeftRight", canvas);
        leftRight.leftArrow = Ui.Add<Image>("LeftArrow", leftRight.transform);
        leftRight.rightArrow = Ui.Add<Image>("RightArrow", leftRight.transform);
        gui.windowLeftRight = leftRight;
    }

    // The prompt's animator: it appears, then waits in "Timing" (qteType 0) or "Mash" (qteType 1)
    // until the "success" or "fail" trigger.
    static T Prompt<T>(string name, Transform parent) where T : QTEPrompt
    {
        var controller = new RuntimeAnimatorController();
        controller.AddState("Appear", 0, 0.25f);
        controller.AddState("Timing");
        controller.AddState("Mash");
        controller.AddState("Success", 0, 0.5f);
        controller.AddState("Fail", 0, 0.5f);
        controller.AddTransition("Appear", "Timing", null, a => a.GetInteger("qteType") == 0, true);
        controller.AddTransition("Appear", "Mash", null, a => a.GetInteger("qteType") == 1, true);
        controller.AddTransition(null, "Success", "success");
        controller.AddTransition(null, "Fail", "fail");
        var prompt = Ui.Add<T>(name, parent);
        prompt.GetComponent<Animator>().runtimeAnimatorController = controller;
        prompt.iconXbox = Ui.Object("IconXbox", prompt.transform);
        prompt.iconPlaystation = Ui.Object("IconPlaystation", prompt.transform);
        prompt.iconPC = Ui.Object("IconPC", prompt.transform);
        return prompt;
    }

    static GUI_Window_Minigame_Knob Knob(GUIManager gui, Transform canvas)
    {
        var knob = Ui.Add<GUI_Window_Minigame_Knob>("MinigameKnob", canvas);
        var t = knob.transform;
        knob.GM = gui;
        knob.knob1 = Ui.Object("Knob1", t);
        knob.knob2 = Ui.Object("Knob2", t);
        knob.knob3 = Ui.Object("Knob3", t);
        knob.knobHL1 = Ui.Object("KnobHighlight1", t);
        knob.knobHL2 = Ui.Object("KnobHighlight2", t);
        knob.knobHL3 = Ui.Object("KnobHighlight3", t);
        knob.lamp1 = Ui.Object("Lamp1", t);
        knob.lamp2 = Ui.Object("Lamp2", t);
        knob.lamp3 = Ui.Object("Lamp3", t);
        knob.pointer = Ui.Object("Pointer", t);
        knob.move = Ui.Add<AudioSource>("Move", t);
        knob.pointerMove = Ui.Add<AudioSource>("PointerMove", t);
        knob.finish = Ui.Add<AudioSource>("Finish", t);
        return knob;
    }

    // A grid of blank tiles (sprite Pipes_0); a puzzle sets their sprites, turns, entrance and exits.
    static GUI_Window_Minigame_Pipes Pipes(GUIManager gui, Transform canvas)
    {
        var pipes = Ui.Add<GUI_Window_Minigame_Pipes>("MinigamePipes", canvas);
        var t = pipes.transform;
        pipes.GM = gui;
        pipes.width = 4;
        pipes.height = 3;
        pipes.ver1_A = new Sprite { name = "Pipes_1" };
        pipes.ver1_B = new Sprite { name = "Pipes_1_Filled" };
        pipes.ver2_A = new Sprite { name = "Pipes_2" };
        pipes.ver2_B = new Sprite { name = "Pipes_2_Filled" };
        pipes.ver3_A = new Sprite { name = "Pipes_3" };
        pipes.ver3_B = new Sprite { name = "Pipes_3_Filled" };
        pipes.ver4_A = new Sprite { name = "Pipes_4" };
        pipes.ver4_B = new Sprite { name = "Pipes_4_Filled" };
        var blank = new Sprite { name = "Pipes_0" };
        for (int i = 0; i < pipes.width * pipes.height; i++)
        {
            var panel = Ui.Add<Pipe_Panel>("Panel" + i, t);
            panel.highlight = Ui.Object("Highlight", panel.transform);
            var pipe = Ui.Add<Image>("Pipe", panel.transform);
            pipe.sprite = blank;
            panel.pipe = pipe.gameObject;
            pipes.ver1.Add(panel);
        }
        pipes.move = Ui.Add<AudioSource>("Move", t);
        pipes.rotate = Ui.Add<AudioSource>("Rotate", t);
        pipes.fin = Ui.Add<AudioSource>("Finish", t);
        return pipes;
    }

    // The pawn starts at x -500 and wins past x 435; ten obstacle columns stand between, each an
    // upper bar hanging from y 400 and a lower bar standing on y -400, scaled by the window. The gap
    // between the bars runs down each column; each column's gap lags the one before by the time the
    // pawn takes to run from one to the next, so a pawn that sets off right as the first gap comes
    // down to it runs through them all.
    static GUI_Window_Minigame_Frogger Frogger(GUIManager gui, Transform canvas)
    {
        var frogger = Ui.Add<GUI_Window_Minigame_Frogger>("MinigameFrogger", canvas);
        var t = frogger.transform;
        frogger.GM = gui;
        frogger.speed = 300f;
        var pawn = Ui.Object("Pawn", t);
        pawn.transform.localPosition = new Vector3(-500f, 0f, 0f);
        pawn.AddComponent<Rigidbody2D>().gravityScale = 0f;
        pawn.AddComponent<BoxCollider2D>().size = new Vector2(50f, 50f);
        frogger.Pawn = pawn;
        frogger.FP = pawn.AddComponent<FroggerPawn>();
        for (int i = 0; i < frogger.obstacles.Length; i++)
        {
            float x = -380f + i * 85f;
            frogger.obstacles[i] = new GUI_Window_Minigame_Frogger.Obstacle
            {
                enabled = true,
                Obstacle_Up = Bar("ObstacleUp" + i, t, x, 400f, -50f),
                Obstacle_Down = Bar("ObstacleDown" + i, t, x, -400f, 50f),
                obstacle_Gap = frogger.obstacleGap,
                obstacle_Speed = frogger.obstacleSpeed,
                obstacle_Pos = -i * 85f * frogger.obstacleSpeed / frogger.speed
            };
        }
        frogger.ObstacleUp = frogger.obstacles[0].Obstacle_Up;
        frogger.ObstacleDown = frogger.obstacles[0].Obstacle_Down;
        frogger.finish = Ui.Add<AudioSource>("Finish", t);
        frogger.move = Ui.Add<AudioSource>("Move", t);
        frogger.zap = Ui.Add<AudioSource>("Zap", t);
        return frogger;
    }

    static GameObject Bar(string name, Transform parent, float x, float y, float offsetY)
    {
        var bar = Ui.Object(name, parent);
        bar.transform.localPosition = new Vector3(x, y, 0f);
        bar.transform.localScale = new Vector3(1f, 0f, 1f);
        var box = bar.AddComponent<BoxCollider2D>();
        box.size = new Vector2(40f, 100f);
        box.offset = new Vector2(0f, offsetY);
        box.isTrigger = true;
        return bar;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
